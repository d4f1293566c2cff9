/*
 * Exchanges commands with a remote computer over TCP. SendCommand serializes a command and hands
 * the XML to a TcpDataDispatchCentral aimed at port 12345 of the remote host, while a
 * MILEDEXListener on the local address and the same port passes received text to XmlCommandFilter.
 * The filter reassembles whole XML documents from the text stream, and CommandFactory deserializes
 * each one, which is then raised through OnCommand with its item id. When no remote host was
 * given, the address of the first sender becomes the target for replies; Close stops both sides.
 */
using System;
using System.Xml;
using MILEDEX.Common;
using MILEDEX.Commands;

namespace MILEDEX.TcpTunnel
{
	public class CommandTunnel
    {
        CommandTunnel.XmlCommandFilter theXmlCommandFilter;
        /// <summary>
        /// The same port is used for sending and for listening.
        /// </summary>
        private const int COMMAND_TUNNEL_SERVICE_PORT_NUMBER = 12345;
        
		private string _remoteHost;
		/// <summary>
		/// Here you can access the remote host ip.
		/// </summary>
		public string RemoteHost
		{
			get { return _remoteHost;}
		}
		//sätt upp remote host
		private void SetupRemoteHost(string aRemoteHost)
		{
			// Repeating the current host does nothing; a new host reconfigures the sender.
			if((_remoteHost!= null) && (_remoteHost.Equals(aRemoteHost)))
				return;
			_remoteHost=aRemoteHost;
			theSender.SetRemoteHost(_remoteHost,COMMAND_TUNNEL_SERVICE_PORT_NUMBER,"");
		}
		
        TcpDataDispatchCentral theSender = new TcpDataDispatchCentral();
        MILEDEXListener theReciver = new MILEDEXListener();

        /// <summary>
        /// Must be set before data arrives; with no handler, decoded commands are dropped.
        /// </summary>
        public OnCommandDelegate OnCommand;

		/// <summary>
        /// Constructor, you should specify where the data should go.
        /// Normally this is not needed and you should use the alternative constructor!
        /// </summary>
        public CommandTunnel()
        {
            theXmlCommandFilter = new XmlCommandFilter();
            theXmlCommandFilter.OnXmlDocument = new OnXmlDocumentDelegate(theXmlCommandFilter_OnXmlDocument);

            theReciver.Start(System.Net.IPAddress.Parse(MILEDEXListener.LocalIPAddress().ToString()), COMMAND_TUNNEL_SERVICE_PORT_NUMBER);
            theReciver.OnData += new OnDataDelegate(theReciver_OnData);
        }
		/// <summary>
		/// Konstruktor as above but this time you specify a remote computer
		/// we just send the data remoteHost should be "127.0.0.1" to send a local host/pc
		/// </summary>
		/// <param name="remoteHost"></param>
		public CommandTunnel(string remoteHost) : this()
		{
			// The chained constructor has already started the listener before the host is set.
			this.SetupRemoteHost(remoteHost);
		}
        void theXmlCommandFilter_OnXmlDocument(string xmlDoc)
        {
            int itemId;
            // This runs inside XmlCommandFilter.CheckPart's try block, so an exception from
            // decoding or from the OnCommand handler is caught there and the document is
            // discarded.
            Command aCommand = CommandFactory.DeSerialize(xmlDoc, out itemId);
            // Copied to a local before the null check, so the handler cannot be cleared between
            // the check and the call.
            OnCommandDelegate handler = OnCommand;
            if (handler != null)
                handler(aCommand,itemId);
        }

        void theReciver_OnData(string s, System.Net.IPEndPoint remoteEP, int referencePort)
        {
        	// Without a configured host, replies go to the address of whoever sent this data.
        	if(string.IsNullOrEmpty(_remoteHost))
            	this.SetupRemoteHost(remoteEP.Address.ToString());
            //we can not proceed if we dont know where to send the data
           
            theXmlCommandFilter.Input(s);
        }
		/// <summary>
        /// Send a command to the "server", we dont do any locking here, this should be done before
        /// Since we need to send several commands, we must also wait to get a feedback (operator should do this)
		/// The result should be passed from the OnCommand event!
		/// </summary>
		/// <param name="aCommand"></param>
		/// <param name="itemId"></param>
		public void SendCommand(Command aCommand,int itemId)
        {
            theSender.SendText(CommandFactory.Serialize(aCommand, itemId),0);
        }
        
        /// <summary>
        /// remember to close the connection when done
        /// </summary>
        public void Close()
        {
        	theSender.Close();
        	this.theReciver.Stop();
        }
		#region private XmlCommandFilter
        /// <summary>
        /// Splits incoming text at each "&lt;?xml" declaration and buffers the current document
        /// until it parses as XML.
        /// </summary>
        class XmlCommandFilter
        {
            const string XML_START_HEADER = "<?xml";
            const string XML_START_HEADER_REGULAR_EXPRESSION = @"(<\?xml)";

            private string waitingLogParts = "";

            public OnXmlDocumentDelegate OnXmlDocument;

            bool CheckPart(string s)
            {
                if (s.Length <= 0) return false;

                try
                {
                    XmlDocument xDoc = new XmlDocument();
                    xDoc.LoadXml(s);

                    // The buffer is cleared before the event, so a document whose handler throws
                    // is not tried again.
                    waitingLogParts = "";
                    OnXmlDocument(s);
                    return (true);
                }
                catch
                {}
                return (false);
            }
            public void Input(string s)
            {
                // The capturing group keeps each "<?xml" as its own element: "a<?xml b" splits
                // into "a", "<?xml" and " b".
                string[] parts = System.Text.RegularExpressions.Regex.Split(s, XML_START_HEADER_REGULAR_EXPRESSION);
                for (int i = 0; i < parts.Length; i++)
                {
                    if (parts[i].StartsWith(XML_START_HEADER))
                    {
                        // A new declaration ends the previous document; if that text does not
                        // parse, it is dropped.
                        CheckPart(waitingLogParts);
                        waitingLogParts = parts[i];
                    }
                    else
                        waitingLogParts += parts[i];
                }
                // A document completed within this chunk is raised now; an incomplete one stays
                // buffered for the next call.
                if (waitingLogParts.StartsWith(XML_START_HEADER))
                {
                    if (CheckPart(waitingLogParts))
                        waitingLogParts = "";
                }
            }
        }
		#endregion

        private delegate void OnXmlDocumentDelegate(string xmlDoc);
    }
}
