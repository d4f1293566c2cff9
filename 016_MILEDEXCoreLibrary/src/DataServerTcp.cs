/*
 * Sends text packets over TCP to one remote host and port fixed at construction, as the TCP form
 * of DataServer. The constructor gives the host, the port and an XML Connection Open message to
 * one TcpDataDispatchCentral. DoSendText forwards each packet to it, and Close sends a matching
 * Close message before shutting it down.
 */
using MILEDEX.Common;

namespace MILEDEX.CoreLibrary
{
    /// <summary>
    /// 数据服务 - TCP客户端
    /// </summary>
    class DataServerTcp:DataServer
    {
        string _remoteClient;
        /// <summary>
        /// 接收者的IP地址
        /// </summary>
        internal string RemoteClient { get { return _remoteClient; } }

        int _port;
        /// <summary>
        /// 接收者的端口号
        /// </summary>
        internal int Port { get { return _port; } }

        /// <summary>
        /// Created with this object and owned by it; Close sets it to null, so DoSendText must only
        /// be called before Close.
        /// </summary>
        private TcpDataDispatchCentral theSender = new TcpDataDispatchCentral();

        internal DataServerTcp(string remoteClient, int port)
        {
            _remoteClient = remoteClient;
            _port = port;

            theSender.SetRemoteHost(remoteClient, port, "<?xml version=\"1.0\" encoding=\"utf-16\"?>" +
                                        "<Rennodex>" +
                                            "<Connection>Open</Connection>" +
                                         "</Rennodex>");
        }

        /// <summary>
        /// 实现基类的抽象方法，发送数据包
        /// </summary>
        /// <param name="text"></param>
        protected override void DoSendText(string text)
        {
            theSender.SendText(text);
        }

        /// <summary>
        /// 实现基类的抽象方法，关闭服务
        /// </summary>
        internal override void Close()
        {
            // The null check makes a second Close do nothing rather than resend the Close message.
            if (theSender != null)
            {
                theSender.SendText("<?xml version=\"1.0\" encoding=\"utf-16\"?>" +
                                        "<Rennodex>" +
                                            "<Connection>Close</Connection>" +
                                         "</Rennodex>");
                // The Close message is sent first, while the sender is still open.
                theSender.Close();
                theSender = null;
            }
        }
    }
}
