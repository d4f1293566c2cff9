/*
 * Declares callbacks for received text or parsed XML, each with the sender endpoint and port.
 */
using System.Xml;

namespace MILEDEX.Common
{
	public delegate void OnDataDelegate(string s, System.Net.IPEndPoint remoteEP, int referencePort);
    public delegate void OnDataRequestDelegate(XmlDocument xmlDoc, System.Net.IPEndPoint remoteEP, int referencePort);
}
