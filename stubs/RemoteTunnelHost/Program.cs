// Stands in for: the workstation at the other end of the command tunnel of 021 RemoteHWAdapter (002
// CommandTunnel). It listens on the tunnel port 12345 of a loopback address, takes each command
// document (UTF-16 XML, back to back), runs the command on its own machine state (Workstation.cs) and
// sends it back, with the same Name and ItemId, to the instrument's tunnel listener: port 12345 of the
// sender's address, or, for a sender on the loopback (this machine), of MILEDEXListener.LocalIPAddress(),
// where CommandTunnel listens.
//   mono RemoteTunnelHost.exe [address]      (start-host.sh starts it and writes RemoteTunnelHost.txt)
// The address defaults to 127.0.0.1, or, where this machine's own tunnel address is a loopback one (the
// instrument's listener then holds 127.0.0.1:12345), to 127.0.0.2, the device's "localhost2".
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using MILEDEX.Commands;
using MILEDEX.Common;

namespace RemoteTunnelHost
{
    internal static class Program
    {
        const int COMMAND_TUNNEL_SERVICE_PORT_NUMBER = 12345;
        static readonly Workstation workstation = new Workstation();
        static readonly Dictionary<string, string> waitingText = new Dictionary<string, string>();
        static readonly Dictionary<string, TcpClient> replyLinks = new Dictionary<string, TcpClient>();

        private static int Main(string[] args)
        {
            IPAddress address = args.Length > 0 ? IPAddress.Parse(args[0]) : IPAddress.Parse(IPAddress.IsLoopback(MILEDEXListener.LocalIPAddress()) ? "127.0.0.2" : "127.0.0.1");
            MILEDEXListener listener = new MILEDEXListener();
            listener.OnData += OnData;
            listener.Start(address, COMMAND_TUNNEL_SERVICE_PORT_NUMBER);
            Console.WriteLine("RemoteTunnelHost listening on {0}:{1}", address, COMMAND_TUNNEL_SERVICE_PORT_NUMBER);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        /// <summary>
        /// Text comes in pieces; each document starts with "&lt;?xml", and a piece that does not
        /// parse yet waits for the rest.
        /// </summary>
        static void OnData(string s, IPEndPoint remoteEP, int port)
        {
            lock (waitingText)
            {
                string key = remoteEP.ToString();
                string rest = "";
                waitingText.TryGetValue(key, out string waiting);
                foreach (string part in Regex.Split(waiting + s, @"(?=<\?xml)"))
                {
                    if (part.Length == 0)
                        continue;
                    try
                    {
                        new XmlDocument().LoadXml(part);
                    }
                    catch (XmlException)
                    {
                        rest = part;
                        continue;
                    }
                    Answer(part, remoteEP.Address);
                }
                waitingText[key] = rest;
            }
        }

        static void Answer(string document, IPAddress sender)
        {
            Command aCommand = CommandFactory.DeSerialize(document, out int itemId);
            // A detector series takes its time, 125 ms a reading; the other commands go on meanwhile.
            if (aCommand is GetMeasurementCommand m && m.theMeasurementSource == MeasurementSource.detector_signal_sensor)
                new Thread(() => { Thread.Sleep(m.Values.Length * 125); Reply(aCommand, itemId, sender); }) { IsBackground = true }.Start();
            else
                Reply(aCommand, itemId, sender);
        }

        static void Reply(Command aCommand, int itemId, IPAddress sender)
        {
            lock (workstation)
                workstation.Run(aCommand);
            Console.WriteLine("{0} #{1} -> errorcode {2}", aCommand.GetType().Name, itemId, aCommand.errorcode);
            lock (replyLinks)
                Send(aCommand, itemId, IPAddress.IsLoopback(sender) ? MILEDEXListener.LocalIPAddress() : sender);
        }

        static void Send(Command aCommand, int itemId, IPAddress instrument)
        {
            // A link the instrument has closed (it was started anew) is replaced by a new one.
            if (replyLinks.TryGetValue(instrument.ToString(), out TcpClient link) && link.Client.Poll(0, SelectMode.SelectRead) && link.Available == 0)
            {
                link.Close();
                link = null;
            }
            if (link == null)
            {
                link = new TcpClient();
                link.Connect(instrument, COMMAND_TUNNEL_SERVICE_PORT_NUMBER);
                replyLinks[instrument.ToString()] = link;
            }
            byte[] data = Encoding.Unicode.GetBytes(CommandFactory.Serialize(aCommand, itemId));
            link.GetStream().Write(data, 0, data.Length);
        }
    }
}
