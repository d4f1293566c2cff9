/*
 * Declares a callback signature that passes a whole XML document.
 */
using System.Xml;


namespace MILEDEX.CoreLibrary
{
    internal delegate void SendMDDocumentDelegate(XmlDocument xmlDoc);
}
