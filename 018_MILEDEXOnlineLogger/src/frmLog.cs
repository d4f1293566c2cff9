/*
 * Shows incoming log text in a rich text box and passes each piece to a replaceable LogFilter,
 * along with the current stream file name. The toolbar swaps that filter between a plain, an
 * XML-header and a schema-validating kind. Each swap copies the old filter's skip items across, so
 * exclusions survive the change, and the Exclude drop-down menu toggles those skip items. On Load
 * the filter must be built before UpdateFilters runs, because UpdateFilters adds to it.
 * SetupStreaming builds a file name from theAddress and thePort, so both must be set before it is
 * called.
 */
#define DEBUG

using System;
using System.Net;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;

namespace MILEDEX.OnlineLogger
{
	public class frmLog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.StatusBar statusBar;
		private System.Windows.Forms.ToolBar toolBar1;
		private System.Windows.Forms.ToolBarButton tbtnClear;
		private System.Windows.Forms.ToolBarButton toolBarButton3;
		private System.Windows.Forms.RichTextBox rtxtLog;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private System.Windows.Forms.StatusBarPanel panelAddress;
		private System.Windows.Forms.StatusBarPanel panelStartTime;
		private System.Windows.Forms.ToolBarButton tbtnSaveAs;
		private System.Windows.Forms.ToolBarButton tbtnSave;
		private System.Windows.Forms.StatusBarPanel panelSaveFileName;
		private System.Windows.Forms.StatusBarPanel panelChanged;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton tbtnXml;
		private System.Windows.Forms.StatusBarPanel panelPort;
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		private System.Windows.Forms.ContextMenu menuFilter;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.ToolBarButton tbtnFilterExclude;
		private System.Windows.Forms.ToolBarButton tbtnValidatingFilter;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.ToolBarButton tbtnStreamToFile;
		private System.Windows.Forms.StatusBarPanel panelStreamFileName;
		private System.Windows.Forms.StatusBarPanel panelLatestData;

		private System.ComponentModel.Container components;


        #region MEMBERS
        /// <summary>
        /// Set through theAddress, which also stamps the start-time panel.
        /// </summary>
        private System.Net.IPAddress _address;
        private int _port;
        /// <summary>
        /// When the box passes 204800 characters (1024 * 200), it is cut back to its last 153600
        /// characters (1024 * 150); these limits count characters, not bytes.
        /// </summary>
        private const int MAX_SIZE_INTERVAL_TOP = 1024 * 200;
        private const int MAX_SIZE_INTERVAL_BOTTOM = 1024 * 150;
        private bool _changed;
        private string _saveFileName = "";
        /// <summary>
        /// The setter reads Length, so pass an empty string to turn streaming off, not null.
        /// </summary>
        private string _streamFileName;


        /// <summary>
        /// AppendText and the menu handlers call into this object, and it is first created in
        /// frmLog_Load, so those calls need Load to have run.
        /// </summary>
        private LogFilter theLogFilter;
        /// <summary>
        /// Keys read from the application settings.
        /// </summary>
        private const string EXCLUDE_FILTERS = "EXCLUDE_FILTERS";
        private const string DEFAULT_EXCLUDE_FILTERS = "DEFAULT_EXCLUDE_FILTERS";
        private const string AUTOMATIC_STREAMING_DIRECTORY = "AUTOMATIC_STREAMING_DIRECTORY";
        #endregion


		public frmLog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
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
            this.statusBar = new System.Windows.Forms.StatusBar();
            this.panelAddress = new System.Windows.Forms.StatusBarPanel();
            this.panelPort = new System.Windows.Forms.StatusBarPanel();
            this.panelChanged = new System.Windows.Forms.StatusBarPanel();
            this.panelSaveFileName = new System.Windows.Forms.StatusBarPanel();
            this.panelStartTime = new System.Windows.Forms.StatusBarPanel();
            this.panelLatestData = new System.Windows.Forms.StatusBarPanel();
            this.panelStreamFileName = new System.Windows.Forms.StatusBarPanel();
            this.toolBar1 = new System.Windows.Forms.ToolBar();
            this.tbtnSave = new System.Windows.Forms.ToolBarButton();
            this.tbtnSaveAs = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
            this.tbtnClear = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
            this.tbtnXml = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
            this.tbtnFilterExclude = new System.Windows.Forms.ToolBarButton();
            this.menuFilter = new System.Windows.Forms.ContextMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.tbtnValidatingFilter = new System.Windows.Forms.ToolBarButton();
            this.tbtnStreamToFile = new System.Windows.Forms.ToolBarButton();
            this.rtxtLog = new System.Windows.Forms.RichTextBox();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.panelAddress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelChanged)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelSaveFileName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelStartTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelLatestData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelStreamFileName)).BeginInit();
            this.SuspendLayout();
            // 
            // statusBar
            // 
            this.statusBar.Location = new System.Drawing.Point(0, 248);
            this.statusBar.Name = "statusBar";
            this.statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.panelAddress,
            this.panelPort,
            this.panelChanged,
            this.panelSaveFileName,
            this.panelStartTime,
            this.panelLatestData,
            this.panelStreamFileName});
            this.statusBar.ShowPanels = true;
            this.statusBar.Size = new System.Drawing.Size(512, 22);
            this.statusBar.TabIndex = 0;
            // 
            // panelAddress
            // 
            this.panelAddress.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
            this.panelAddress.MinWidth = 20;
            this.panelAddress.Text = "127.0.0.1";
            this.panelAddress.Width = 61;
            // 
            // panelPort
            // 
            this.panelPort.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
            this.panelPort.MinWidth = 20;
            this.panelPort.Text = "unknown";
            this.panelPort.Width = 60;
            // 
            // panelChanged
            // 
            this.panelChanged.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
            this.panelChanged.MinWidth = 20;
            this.panelChanged.Width = 20;
            // 
            // panelSaveFileName
            // 
            this.panelSaveFileName.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
            this.panelSaveFileName.MinWidth = 20;
            this.panelSaveFileName.Text = "(not saved)";
            this.panelSaveFileName.Width = 71;
            // 
            // panelStartTime
            // 
            this.panelStartTime.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
            this.panelStartTime.MinWidth = 20;
            this.panelStartTime.Text = "Start time";
            this.panelStartTime.Width = 63;
            // 
            // panelLatestData
            // 
            this.panelLatestData.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
            this.panelLatestData.Text = "no data";
            this.panelLatestData.Width = 52;
            // 
            // panelStreamFileName
            // 
            this.panelStreamFileName.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            this.panelStreamFileName.Text = "(no streaming)";
            this.panelStreamFileName.Width = 169;
            // 
            // toolBar1
            // 
            this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.tbtnSave,
            this.tbtnSaveAs,
            this.toolBarButton3,
            this.tbtnClear,
            this.toolBarButton1,
            this.tbtnXml,
            this.toolBarButton2,
            this.tbtnFilterExclude,
            this.tbtnValidatingFilter,
            this.tbtnStreamToFile});
            this.toolBar1.DropDownArrows = true;
            this.toolBar1.Location = new System.Drawing.Point(0, 0);
            this.toolBar1.Name = "toolBar1";
            this.toolBar1.ShowToolTips = true;
            this.toolBar1.Size = new System.Drawing.Size(512, 42);
            this.toolBar1.TabIndex = 1;
            this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
            // 
            // tbtnSave
            // 
            this.tbtnSave.Text = "Save";
            this.tbtnSave.ToolTipText = "Save to File";
            // 
            // tbtnSaveAs
            // 
            this.tbtnSaveAs.Text = "Save As...";
            this.tbtnSaveAs.ToolTipText = "Save under a different name";
            // 
            // toolBarButton3
            // 
            this.toolBarButton3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // tbtnClear
            // 
            this.tbtnClear.Text = "Clear";
            this.tbtnClear.ToolTipText = "Clear the work area";
            // 
            // toolBarButton1
            // 
            this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // tbtnXml
            // 
            this.tbtnXml.Pushed = true;
            this.tbtnXml.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.tbtnXml.Text = "XML";
            this.tbtnXml.ToolTipText = "XML logging";
            // 
            // toolBarButton2
            // 
            this.toolBarButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // tbtnFilterExclude
            // 
            this.tbtnFilterExclude.DropDownMenu = this.menuFilter;
            this.tbtnFilterExclude.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
            this.tbtnFilterExclude.Text = "Exclude";
            // 
            // menuFilter
            // 
            this.menuFilter.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem1});
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 0;
            this.menuItem1.Text = "GetBinaryIn";
            this.menuItem1.Click += new System.EventHandler(this.menuItem_Click);
            // 
            // tbtnValidatingFilter
            // 
            this.tbtnValidatingFilter.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.tbtnValidatingFilter.Text = "Validate XML";
            this.tbtnValidatingFilter.ToolTipText = "Validates the input using an XML Schema file (*.xsd)";
            // 
            // tbtnStreamToFile
            // 
            this.tbtnStreamToFile.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.tbtnStreamToFile.Text = "Stream to File";
            this.tbtnStreamToFile.ToolTipText = "Streams the log to a file";
            // 
            // rtxtLog
            // 
            this.rtxtLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtxtLog.Location = new System.Drawing.Point(0, 42);
            this.rtxtLog.Name = "rtxtLog";
            this.rtxtLog.Size = new System.Drawing.Size(512, 206);
            this.rtxtLog.TabIndex = 2;
            this.rtxtLog.Text = "";
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.DefaultExt = "txt";
            this.saveFileDialog1.Filter = "Log Files(*.rtf)|*.rtf|All Files (*.*)|*.*";
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.DefaultExt = "xsd";
            this.openFileDialog1.Filter = "XML Schema Files|*.xsd|All Files|*.*";
            this.openFileDialog1.Title = "Find the XML Schema file to use for validation";
            // 
            // frmLog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(512, 270);
            this.Controls.Add(this.rtxtLog);
            this.Controls.Add(this.toolBar1);
            this.Controls.Add(this.statusBar);
            this.Name = "frmLog";
            this.Text = "frmLog";
            this.Load += new System.EventHandler(this.frmLog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.panelAddress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelChanged)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelSaveFileName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelStartTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelLatestData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelStreamFileName)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion


        #region PROPERTIES
        public System.Net.IPAddress theAddress
        {
            get {return this._address;}
            set
            {
                this._address = value;
                this.panelAddress.Text = this._address.ToString();
                this.panelStartTime.Text = System.DateTime.Now.ToString("yyyy-MM-dd hh_mm_ss");
            }
        }

        public int thePort
        {
            get { return this._port; }
            set 
            {
                this._port = value;
                this.panelPort.Text = value.ToString();
            }
        }
        #endregion


        #region METHODS
        /// <summary>
        /// The filter receives the text together with the stream target, then the box is trimmed
        /// and the unsaved flag is raised.
        /// </summary>
        public void AppendText(string s)
        {
            this.panelLatestData.Text = string.Format("data @ {0}", DateTime.Now.ToString("yyyy-MM-dd hh_mm_ss"));
            theLogFilter.Log(s,StreamFileName);


            // Example: at 210000 characters, Remove(0, 210000 - 153600) drops the first 56400
            // characters and keeps the newest 153600.
            if (this.rtxtLog.Text.Length > MAX_SIZE_INTERVAL_TOP)
            {
                this.rtxtLog.Text = rtxtLog.Text.Remove(0, this.rtxtLog.Text.Length - MAX_SIZE_INTERVAL_BOTTOM);
                this.rtxtLog.AppendText("");
            }
            this.Changed = true;
        }
        /// <summary>
        /// Keeps the "Changed" status panel in step with the unsaved flag.
        /// </summary>
        bool Changed
        {
            get {return _changed;}
            set 
            {
                _changed = value;
                if (this._changed == true)
                {
                    this.panelChanged.Text = "Changed";
                }
                else
                {
                    this.panelChanged.Text = "";
                }
            }
        }
        /// <summary>
        /// Empty until the first successful save, and while empty Save behaves like Save As.
        /// </summary>
        string SaveFileName
        {
            get {return _saveFileName;}
            set
            {
                _saveFileName = value;
                this.panelSaveFileName.Text = value;
            }
        }

        /// <summary>
        /// Besides updating the panel, the setter sets the stream toggle's pushed state, so the
        /// button stays correct when the name is set from code or cleared after a cancelled dialog.
        /// </summary>
        string StreamFileName
        {
            get {return _streamFileName;}
            set
            {
                _streamFileName = value;
                if (_streamFileName.Length == 0)
                {
                    this.panelStreamFileName.Text = "(no streaming)";
                    this.tbtnStreamToFile.Pushed = false;
                }
                else
                {
                    this.tbtnStreamToFile.Pushed = true;
                    this.panelStreamFileName.Text = string.Format("streaming to {0}", value);
                }
            }
        }
        #endregion

        private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            if (e.Button == this.tbtnClear)
            {
                DialogResult dr = MessageBox.Show("Are you sure?","Clear log",MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Question);
                if (dr == DialogResult.Yes)
                {
                    this.rtxtLog.Clear();
                    // Clearing counts as a change, so the empty log is flagged as unsaved.
                    this.Changed = true;
                }
                return;
            }
            else if (e.Button == this.tbtnSaveAs || e.Button == this.tbtnSave)
            {
                // The dialog is shared with the stream button, which switches it to .txt, so the
                // filter and extension are restored here each time.
                this.saveFileDialog1.Filter = "Log Files(*.rtf)|*.rtf|All Files (*.*)|*.*";
                this.saveFileDialog1.DefaultExt = "rtf";
                // Save with a known file name writes directly; Save As, or Save with no name yet,
                // asks for one first.
                if (this.SaveFileName.Length > 0 && e.Button == this.tbtnSave)
                {
                    this.rtxtLog.SaveFile(this.SaveFileName, RichTextBoxStreamType.RichText);
                    this.Changed = false;
                }
                else
                {
                    DialogResult dr = this.saveFileDialog1.ShowDialog();
                    if (dr == DialogResult.OK)
                    {
                        this.rtxtLog.SaveFile(this.saveFileDialog1.FileName, RichTextBoxStreamType.RichText);
                        this.SaveFileName = this.saveFileDialog1.FileName;
                        this.Changed = false;
                    }
                }
            }
            else if (e.Button == this.tbtnXml)
            {
                // The toggle's pushed state has already flipped when the click arrives, so it
                // gives the new setting.
                this.SetLogXML(tbtnXml.Pushed);
            }
            else if (e.Button == this.tbtnValidatingFilter)
            {
                if (this.tbtnValidatingFilter.Pushed == true)
                {
                    try
                    {
                        // If the dialog is cancelled, the current filter is kept, even though the
                        // button is now pushed.
                        if (this.openFileDialog1.ShowDialog() == DialogResult.OK)
                        {
                            LogFilterSchemaValidator theValidatingFilter = 
                                new LogFilterSchemaValidator(this.rtxtLog);

                            theValidatingFilter.AddValidatingSchema("", this.openFileDialog1.FileName);
                            // The new filter takes over the current skip items before it replaces
                            // the current filter.
                            CopySkipFilters(this.theLogFilter, theValidatingFilter);
                            this.theLogFilter = theValidatingFilter;
                        }
                    }
                    catch
                    {
                        // On a failed schema load the toggle is released and the current filter is
                        // kept.
                        this.tbtnValidatingFilter.Pushed = false;
                        MessageBox.Show(string.Format("Failed to load xml schema file {0}", this.openFileDialog1.FileName));
                        return;
                    }
                }
                else
                {
                    // Releasing validation rebuilds a plain or XML-header filter according to the
                    // XML button.
                    this.SetLogXML(tbtnXml.Pushed);
                }
            }
            else if (e.Button == this.tbtnStreamToFile)
            {
                if (this.tbtnStreamToFile.Pushed == true)
                {
                    this.saveFileDialog1.Filter = "Stream Files(*.txt)|*.txt|All Files (*.*)|*.*";
                    this.saveFileDialog1.DefaultExt = "txt";

                    if (this.saveFileDialog1.ShowDialog()==DialogResult.OK)
                    {
                        this.StreamFileName = this.saveFileDialog1.FileName;
                    }
                    else
                    {
                        // A cancelled dialog clears the stream name, which also releases the
                        // toggle through the setter.
                        this.StreamFileName = "";
                    }
                }
                else
                {
                    this.StreamFileName = "";
                }
            }

        }

        /// <summary>
        /// Builds a new filter object each time. Skip items added to the previous instance are
        /// carried over.
        /// </summary>
        void SetLogXML(bool useXmlLogging)
        {
            // Kept so its skip items can be copied across; it is null on the first call from Load,
            // and CopySkipFilters then does nothing.
            LogFilter previous = this.theLogFilter;
            if (useXmlLogging == true)
            {
                this.theLogFilter = new LogFilterXmlHeader(this.rtxtLog);
            }
            else
            {
                this.theLogFilter = new LogFilter(this.rtxtLog);
            }
            CopySkipFilters(previous, this.theLogFilter);
        }

        /// <summary>
        /// The items are added to whatever skip items the target already holds.
        /// </summary>
        private void CopySkipFilters(LogFilter source, LogFilter target)
        {
            if (source == null)
            {
                return;
            }
            foreach (string s in source.GetSkipFilters())
            {
                target.AddSkipFilterItem(s);
            }
        }

        /// <summary>
        /// Adds a menu entry that starts checked when the text is already an active skip item, so
        /// the menu reflects the filter's state.
        /// </summary>
        void AddFilterItem(string filterItem)
        {
            MenuItem mi = new MenuItem(filterItem);
            string[] theSkipFilters = this.theLogFilter.GetSkipFilters();
            foreach (string s in theSkipFilters)
            {
                if (s.Equals(filterItem))
                {
                    mi.Checked = true;
                    break;
                }
            }

            mi.Click += new EventHandler(menuItem_Click);
            this.menuFilter.MenuItems.Add(mi);
        }



        /// <summary>
        /// Defaults become active skip items before the menu is built, so any default also listed
        /// under EXCLUDE_FILTERS shows as checked. Example: defaults "A;B" and excludes "A;C" give
        /// a checked A, an unchecked C, and B active but absent from the menu.
        /// </summary>
        void UpdateFilters()
        {
            // Removes the designer's item too, so the menu holds only configured entries.
            this.menuFilter.MenuItems.Clear();
            string s = System.Configuration.ConfigurationManager.AppSettings[DEFAULT_EXCLUDE_FILTERS];
            // Split keeps empty pieces, so a trailing ';' adds an empty item; both settings must
            // exist, or Split is called on null.
            string[] tokens = s.Split(new char[]{';'});
            foreach (string t in tokens)
            {
                this.theLogFilter.AddSkipFilterItem(t);
            }
            s = System.Configuration.ConfigurationManager.AppSettings[EXCLUDE_FILTERS];
            tokens = s.Split(new char[]{';'});
            foreach (string t in tokens)
            {
                AddFilterItem(t);
            }
        }
        public void SetupStreaming()
        {
            string targetDirectory = System.Configuration.ConfigurationManager.AppSettings[AUTOMATIC_STREAMING_DIRECTORY];
            // A missing setting or a missing directory turns streaming off instead of failing.
            if (System.IO.Directory.Exists(targetDirectory))
            {
                string file = string.Format("{0} {1} {2}.txt",
                    this.theAddress.ToString(), 
                    this.thePort.ToString(),
                    System.DateTime.Now.ToString("yyyy-MM-dd hh_mm_ss"));

                // make sure the colons are replaced with underscores
                file = file.Replace(":", "_");

                this.StreamFileName = Path.Combine(targetDirectory, file);
            }
            else
            {
                this.StreamFileName = "";
            }
        }
        private void frmLog_Load(object sender, System.EventArgs e)
        {
            // The filter must exist before UpdateFilters adds skip items to it.
            this.SetLogXML(this.tbtnXml.Pushed);
            this.UpdateFilters();
        }

        /// <summary>
        /// Serves both the designer's item and the entries built by AddFilterItem: it flips the
        /// check mark and adds or removes the item's text as a skip item to match.
        /// </summary>
        private void menuItem_Click(object sender, System.EventArgs e)
        {
            if (sender is MenuItem)
            {
                (sender as MenuItem).Checked = !(sender as MenuItem).Checked;
                if ((sender as MenuItem).Checked)
                {
                    this.theLogFilter.AddSkipFilterItem((sender as MenuItem).Text);
                }
                else
                {
                    this.theLogFilter.RemoveSkipFilterItem((sender as MenuItem).Text);
                }
            }
        }

	}
}
