// Stands in for: the factory's production web service (Production.asmx, namespace
// http://www.vendor.example/webservices/RennodexNG/production) that 022's SOAP proxy
// ProductionService_RennodexNG calls. It answers the three methods the service GUI calls, as SOAP 1.1
// document/literal over HTTP on a loopback address:
//   GetTime              - this machine's clock
//   GetMachineIdentifier - the identifier one upload of a machine is filed under: serial number and time
//   UploadDBPart         - one table of the machine database (a MachineDB document); it is stored as
//                          <store>/<Serial>/<TableName>.xml and "" is answered, else the reason it was refused
//   mono ProductionWebService.exe [prefix] [store]
// prefix defaults to http://127.0.0.1:8731/ (the proxy's URL comes from the appSettings key
// ProductionWebService, e.g. http://127.0.0.1:8731/Production.asmx), store to ./ProductionUploads.
using System;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Xml;

namespace ProductionWebService
{
    internal static class Program
    {
        const string NS = "http://www.vendor.example/webservices/RennodexNG/production";
        const string SOAP = "http://schemas.xmlsoap.org/soap/envelope/";
        static string store;

        private static int Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:8731/";
            store = Path.GetFullPath(args.Length > 1 ? args[1] : "ProductionUploads");
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("Production web service on {0}, storing uploads in {1}", prefix, store);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string reply;
                int status = 200;
                try
                {
                    XmlDocument request = new XmlDocument();
                    request.Load(context.Request.InputStream);
                    XmlElement call = request.GetElementsByTagName("Body", SOAP)[0].FirstChild as XmlElement;
                    reply = Answer(call.LocalName, call);
                    Console.WriteLine("{0:HH:mm:ss} {1}", DateTime.Now, call.LocalName);
                }
                catch (Exception e)
                {
                    status = 500;
                    reply = string.Format("<soap:Fault><faultcode>soap:Server</faultcode><faultstring>{0}</faultstring></soap:Fault>",
                        SecurityElement.Escape(e.Message));
                    Console.WriteLine("{0:HH:mm:ss} fault: {1}", DateTime.Now, e.Message);
                }
                byte[] body = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"" + SOAP
                    + "\"><soap:Body>" + reply + "</soap:Body></soap:Envelope>");
                context.Response.StatusCode = status;
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        /// <summary>The response element of a call: {method}Response holding {method}Result.</summary>
        private static string Answer(string method, XmlElement call)
        {
            string result;
            switch (method)
            {
                case "GetTime":
                    result = XmlConvert.ToString(DateTime.Now, XmlDateTimeSerializationMode.Local);
                    break;
                case "GetMachineIdentifier":
                    result = string.Format("{0}({1:yyyy-MM-dd HH:mm:ss})", Argument(call, "serialNo"), DateTime.Now);
                    break;
                case "UploadDBPart":
                    result = Store(Argument(call, "xmlArray"));
                    break;
                default:
                    throw new NotSupportedException("Unknown method " + method);
            }
            return string.Format("<{0}Response xmlns=\"{1}\"><{0}Result>{2}</{0}Result></{0}Response>", method, NS, SecurityElement.Escape(result));
        }

        private static string Argument(XmlElement call, string name)
        {
            XmlNode node = call[name, NS];
            return node == null ? "" : node.InnerText;
        }

        /// <summary>Files one uploaded table under its machine; returns "" or why the part was refused.</summary>
        private static string Store(string base64)
        {
            if (base64.Length == 0)
                return "No data";
            XmlDocument part = new XmlDocument();
            try
            {
                part.Load(new MemoryStream(Convert.FromBase64String(base64)));
            }
            catch (Exception e)
            {
                return "Not a database part: " + e.Message;
            }
            XmlElement table = part.DocumentElement["Table"];
            if (part.DocumentElement.LocalName != "MachineDB" || table == null)
                return "Not a database part: no MachineDB/Table";
            string folder = Path.Combine(store, FileName(part.DocumentElement.GetAttribute("Serial")));
            Directory.CreateDirectory(folder);
            part.Save(Path.Combine(folder, FileName(table.GetAttribute("TableName")) + ".xml"));
            return "";
        }

        private static string FileName(string s)
        {
            foreach (char c in Path.GetInvalidFileNameChars())
                s = s.Replace(c, '_');
            return s.Length == 0 ? "_" : s;
        }
    }
}
