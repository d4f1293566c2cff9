using System.Data.SqlServerCe;
using System.Windows.Forms;
using MILEDEX.Database;
using MILEDEX.AutoControlSamples;
using MILEDEX.CannulaStop;
using MILEDEX.Chemistry;
using MILEDEX.DeviceProxies;
using MILEDEX.SeriesBase;
using MILEDEX.ViewLibrary;
using MILEDEX.Data;
using MILEDEX.Scheduling;
using MILEDEX.Common;
using MILEDEX.ViewLibrary.DataClasses;
using MILEDEX.RennodexErrors;

namespace MILEDEX.CoreLibrary
{
	internal partial class DBController
	{
		
	}
}
