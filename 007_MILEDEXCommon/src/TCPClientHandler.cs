using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;

namespace MILEDEX.Common
{
	/// <summary>
	/// The TCPClientHandler listens to computers that connect with the current instrument.
	/// These computers are called remote hosts, although they may or may not be in fact a remote host.
	/// For example a Remote Host might actually be the localhost.
	/// </summary>
	public class TCPClientHandler 
	{

		/// <summary>
		/// Replaced by Start and cleared by Stop; SendResponse copies it to a local first so a
		/// concurrent Stop cannot null it between the check and the call.
		/// </summary>
		private Listener theListener = null;
		
		private const int BUFFER_SIZE = 1024;
		private const int LOOP_LIMIT = 10;
		private const int CONNECTION_TIMEOUT_SECONDS = 60;
		public event OnDataRequestDelegate OnDataRequest;

		private delegate void OnClientEndedDelegate(SingleClientHandler aClient);
		
		public void SendResponse(IPEndPoint remoteEP, string response)
		{
			Listener l = theListener;
			if (l == null)
				return;
			l.SendResponse(remoteEP, response);
		}
        
		/// <summary>
		/// <see cref="Stop"/><br/> 
		/// For use inside class only Use Stop to force the class to close the socket client.
		/// </summary>
		~TCPClientHandler()
		{
			Stop();
		}		

		/// <summary>
		/// Only this method should be used to start listening. This
		/// method checks if the ip address and port are not aready in use.
		/// </summary>
		/// <param name="anAddress"></param>
		/// <param name="aPort"></param>
		public void Start(IPAddress anAddress, int aPort)
		{
			// Calling Start again with the same address and port is a no-op; any other pair
			// stops the previous listener and creates a new one.
			if (theListener != null && theListener._address.Equals(anAddress) && theListener._port.Equals(aPort))
				return;
			Stop();
			theListener = new Listener(anAddress, aPort, this);
			ThreadPool.QueueUserWorkItem(theListener.MainListenerLoop);
		}


		/// <summary>
		/// Stops listening for remote host connections.
		/// <see cref="Start"/>
		/// </summary>
	 	public void Stop()
		{
			if (theListener != null)
			{
				theListener.Stop();
				theListener = null;
			}
		}
		
		/// <summary>
		/// Returns the local inter network IP addresses.
		/// </summary>
		public static string[] LocalAddresses()
		{
			string[] result;
			IPAddress[] addresses = Dns.GetHostEntry(Dns.GetHostName()).AddressList;
			result = new string[addresses.Length];
			// Keeps the DNS order, so index i of the result is address i of the host entry.
			for (int i = addresses.Length - 1; i >= 0; i--)
				result[i] = addresses[i].ToString();
			return result;
		}
		
		public static bool IsConnected()
		{
			try
			{
				// Only the first address of the host is checked; the method reports true unless
				// that address is the IPv4 loopback or the lookup throws.
				string ipaddress = Dns.GetHostByName(Dns.GetHostName()).AddressList[0].ToString();
				return ipaddress != IPAddress.Parse("127.0.0.1").ToString();
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Owns one accepted socket: it receives Unicode text, extracts XML documents from it and
		/// writes queued responses on the same loop thread.
		/// </summary>
		private class SingleClientHandler
		{
			private XmlExtractHandler theXmlExtractHandler;
			private Socket client;
			private int ReferencePort;
			private bool _aborted;

			private OnDataRequestDelegate OnData;
			private OnClientEndedDelegate OnClientEnded;

			private void OnXmlDocumentHandler(XmlDocument xmlDoc)
			{
				IPEndPoint remoteEP = client.RemoteEndPoint as IPEndPoint;
				OnData(xmlDoc, remoteEP, ReferencePort);
			}
			
			public bool HandlesRemoteEndPoint(IPEndPoint remoteEP)
			{
				// Matches on address only, not port, so every connection from the same machine is
				// selected.
				return remoteEP != null && remoteEP.Address.Equals((client.RemoteEndPoint as IPEndPoint).Address);
			}

			private Queue sendQueue = new Queue();
			private Decoder theDecoder = Encoding.Unicode.GetDecoder();

			public SingleClientHandler(Socket aClient, int aReferencePort, OnDataRequestDelegate OnDataHandler,
				OnClientEndedDelegate OnClientEndedHandler)
			{
				ReferencePort = aReferencePort;
				client = aClient;
				OnData = OnDataHandler;
				OnClientEnded = OnClientEndedHandler;
				theXmlExtractHandler = new XmlExtractHandler(OnXmlDocumentHandler);
			}

			public void Stop()
			{
				_aborted = true;
			}

			public void SendResponse(string response)
			{
				lock (sendQueue)
				{
					sendQueue.Enqueue(new DataPackage(response));
				}
			}
			
			public void DoListenAndRespondLoop(object o)
			{
				try 
				{
					IPEndPoint remoteEP = this.client.RemoteEndPoint as IPEndPoint;
					Byte[] bytes = new Byte[BUFFER_SIZE];
					try
					{
						DateTime connectionStart = System.DateTime.Now;
						// The connection ends after 60 seconds without received data, because the
						// start time is reset only when bytes arrive.
						while (client.Connected && !_aborted && connectionStart.AddSeconds(CONNECTION_TIMEOUT_SECONDS) > System.DateTime.Now)
						{
							StringBuilder sb = new StringBuilder();

							int bytesRead;

							// At most 10 reads of up to 1024 bytes, 10240 bytes, are gathered
							// before the text is passed on, so a steady stream cannot starve the
							// send queue.
							int LoopsLeft = LOOP_LIMIT;
							

							if (client.Available > 0)
							{
								connectionStart = System.DateTime.Now;
								while (LoopsLeft > 0 && (bytesRead = client.Available) > 0)
								{
									if (bytesRead > BUFFER_SIZE)
										bytesRead = BUFFER_SIZE;
									
									bytesRead = client.Receive(bytes, bytesRead, SocketFlags.None);
									// Decodes as UTF-16; the decoder keeps a dangling byte of a
									// split two-byte character for the next read.
									char[] chars = new char[theDecoder.GetCharCount(bytes, 0, bytesRead)];
									theDecoder.GetChars(bytes, 0, bytesRead, chars, 0);
									sb.Append(chars);
									--LoopsLeft;
								}
								theXmlExtractHandler.Input(sb.ToString());
								
							}
							// Responses are sent only from this loop, so replies queued from other
							// threads go out after at most one 100 ms pause.
							lock (sendQueue)
							{
								while (client.Connected && sendQueue.Count > 0)
								{
									DataPackage dp = sendQueue.Dequeue() as DataPackage;
									client.Send(Encoding.Unicode.GetBytes(dp.DataToSend));
								}
							}
							Thread.Sleep(100);
						}
					}
					finally
					{
						client.Close();
					}
				}
				catch (SocketException)
				{
					// A reset or aborted connection ends this handler.
				}
				finally
				{
					// Runs even when Receive or Send throws, so the listener always drops this
					// handler from its list.
					OnClientEnded?.Invoke(this);
				}
			}
			
			private class XmlExtractHandler
			{
				private const string XML_START_HEADER = "<?xml";
				private const string XML_START_HEADER_REGULAR_EXPRESSION = @"(<\?xml)";
        
				public delegate void OnXmlDocumentDelegate(XmlDocument xmlDoc);
				private OnXmlDocumentDelegate _OnXmlDocument;
				
				public XmlExtractHandler(OnXmlDocumentDelegate onXmlDocumentHandler)
				{
					_OnXmlDocument = onXmlDocumentHandler;
				}
				
				private string waitingLogParts = "";
				
				/// <summary>
				/// Returns false for empty text or text that does not parse; the parsed document
				/// goes to the callback only on success.
				/// </summary>
				private bool CheckPartAndSend(string s)
				{
					if (s.Length <= 0) return false;
					try
					{
						XmlDocument xmlDoc = new XmlDocument();
						XmlReaderSettings settings = new XmlReaderSettings();
						settings.DtdProcessing = DtdProcessing.Prohibit;
						settings.XmlResolver = null;
						using (XmlReader reader = XmlReader.Create(new StringReader(s), settings))
							xmlDoc.Load(reader);
						
						_OnXmlDocument(xmlDoc);
						
						return true;
					}
					catch
					{
						return false;
					}
				}
				
				public void Input(string aText)
				{
					// split should have return a blank before first '<?xml' tag, so we almost never append before <?xml.
					string[] split = Regex.Split(aText, XML_START_HEADER_REGULAR_EXPRESSION);
					
					for (int i = 0; i < split.Length; i++)
					{
						if (split[i].StartsWith(XML_START_HEADER))
						{
							// A new header closes the text gathered so far: it is parsed and sent,
							// or reported with a null document if it was not empty and failed to
							// parse.
							if (!CheckPartAndSend(waitingLogParts) && waitingLogParts.Length > 0)
							{
								_OnXmlDocument(null); // Error Document
							}
							waitingLogParts = split[i];
						}
						else
							waitingLogParts += split[i];
					}
					
					// The last fragment is sent at once if it already parses; otherwise it waits
					// for more input.
					if (waitingLogParts.StartsWith(XML_START_HEADER))
						if (CheckPartAndSend(waitingLogParts))
					{
						waitingLogParts = "";
						return;
					}
					
					// More than 10240 waiting characters are dropped and reported with a null
					// document, which bounds the buffer when a document never completes.
					if (waitingLogParts.Length > 10240)
					{
						waitingLogParts = "";
						_OnXmlDocument(null); // Error Document
					}
				}
			}

			protected class DataPackage 
			{
				public string DataToSend;
				public DataPackage(string text)
				{
					DataToSend = text;
				}
			}
        
		}

		private class Listener
		{
			private const int LOOKING_FOR_CLIENTS_SLEEP_INTERVAL = 1000;
			private bool aborted = false;
			public IPAddress _address;
			public int _port;
			
			/// <summary>
			/// Guarded by its own lock; handlers add and remove themselves from different threads.
			/// </summary>
			private ArrayList activeClients = new ArrayList();

			public TCPClientHandler theTCPClientHandler;
			
			public Listener(IPAddress anAddress, int aPort, TCPClientHandler parent)
			{
				theTCPClientHandler = parent;
				_address = anAddress;
				_port = aPort;
			}

			protected void DoClientEnded(SingleClientHandler aClient)
			{
				lock (activeClients)
				{
					activeClients.Remove(aClient);
				}
			}

			internal void DoHandleData(XmlDocument xmlDoc, IPEndPoint remoteEP, int referencePort)
			{
				if (theTCPClientHandler.OnDataRequest != null)
					theTCPClientHandler.OnDataRequest(xmlDoc, remoteEP, referencePort);
			}

			public void SendResponse(IPEndPoint remoteEP, string response)
			{
				lock (activeClients)
				{
					foreach (SingleClientHandler client in activeClients)
					{
						if (client.HandlesRemoteEndPoint(remoteEP))
						{
							client.SendResponse(response);
						}
					}
				}
			}
			
			public void MainListenerLoop(object o)
			{
	            TcpListener myList = new TcpListener(_address, _port);
				
				try
				{
					myList.Start();
					while (!aborted)
					{
						if (myList.Pending())
						{
							Socket s = myList.AcceptSocket();
							// A new connection from an address ends every older connection from
							// that address, so responses go to one socket per remote machine.
							lock (activeClients)
							{
								// Stop all clients that have previously connected from the same address.
								foreach (SingleClientHandler client in activeClients)
								{
									if (client.HandlesRemoteEndPoint(s.RemoteEndPoint as IPEndPoint))
									{
										client.Stop();
									}
								}
							}
							SingleClientHandler handler = new SingleClientHandler(s, _port, DoHandleData, DoClientEnded);
							lock (activeClients)
							{
								activeClients.Add(handler);
							}
							ThreadPool.QueueUserWorkItem(handler.DoListenAndRespondLoop);
						}
						else
						{
							Thread.Sleep(LOOKING_FOR_CLIENTS_SLEEP_INTERVAL);
						}
					}
				}
				catch (SocketException)
				{
					// A socket error ends the accept loop; the finally block still stops the
					// listener.
					return;
				}
				finally
				{
					myList.Stop();
				}
			}
			
			/// <summary>
			/// Sets flags only; the accept loop and client loops notice them on their next pass,
			/// within about a second.
			/// </summary>
			public void Stop()
			{
				aborted = true;
				lock (activeClients)
				{
					foreach (SingleClientHandler client in activeClients)
					{
						client.Stop();
					}
				}
			}
		}
		
	}
	
}
