using MILEDEX.CoreLibrary.Base;
using MILEDEX.Common.Diagnostics;
using MILEDEX.Common.Types;
using MILEDEX.Configuration;
using MILEDEX.Controls;
using MILEDEX.Controls.TypesAndEnums;
using Uni = MILEDEX.CoreLibrary.DeviceProxyUniversal;
using MILEDEX.Data;
using MILEDEX.Data.Module;

namespace MILEDEX.CoreLibrary
{
    /// <summary>
    /// The message is sent as one string with a timeout.
    /// </summary>
    internal delegate void SendMDVialMeasurements(string totalMessage, int timeout);
}
