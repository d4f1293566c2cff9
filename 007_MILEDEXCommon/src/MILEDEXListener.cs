using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace MILEDEX.Common
{
	/// <summary>
	/// Receiving end of the TcpDataDispatchCentral channels: listens on any number of local
	/// address/port pairs and hands the Unicode text each connected sender writes to OnData,
	/// together with the sender's end point and the port it came in on.
	/// </summary>
	public class MILEDEXListener
	{
		public event OnDataDelegate OnData;

		private ArrayList endPoints = new ArrayList();

		/// <summary>
		/// The first internetwork address of this machine that is not a loopback address, else the
		/// loopback address.
		/// </summary>
		public static IPAddress LocalIPAddress()
		{
			try
			{
				foreach (IPAddress address in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
					if (address.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(address))
						return address;
			}
			catch (SocketException)
			{
			}
			return IPAddress.Loopback;
		}

		/// <summary>
		/// Starts listening on the pair; a pair already listened on is left as it is.
		/// </summary>
		public void Start(IPAddress anAddress, int aPort)
		{
			lock (endPoints)
			{
				if (Find(anAddress, aPort) == null)
					endPoints.Add(new EndPointListener(this, anAddress, aPort));
			}
		}

		public void Stop(IPAddress anAddress, int aPort)
		{
			lock (endPoints)
			{
				EndPointListener l = Find(anAddress, aPort);
				if (l != null)
				{
					endPoints.Remove(l);
					l.Stop();
				}
			}
		}

		public void Stop()
		{
			lock (endPoints)
			{
				foreach (EndPointListener l in endPoints)
					l.Stop();
				endPoints.Clear();
			}
		}

		private EndPointListener Find(IPAddress anAddress, int aPort)
		{
			foreach (EndPointListener l in endPoints)
				if (l.Address.Equals(anAddress) && l.Port == aPort)
					return l;
			return null;
		}

		private class EndPointListener
		{
			public readonly IPAddress Address;
			public readonly int Port;
			private MILEDEXListener parent;
			private TcpListener listener;
			private ArrayList clients = new ArrayList();

			public EndPointListener(MILEDEXListener aParent, IPAddress anAddress, int aPort)
			{
				parent = aParent;
				Address = anAddress;
				Port = aPort;
				listener = new TcpListener(anAddress, aPort);
				listener.Start();
				new Thread(AcceptLoop) { IsBackground = true }.Start();
			}

			private void AcceptLoop()
			{
				try
				{
					while (true)
					{
						TcpClient client = listener.AcceptTcpClient();
						lock (clients)
							clients.Add(client);
						new Thread(ReadLoop) { IsBackground = true }.Start(client);
					}
				}
				catch (SocketException)
				{
				}
				catch (ObjectDisposedException)
				{
				}
			}

			/// <summary>
			/// A decoder keeps a character whose two bytes arrive in different reads.
			/// </summary>
			private void ReadLoop(object o)
			{
				TcpClient client = (TcpClient)o;
				byte[] bytes = new byte[1024];
				char[] chars = new char[1024];
				Decoder decoder = Encoding.Unicode.GetDecoder();
				try
				{
					IPEndPoint remoteEP = (IPEndPoint)client.Client.RemoteEndPoint;
					NetworkStream stream = client.GetStream();
					int n;
					while ((n = stream.Read(bytes, 0, bytes.Length)) > 0)
					{
						int count = decoder.GetChars(bytes, 0, n, chars, 0);
						OnDataDelegate handler = parent.OnData;
						if (count > 0 && handler != null)
							handler(new string(chars, 0, count), remoteEP, Port);
					}
				}
				catch (IOException)
				{
				}
				catch (ObjectDisposedException)
				{
				}
				finally
				{
					client.Close();
					lock (clients)
						clients.Remove(client);
				}
			}

			public void Stop()
			{
				listener.Stop();
				lock (clients)
					foreach (TcpClient client in clients)
						client.Close();
			}
		}
	}
}
