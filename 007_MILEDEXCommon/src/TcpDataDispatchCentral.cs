/*
 * Sends data packages to one remote host over an outgoing TCP connection and reconnects when
 * needed. The public class keeps a static registry of its instances for CloseAll. On the first
 * SetRemoteHost it creates a TcpDispatchCentral and queues that object's inherited Run on the
 * thread pool. Setting RemoteHost or Port marks the host as needing a connection. When Connect is
 * called in that state, it resolves the host, binds a local endpoint at Port + 1, opens the stream
 * and sends the connection message. A failed connect or send closes the stream and marks the host
 * for reconnection again.
 */
using System;
using System.Collections;
using System.Text;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Net;
using System.Threading;
using System.Text.RegularExpressions;

namespace MILEDEX.Common
{
	/// <summary>
	/// The TcpDataDispatchCentral transmits data packages to a remote host over TCP/IP.
	/// The basic idea is to keep everything asynchronous, but to
	/// transmit the data in the correct order.
	/// </summary>
	public class TcpDataDispatchCentral : DataDispatchCentral
	{

		/// <summary>
		/// When true, successful connections and throttled failure messages go to the service log;
		/// when false, failures are not logged and the log interval resets to zero.
		/// </summary>
		public static bool NetworkLogConnectionErrors
		{
			get { return _NetworkLogConnectionErrors; }
			set { _NetworkLogConnectionErrors = value; }
		}
		private static bool _NetworkLogConnectionErrors = false;

		/// <summary>
		/// The constructor adds every instance here under a lock so CloseAll can reach it, and the
		/// finalizer removes it.
		/// </summary>
		private static ArrayList allTcpDataDispatchCentrals = new ArrayList();

		public TcpDataDispatchCentral()
		{
		
			lock (allTcpDataDispatchCentrals)
				allTcpDataDispatchCentrals.Add(this);
						
		}
		
		~TcpDataDispatchCentral()
		{
			lock (allTcpDataDispatchCentrals)
				allTcpDataDispatchCentrals.Remove(this);
		}

		/// <summary>
		/// Sets up the outgoing TCP/IP connection.
		/// </summary>
		/// <param name="remoteHost">can be either an interetwork ip address or a dns name. If it is a
		/// dns name and it is not found, there will be no connection made.
		/// <para>
		/// If set to null or empty a previous connection will be closed. The first time a host is set
		/// a new thread is started to run the dispatcher channel.
		/// </para>
		/// </param> 
		/// <param name="port">This method should not be called with a port number of 0.</param>
		/// <param name="connectionMessage"></param>
		public void SetRemoteHost(string remoteHost, int port, string connectionMessage)
		{
			// A null or empty host closes the connection but keeps theDispatchCentral, so a later
			// host reuses it without queuing another Run.
			if (remoteHost == null || remoteHost.Length == 0)
			{
				DoClose();
				return;
			}
			// Captured before creation so Run is queued only for the first host; later calls only
			// update host and port, and those setters flag a reconnect.
			bool theDispatchCentralNotSet = theDispatchCentral == null;
			if (theDispatchCentral == null)
				theDispatchCentral = new TcpDispatchCentral(connectionMessage);
			(theDispatchCentral as TcpDispatchCentral).RemoteHost = remoteHost;
			(theDispatchCentral as TcpDispatchCentral).Port = port;
			if (theDispatchCentralNotSet)
				ThreadPool.QueueUserWorkItem(theDispatchCentral.Run);
		}

		/// <summary>
		/// Returns the local inter network IP addresses.
		/// </summary>
		public static string[] LocalAddresses()
		{
			try
			{
				NetworkInterface[] network = NetworkInterface.GetAllNetworkInterfaces();
				foreach (NetworkInterface nic in network)
				{
					nic.GetIPProperties();
				}
				return new string[0];
			}
			catch
			{
				return new string[0];
			}
		}

		/// <summary>
		/// call the Close of all DataDispatch instanced objects
		/// </summary>
		public static void CloseAll()
		{
			// The registry lock is held for the whole loop, so construction or finalization of any
			// instance waits until CloseAll ends.
			lock (allTcpDataDispatchCentrals)
			{
				foreach (TcpDataDispatchCentral dataDispatchCentral in allTcpDataDispatchCentrals)
					dataDispatchCentral.Close();
			}
		}
		
		protected class TcpDispatchCentral : DispatchCentral
		{
			private string _remoteHostUrl = "";
			/// <summary>
			/// True while the stored host or port has not been connected; setters and failed
			/// connects or sends set it, and only a successful connect clears it.
			/// </summary>
			private bool _hostNeedsConnection;
			private int _port;
			private NetworkStream networkStream;
			private IPEndPoint fRemoteEndPoint;
			private TcpClient fTcpClient;
			private DateTime lastServiceLogRecord = DateTime.MinValue;
			private string aConnectedMessage = "";
			/// <summary>
			/// Minimum seconds between logged connection failures; a success sets it to 0, and the
			/// failure logging below moves it to 15, then doubles it up to a cap of 3600.
			/// </summary>
			private uint messageGranularity = 15;
			/// <summary>
			/// Together with disConnected, makes the first failure after a success log a single
			/// Disconnected message.
			/// </summary>
			private bool isConnected = false;
			private bool disConnected = false;
			private bool SetRemoteSucceded = false;
			/// <summary>
			/// DoSendData writes in chunks of this size.
			/// </summary>
			private const int SEND_BUFFER_SIZE = 1024;

			private string localHost = "127.0.0.1";
			/// <summary>
			/// Resolved while the object is built. Where the name does not resolve, the appSettings
			/// value "localhost2" gives the address, else the device's hosts entry 127.0.0.2.
			/// </summary>
			private string localHost2 = LocalHost2Address();

			private static string LocalHost2Address()
			{
				try
				{
					// Takes the first address the name resolves to; only a SocketException leads
					// to the configured or default value.
					return Dns.GetHostEntry("localhost2").AddressList[0].ToString();
				}
				catch (SocketException)
				{
					return System.Configuration.ConfigurationManager.AppSettings["localhost2"] ?? "127.0.0.2";
				}
			}
			
			public TcpDispatchCentral(string connectionMessage)
				: base(connectionMessage)
			{
			}

			public string RemoteHost
			{
				// Accessors lock the instance so host and port can change from other threads while
				// the dispatch thread reads them.
				get { lock (this) { return _remoteHostUrl; } }
				set
				{
					lock (this)
					{
						if (value == null)
							_remoteHostUrl = "";
						else
							_remoteHostUrl = value;
						// Any assignment, even of the same value, forces a reconnect on the next
						// Connect.
						_hostNeedsConnection = true;
					}
				}
			}

			public int Port
			{
				get
				{
					lock (this)
					{
						return _port;
					}
				}
				set
				{
					lock (this)
					{
						_port = value;
						_hostNeedsConnection = true;
					}
				}
			}

			private bool SetRemoteHost()
			{
				IPAddress theRemoteIpAddress = null;
				string theRemoteHostName = "";
				try
				{
					// Alias names are rewritten through the setter, so the literal address stays
					// stored for later attempts.
					if (RemoteHost.Equals("localhost"))
						RemoteHost = localHost;
					if (RemoteHost.Equals("localhost2"))
						RemoteHost = localHost2;
					// The lookup runs before the address test, so an address literal whose lookup
					// throws also ends in the catch path.
					IPHostEntry host = Dns.GetHostEntry(RemoteHost);
					// A host made of four dot-separated digit groups is parsed directly; otherwise
					// the first IPv4 address in the lookup result is used and IPv6 entries are
					// skipped.
					Regex matchIP = new Regex(@"\d{1,3}(\.\d{1,3}){3}");
					if (matchIP.IsMatch(RemoteHost))
					{
						theRemoteIpAddress = IPAddress.Parse(RemoteHost);
						theRemoteHostName = host.HostName;
					}
					else
						foreach (IPAddress address in host.AddressList)
						{
							if (address.AddressFamily == AddressFamily.InterNetwork)
							{
								theRemoteIpAddress = address;
								theRemoteHostName = host.HostName;
								break;
							}
						}
					if (theRemoteIpAddress != null)
					{
						IPEndPoint theRemoteEP = new IPEndPoint(theRemoteIpAddress, Port);
						// Drops any previous stream and client before binding the new one.
						DoClose();
						IPAddress LocalServerIPAddress = null;
						// Loopback targets bind from that same address; other targets bind from
						// the address MILEDEXListener.LocalIPAddress returns.
						if (theRemoteIpAddress.ToString().Equals(localHost) || theRemoteIpAddress.ToString().Equals(localHost2))
							LocalServerIPAddress = theRemoteIpAddress;
						else
							LocalServerIPAddress = MILEDEXListener.LocalIPAddress();
						// The local port is tied to the remote one: with Port 5000 the connection
						// leaves from port 5001.
						IPEndPoint theLocalEP = new IPEndPoint(LocalServerIPAddress, Port + 1);
						fTcpClient = new TcpClient(theLocalEP);
						fTcpClient.NoDelay = true;
						fTcpClient.Connect(theRemoteEP);
						networkStream = fTcpClient.GetStream();
						fRemoteEndPoint = theRemoteEP;
						// Sent right after connecting, encoded as UTF-16.
						if (ConnectionMessage != null && ConnectionMessage.Length > 0)
						{
							Byte[] data = System.Text.Encoding.Unicode.GetBytes(ConnectionMessage);
							networkStream.Write(data, 0, data.Length);
						}
						_hostNeedsConnection = false;
						isConnected = true;
						if (NetworkLogConnectionErrors)
							LogMaster.AppendServiceLogNow("Network: Successful connection to "
								+ theRemoteHostName + " (" + theRemoteIpAddress + ":" + Port + ")");
						// Zero makes the next failure log at once, because any elapsed time
						// exceeds zero seconds.
						messageGranularity = 0;

						SetRemoteSucceded = true;
						return true;
					}
					else
						throw new ApplicationException(); // Does not have an internetwork ip address.
				}
				catch (Exception)
				{
					SetRemoteSucceded = false;
					// A failure after a successful connect marks one disconnect, which the logging
					// below reports once.
					if (isConnected)
					{
						isConnected = false;
						disConnected = true;
					}
					if (NetworkLogConnectionErrors)
					{
						if (theRemoteHostName == "")
							theRemoteHostName = RemoteHost;
						string theAddress;
						if (theRemoteIpAddress == null)
							theAddress = "unknown address";
						else
							theAddress = theRemoteIpAddress.ToString();
						if (disConnected)
						{
							isConnected = false;
							aConnectedMessage =
								"Network: Disconnected from " + theRemoteHostName + " (" + theAddress + ":" + Port + ")";
							disConnected = false;
						}
						else if (messageGranularity < 1800)
							aConnectedMessage =
								"Network: Unable to connect to " + theRemoteHostName + " (" + theAddress + ":" + Port + ")";
						else
							aConnectedMessage =
								"Network: Still unable to connect to " + theRemoteHostName + " (" + theAddress + ":" + Port + ")";
						// After a success, the first failure logs at once; later ones log only
						// after more than 15, 30, 60, 120, 240, 480, 960 and 1920 seconds, then
						// every 3600 seconds. Messages logged while the interval is 1800 or more
						// say Still unable.
						if (DateTime.Now.Subtract(lastServiceLogRecord).TotalSeconds > messageGranularity)
						{
							lastServiceLogRecord = DateTime.Now;
							LogMaster.AppendServiceLogNow(aConnectedMessage);
							if (messageGranularity == 0)
								messageGranularity = 15;
							else if (messageGranularity < 1800)
								messageGranularity = messageGranularity + messageGranularity;
							else
								messageGranularity = 3600;
						}
					}
					else
						messageGranularity = 0;
					// Runs on every failure and flags the host so the next Connect retries.
					DoClose();
					fRemoteEndPoint = null;
					_hostNeedsConnection = true;
				}
				return false;
			}

			protected override void DoClose()
			{
				// Each reference is nulled after closing, so repeated calls do nothing more.
				if (networkStream != null)
				{
					networkStream.Close();
					networkStream = null;
				}
				if (fTcpClient != null)
				{
					fTcpClient.Close();
					fTcpClient = null;
				}
			}
			
			protected override bool Connect()
			{
				// Returns true at once while no reconnect is pending; otherwise a single connect
				// attempt decides the result.
				if (!_hostNeedsConnection || SetRemoteHost())
					return true;
				else
					return false;
			}
			
			protected override bool DoSendData(DataPackage dp)
			{
				try
				{
					// While a reconnect is pending, the package is not written and false is
					// returned.
					if (!_hostNeedsConnection)
					{
						if (networkStream != null && networkStream.CanWrite)
						{
							Byte[] dataBlock = null;
							switch (dp.TextEncoding)
							{
								case DataPackage.TextEncodingEnum.teUnicode:
									dataBlock = System.Text.Encoding.Unicode.GetBytes(dp.DataToSend);
									break;
								case DataPackage.TextEncodingEnum.teUTF8:
									dataBlock = System.Text.Encoding.UTF8.GetBytes(dp.DataToSend);
									break;
								case DataPackage.TextEncodingEnum.teAscii:
									dataBlock = System.Text.Encoding.ASCII.GetBytes(dp.DataToSend);
									break;
							}
							// For 2500 bytes, i runs 0, 1, 2 and writes 1024, 1024, then 2500 %
							// 1024 = 452 bytes; an exact multiple such as 2048 ends with a
							// zero-length write.
							for (int i = 0; i <= dataBlock.Length / SEND_BUFFER_SIZE; i++)
							{
								if (i * SEND_BUFFER_SIZE > dataBlock.Length - SEND_BUFFER_SIZE)
									networkStream.Write(dataBlock, i * SEND_BUFFER_SIZE, dataBlock.Length % SEND_BUFFER_SIZE);
								else
									networkStream.Write(dataBlock, i * SEND_BUFFER_SIZE, SEND_BUFFER_SIZE);
							}
							return true;
						}
						else
						{
							// A missing or unwritable stream drops the client and flags a
							// reconnect.
							networkStream = null;
							fTcpClient.Close();
							fTcpClient = null;
							_hostNeedsConnection = true;
						}
					}
				}
				catch
				{
					// Any exception while encoding or writing also flags a reconnect, and false
					// reports the package as unsent.
					_hostNeedsConnection = true;
				}
				return false;
			}

		}
		
	}

 }
