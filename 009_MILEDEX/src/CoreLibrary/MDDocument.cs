using System.Xml;
using MILEDEX.CoreLibrary.Base;
using MILEDEX.Common.Diagnostics;
using MILEDEX.Common.Types;
using OSAccess;

using PatientWorker = MILEDEX.Data.PatientWorker;
using PatientAdmissionWorker = MILEDEX.Data.PatientAdmissionWorker;
using SettingWorker = MILEDEX.Data.SettingWorker;
using EntityWorker = MILEDEX.Data.EntityWorker;

namespace MILEDEX.CoreLibrary
{
    /// <summary>
    /// Hands over an already built XmlDocument rather than separate values.
    /// </summary>
    internal delegate void SendMDDocumentDelegate(XmlDocument xmlDoc);
}
