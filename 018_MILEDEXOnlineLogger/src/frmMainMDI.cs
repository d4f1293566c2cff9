/*
 * Hosts one log child window per remote address and local port, fed by a network listener. On load
 * it creates the listener, builds the Connections menu from the configured port list on a chosen
 * IPv4 address, and starts listening on every port. Listener data arrives through Log, which moves
 * it to the UI thread, where GetLogWindow finds or opens the matching child. Menu clicks start or
 * stop single ports; theConnections records the open ones for the status bar, and Reconnect tears
 * down and rebuilds everything.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using System.Net;
using System.Text.RegularExpressions;

using System.Net.Sockets;
using System.Configuration;
using System.Net.NetworkInformation;

using MILEDEX.Common;


namespace MILEDEX.OnlineLogger
{
	/// <summary>
	/// Summary description for frmMainMDI.
	/// </summary>
	public class frmMainMDI : System.Windows.Forms.Form
	{
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.StatusBar statusBar1;
		private System.Windows.Forms.ToolBar toolBar1;
		private System.Windows.Forms.ToolBarButton tbtnConnections;
		private System.Windows.Forms.ContextMenu contextConnections;
		private System.Windows.Forms.ToolBarButton tbtnXmlValidator;
		/// <summary>
		/// The designer's Restart item is removed when SetupListeningPorts clears the menu on load.
		/// </summary>
		private System.Windows.Forms.MenuItem menuItem1;
		private MILEDEXListener theLogListener;

		private frmLog GetLogWindow(IPEndPoint remoteEP, int referencePort)
		{
			foreach (Form child in MdiChildren)
			{
				if (child is frmLog)
				{
					frmLog aChild = child	as frmLog;
					if (aChild.theAddress.Equals(remoteEP.Address))
					{
						if (aChild.thePort.Equals(referencePort))
						{
							return aChild;
						}
					}
				}
			}
			frmLog aForm  	= new frmLog();
			aForm.theAddress		= remoteEP.Address;
			aForm.thePort			= referencePort;
			aForm.Text 				= string.Format("{0}=>{1}", remoteEP.ToString(), referencePort);
			aForm.SetupStreaming();
			aForm.MdiParent 		= this;
			aForm.Show();
			return aForm;
		}
		
		private void DoLog(string s, IPEndPoint remoteEP, int referencePort)
		{
			GetLogWindow(remoteEP, referencePort).AppendText(s);
		}

		/// <summary>
		/// One address and port the listener was started on, kept in connection order.
		/// </summary>
		private class Connection
		{
			public IPAddress Address = null;
			public int Port = -1;
			public Connection(IPAddress anAddress, int aPort)
			{
				this.Address = anAddress;
				this.Port = aPort;
			}
		}

		private ArrayList theConnections = new ArrayList();
		/// <summary>
		/// Matched as a substring against local IPv4 addresses, or used directly as a loopback
		/// address in local host mode.
		/// </summary>
		private string ipAddressMask = ConfigurationManager.AppSettings["DEFAULT_IP_ADDRESS_BEGINNING"]; 
		private string theHost = Environment.MachineName;
		/// <summary>
		/// bool.Parse runs when the form is constructed and throws if either setting is missing or
		/// is not true or false.
		/// </summary>
		private bool useDefaultInterface = bool.Parse(ConfigurationManager.AppSettings["USE_DEFAULT_NETWORK_INTERFACE"]);
		private bool useLocalHost = bool.Parse(ConfigurationManager.AppSettings["USE_LOCALHOST_NETWORK_INTERFACE"]);
		private string theIPAddress = "";

        public frmMainMDI()
		{
			InitializeComponent();
		}
		private void Log(string s, IPEndPoint remoteEP, int referencePort)
		{
			// Invoke runs DoLog on the thread that owns this form and waits for it, whichever
			// thread raises OnData.
			this.Invoke(new OnDataDelegate(DoLog), new object[]{s, remoteEP, referencePort});
		}
		
		protected override void Dispose( bool disposing )
		{
			// Stopped on both dispose paths and cleared, so a second Dispose does not stop it
			// again.
			if (theLogListener != null)
			{
				theLogListener.Stop();
				theLogListener = null;
			}
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.statusBar1 = new System.Windows.Forms.StatusBar();
            this.toolBar1 = new System.Windows.Forms.ToolBar();
            this.tbtnConnections = new System.Windows.Forms.ToolBarButton();
            this.contextConnections = new System.Windows.Forms.ContextMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.tbtnXmlValidator = new System.Windows.Forms.ToolBarButton();
            this.SuspendLayout();
            // 
            // statusBar1
            // 
            this.statusBar1.Location = new System.Drawing.Point(0, 577);
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.Size = new System.Drawing.Size(656, 21);
            this.statusBar1.TabIndex = 6;
            this.statusBar1.Text = "Not connected";
            // 
            // toolBar1
            // 
            this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.tbtnConnections,
            this.tbtnXmlValidator});
            this.toolBar1.ButtonSize = new System.Drawing.Size(150, 22);
            this.toolBar1.DropDownArrows = true;
            this.toolBar1.Location = new System.Drawing.Point(0, 0);
            this.toolBar1.Name = "toolBar1";
            this.toolBar1.ShowToolTips = true;
            this.toolBar1.Size = new System.Drawing.Size(656, 36);
            this.toolBar1.TabIndex = 7;
            this.toolBar1.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
            this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
            // 
            // tbtnConnections
            // 
            this.tbtnConnections.DropDownMenu = this.contextConnections;
            this.tbtnConnections.Name = "tbtnConnections";
            this.tbtnConnections.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
            this.tbtnConnections.Text = "Connections";
            // 
            // contextConnections
            // 
            this.contextConnections.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem1});
            this.contextConnections.Popup += new System.EventHandler(this.contextConnections_Popup);
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 0;
            this.menuItem1.Text = "Restart";
            // 
            // tbtnXmlValidator
            // 
            this.tbtnXmlValidator.Name = "tbtnXmlValidator";
            this.tbtnXmlValidator.Text = "XML Validation";
            this.tbtnXmlValidator.ToolTipText = "Use an XML Schema to validate an xml document";
            // 
            // frmMainMDI
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(656, 598);
            this.Controls.Add(this.toolBar1);
            this.Controls.Add(this.statusBar1);
            this.IsMdiContainer = true;
            this.Name = "frmMainMDI";
            this.Text = "LogListener";
            this.Closed += new System.EventHandler(this.frmMainMDI_Closed);
            this.Load += new System.EventHandler(this.frmMainMDI_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

		}


        #endregion Windows Form Designer generated code

        [STAThread]
		static void Main()
		{
		
			Application.Run(new frmMainMDI());
		}
		private void SetupConnection(IPAddress anAddress, int aPort, bool disconnect)
		{
			statusBar1.Text = "Changing...";
			// Update repaints now, because the UI thread stays busy until the change finishes.
			statusBar1.Update();
			if (disconnect)
			{
				theLogListener.Stop(anAddress, aPort);
				foreach(Connection c in theConnections)
				{
					if (c.Port.Equals(aPort) && c.Address.Equals(anAddress))
					{
						theConnections.Remove(c);
						// Leaving the loop right after Remove means the enumerator is never
						// advanced over the changed list.
						break;
					}
				}
			}
			else
			{
				Connection con = new Connection(anAddress, aPort);
				// Start comes before Add, so a port that fails to start is not recorded and the
				// exception reaches the caller.
				theLogListener.Start(anAddress, aPort);
				theConnections.Add(con);
			}
			UpdateStatus();
		}

		private void UpdateStatus()
		{
			StringBuilder msg = new StringBuilder();
			for (int i = 0; i < theConnections.Count; i++)
			{
				Connection c = theConnections[i] as Connection;
				if (i == 0)
				{
					msg.Append(string.Format("Listening on {0} port", c.Address));
				}
				msg.Append(string.Format(" {0}", c.Port));
			}

			statusBar1.Text = msg.ToString();
			statusBar1.Update();
		}

		private void ReconnectClicked(object sender, EventArgs e)
		{
			SetupListeningPorts();
		}

		private void PortClicked(object sender, EventArgs e)
		{
			try
			{
				if (sender is MenuItem)
				{
					MenuItem mnuClicked = sender as MenuItem;
					string text = mnuClicked.Text;
					// Item text is "address:port", so for IPv4 addresses splitting on ':' yields
					// exactly those two parts.
					string[] parts = text.Split(':');
					// The current check mark decides whether this is a connect or a disconnect; it
					// is flipped only once that has succeeded.
					SetupConnection(IPAddress.Parse(parts[0]), int.Parse(parts[1]), mnuClicked.Checked);
					mnuClicked.Checked = !mnuClicked.Checked;
				}
			}
			catch
			{
			
			}
		}

        const string CONFIGURED_PORTS = "Ports";

		/// <summary>
		/// Stops every checked port, rebuilds the menu with Reconnect at index 0 followed by one
		/// item per configured port, then connects them all.
		/// </summary>
		private void SetupListeningPorts()
		{
			foreach(MenuItem item in contextConnections.MenuItems)
			{
	
				if (item.Checked)
				{
					try
					{
						string text = item.Text;
						string[] parts = text.Split(':');
						SetupConnection(IPAddress.Parse(parts[0]), int.Parse(parts[1]), true);
					}
					catch
					{
					
					}
				}
			}
			// Items are recreated unchecked, so the PortClicked calls below connect rather than
			// disconnect.
			contextConnections.MenuItems.Clear();	
			contextConnections.MenuItems.Add("Reconnect",  
				new System.EventHandler(ReconnectClicked));

			string networkAdapterName = "";
			
			SelectNetworkAdapter();
			bool localHostAdded = false;

			if (useLocalHost)
			{
				//add local host port connections traffic logging
				if (ipAddressMask.StartsWith("127.0.0."))
				{
					// In local host mode, a mask that is a full dotted address is used as is; any
					// other 127.0.0. prefix falls back to 127.0.0.1.
					Regex rx = new Regex(@"\d{1,3}(\.\d{1,3}){3}");
					if (rx.IsMatch(ipAddressMask))
					{
						
						theIPAddress = ipAddressMask;
					}
					else
						theIPAddress = "127.0.0.1";
				}

				localHostAdded = true;
			}
			else
			{
				//Add port connections for traffic logging
				foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
				{

					if (ni.OperationalStatus == OperationalStatus.Up)
					{
						foreach (UnicastIPAddressInformation ip in ni.GetIPProperties().UnicastAddresses)
						{
							if (ip.Address.AddressFamily == AddressFamily.InterNetwork
								&& ip.Address.ToString().Contains(ipAddressMask)
								)
							{
								networkAdapterName = "";
								theIPAddress = ip.Address.ToString();
								localHostAdded = true;
							}
						}

						if (localHostAdded)
						{
							// The Ports setting is split on ';': "4000;4001;" yields 4000 and
							// 4001, the empty entry is skipped, and the catch drops any
							// non-numeric entry.
							foreach (string port in ConfigurationManager.AppSettings[CONFIGURED_PORTS].Split(';'))
							{
								if (port != "")
								{
									try
									{
										int iPort = int.Parse(port);

										contextConnections.MenuItems.Add(string.Format("{0}:{2}", theIPAddress, networkAdapterName, iPort),
											new System.EventHandler(PortClicked));
									}
									catch
									{
									}
								}
							}
						}
				

						// Reset for each interface, so after the loop the block below runs only in
						// local host mode.
						localHostAdded = false;
					}
				}
			}

			if (localHostAdded)
			{
				foreach (string port in ConfigurationManager.AppSettings[CONFIGURED_PORTS].Split(';'))
				{
					{
						if (port != "")
						{
							try
							{
								int iPort = int.Parse(port);
								contextConnections.MenuItems.Add(string.Format("{0}:{2}", theIPAddress, networkAdapterName, iPort),
									new System.EventHandler(PortClicked));
							}
							catch
							{
							}
						}
					}
				}
			}

			localHostAdded = false;

			if (theIPAddress == "" && useLocalHost && ipAddressMask.StartsWith("127.0.0."))
			{
				Regex rx = new Regex(@"127.0.0./d/d/d");
				if(rx.IsMatch(ipAddressMask))
				{
					theIPAddress = ipAddressMask;
				}else
					theIPAddress = "127.0.0.1";

			}

			if (contextConnections.MenuItems.Count > 0)
			{
				foreach(MenuItem item in contextConnections.MenuItems)
				{
					// Index 0 is Reconnect, which is not a port.
					if (item.Index > 0)
					{
						PortClicked(item, null);
					}
				}
			}

			// Refreshes the title with the address chosen above.
			SetCaption();
		}

		/// <summary>
		/// In local host mode, returns the loopback address. Otherwise it returns the first IPv4
		/// address of an up interface at once when useDefaultInterface is set, or after Yes or No.
		/// Cancel moves on, and each later address is offered with Yes and No. If nothing is chosen
		/// or an exception occurs, it returns 127.0.0.1.
		/// </summary>
		private string SelectNetworkAdapter()
		{
			string networkAddress = "";
			// Stays -1 until the first IPv4 address has been offered; later addresses take the
			// Yes/No path.
			int index = -1;
			StringBuilder adapterInfo = new StringBuilder();
			
			if (useLocalHost)
			{
				//add local host port connections traffic logging
				if (theIPAddress == "" && ipAddressMask.StartsWith("127.0.0."))
				{
					Regex rx = new Regex(@"\d{1,3}(\.\d{1,3}){3}");
					if (rx.IsMatch(ipAddressMask))
					{
						
						theIPAddress = ipAddressMask;
					}
					else
						theIPAddress = "127.0.0.1";

				}
				
				return theIPAddress;
			}

			try
			{
				// Get all network interfaces
				NetworkInterface[] networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();

				// Iterate over each network interface
				foreach (NetworkInterface adapter in networkInterfaces)
				{
					// Check if the interface is up
					if (adapter.OperationalStatus == OperationalStatus.Up) 
					{
						// Get the IP properties for the adapter
						IPInterfaceProperties properties = adapter.GetIPProperties();
						// Get the unicast (regular) IP addresses
						foreach (var ipAddress in properties.UnicastAddresses)
						{
							// Only IPv4 addresses are offered
							if (ipAddress.Address.AddressFamily == AddressFamily.InterNetwork)
							{
								if (index == -1)
								{
									adapterInfo.AppendLine("Adapter Name: " + adapter.Name);
									adapterInfo.AppendLine("Description: " + adapter.Description);
									adapterInfo.AppendLine($"Status: {adapter.OperationalStatus}");
									adapterInfo.AppendLine($"MAC Address: {adapter.GetPhysicalAddress()}");
									adapterInfo.AppendLine($"  IP Address: {ipAddress.Address}");
									adapterInfo.AppendLine();
									
									index++;
									networkAddress = ipAddress.Address.ToString();

									if (useDefaultInterface)
										return networkAddress;

									DialogResult rslt = MessageBox.Show($"{adapterInfo.ToString()}Do you want to use this default network adapter permanently?\n" +
										$"Yes to permanent, No to select, Cancel to continue with next adapter", "Select network adapter",
										MessageBoxButtons.YesNoCancel);

									if (rslt == DialogResult.Cancel)
										continue;

									if (rslt == DialogResult.Yes)
										return networkAddress;

									if (rslt == DialogResult.No)
									{
										return networkAddress;
									}

									continue;
								}

								index++;
								
								adapterInfo.Clear();
								adapterInfo.AppendLine("Adapter Name: " + adapter.Name);
								adapterInfo.AppendLine("Description: " + adapter.Description);
								adapterInfo.AppendLine($"Status: {adapter.OperationalStatus}");
								adapterInfo.AppendLine($"MAC Address: {adapter.GetPhysicalAddress()}");
								adapterInfo.AppendLine($"  IP Address: {ipAddress.Address}");
								adapterInfo.AppendLine();
								DialogResult result = MessageBox.Show($"{adapterInfo.ToString()}Do you want to use this network adapter?", "Select network adapter",
									MessageBoxButtons.YesNo);

								if (result == DialogResult.Yes)
								{
									networkAddress = ipAddress.Address.ToString();
									return networkAddress;
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				adapterInfo.AppendLine("An error occurred: " + ex.Message);
			}

			return "127.0.0.1";
		}

		private void frmMainMDI_Load(object sender, System.EventArgs e)
		{
			theLogListener = new MILEDEXListener();
			// Subscribed before SetupListeningPorts starts any port, so Log is attached before
			// listening begins.
			theLogListener.OnData += new OnDataDelegate(Log);
			SetCaption();
			this.SetupListeningPorts();
		}

		private void SetCaption()
		{
			this.Text = string.Format("{0} ({1}, {2})", "LogListener version 2026-02-20", theHost, theIPAddress);
		}

		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if (e.Button == tbtnXmlValidator)
			{
				// Each click opens a new validator window; clicks on the Connections button itself
				// do nothing here.
				FormXmlValidator frm = new FormXmlValidator();
				frm.MdiParent = this;
				frm.Show();
			}
		}

		private void contextConnections_Popup(object sender, System.EventArgs e)
		{
		}

		private void frmMainMDI_Closed(object sender, System.EventArgs e)
		{
		}
	}
}
