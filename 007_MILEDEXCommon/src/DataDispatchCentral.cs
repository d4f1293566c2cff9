using System;
using System.Collections;
using System.Threading;

namespace MILEDEX.Common
{
	/// <summary>
	/// One text to send and the encoding it goes out in.
	/// </summary>
	public class DataPackage
	{
		public enum TextEncodingEnum
		{
			teUnicode,
			teUTF8,
			teAscii
		}

		public string DataToSend;
		public TextEncodingEnum TextEncoding;

		public DataPackage(string text, TextEncodingEnum textEncoding)
		{
			DataToSend = text;
			TextEncoding = textEncoding;
		}
	}

	/// <summary>
	/// Base of the dispatchers: texts are queued and the channel's own thread (DispatchCentral.Run)
	/// sends them one by one in the order given, connecting again as long as a send fails. Before a
	/// channel is set up (theDispatchCentral null) texts are dropped.
	/// </summary>
	public abstract class DataDispatchCentral
	{
		protected DispatchCentral theDispatchCentral;

		public void SendText(string text)
		{
			SendText(text, 0);
		}

		/// <summary>
		/// A timeout above 0 waits up to that many milliseconds until the text has been sent.
		/// </summary>
		public void SendText(string text, int timeout)
		{
			Send(new DataPackage(text, DataPackage.TextEncodingEnum.teUnicode), timeout);
		}

		public void SendText_UTF8(string text, int timeout)
		{
			Send(new DataPackage(text, DataPackage.TextEncodingEnum.teUTF8), timeout);
		}

		private void Send(DataPackage dp, int timeout)
		{
			DispatchCentral dc = theDispatchCentral;
			if (dc != null)
				dc.Enqueue(dp, timeout);
		}

		/// <summary>
		/// Ends the channel's thread, which closes the link; the next SetRemoteHost starts a new one.
		/// </summary>
		protected void DoClose()
		{
			DispatchCentral dc = theDispatchCentral;
			theDispatchCentral = null;
			if (dc != null)
				dc.Stop();
		}

		public void Close()
		{
			DoClose();
		}

		protected abstract class DispatchCentral
		{
			private const int RETRY_INTERVAL = 1000;
			private readonly Queue queue = new Queue();
			private bool stopped;
			private long queued, sent;

			/// <summary>
			/// Text sent first on every new connection.
			/// </summary>
			public readonly string ConnectionMessage;

			protected DispatchCentral(string connectionMessage)
			{
				ConnectionMessage = connectionMessage;
			}

			protected abstract void DoClose();
			protected abstract bool Connect();
			protected abstract bool DoSendData(DataPackage dp);

			internal void Enqueue(DataPackage dp, int timeout)
			{
				lock (queue)
				{
					queue.Enqueue(dp);
					long number = ++queued;
					Monitor.PulseAll(queue);
					DateTime end = DateTime.Now.AddMilliseconds(timeout);
					while (sent < number && !stopped)
					{
						TimeSpan left = end - DateTime.Now;
						if (left <= TimeSpan.Zero)
							break;
						Monitor.Wait(queue, left);
					}
				}
			}

			internal void Stop()
			{
				lock (queue)
				{
					stopped = true;
					Monitor.PulseAll(queue);
				}
			}

			public void Run(object state)
			{
				while (true)
				{
					DataPackage dp;
					lock (queue)
					{
						while (queue.Count == 0 && !stopped)
							Monitor.Wait(queue);
						if (stopped)
							break;
						dp = (DataPackage)queue.Peek();
					}
					bool done = Connect() && DoSendData(dp);
					lock (queue)
					{
						if (done)
						{
							queue.Dequeue();
							sent++;
							Monitor.PulseAll(queue);
						}
						else if (!stopped)
							Monitor.Wait(queue, RETRY_INTERVAL);
					}
				}
				DoClose();
			}
		}
	}
}
