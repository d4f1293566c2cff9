namespace ViewLogFiles
{
    partial class ViewLogFiles
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series2 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series3 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series4 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Title title1 = new System.Windows.Forms.DataVisualization.Charting.Title();
            this.btnClose = new System.Windows.Forms.Button();
            this.tbLogfile = new System.Windows.Forms.TextBox();
            this.lblLogfile = new System.Windows.Forms.Label();
            this.rbTemperatureLog = new System.Windows.Forms.RadioButton();
            this.rbCellTemperatureLog = new System.Windows.Forms.RadioButton();
            this.btnClearLog = new System.Windows.Forms.Button();
            this.pnlSource = new System.Windows.Forms.Panel();
            this.rbNetwork = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.rbNANDStore = new System.Windows.Forms.RadioButton();
            this.rbSDCard = new System.Windows.Forms.RadioButton();
            this.rbUSB = new System.Windows.Forms.RadioButton();
            this.pnlCopy = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.rbToNetwork = new System.Windows.Forms.RadioButton();
            this.rbToUSB = new System.Windows.Forms.RadioButton();
            this.cbSerialNo = new System.Windows.Forms.CheckBox();
            this.cbTimeStamp = new System.Windows.Forms.CheckBox();
            this.btnCopyLogs = new System.Windows.Forms.Button();
            this.rbTestReport = new System.Windows.Forms.RadioButton();
            this.rbTestReportAll = new System.Windows.Forms.RadioButton();
            this.cboxSelectLogfile = new System.Windows.Forms.ComboBox();
            this.rbActivityLog = new System.Windows.Forms.RadioButton();
            this.rbAirGapLog = new System.Windows.Forms.RadioButton();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.btnPrint = new System.Windows.Forms.Button();
            this.chartAirGapStatus = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.lblMouseValue = new System.Windows.Forms.Label();
            this.cboxCycleNr = new System.Windows.Forms.CheckBox();
            this.pnlSource.SuspendLayout();
            this.pnlCopy.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chartAirGapStatus)).BeginInit();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(703, 476);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(90, 46);
            this.btnClose.TabIndex = 0;
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // tbLogfile
            // 
            this.tbLogfile.Location = new System.Drawing.Point(3, 29);
            this.tbLogfile.Multiline = true;
            this.tbLogfile.Name = "tbLogfile";
            this.tbLogfile.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.tbLogfile.Size = new System.Drawing.Size(692, 494);
            this.tbLogfile.TabIndex = 1;
            // 
            // lblLogfile
            // 
            this.lblLogfile.Font = new System.Drawing.Font("Tahoma", 12F);
            this.lblLogfile.Location = new System.Drawing.Point(3, 6);
            this.lblLogfile.Name = "lblLogfile";
            this.lblLogfile.Size = new System.Drawing.Size(692, 20);
            this.lblLogfile.TabIndex = 18;
            this.lblLogfile.Text = "Log File";
            // 
            // rbTemperatureLog
            // 
            this.rbTemperatureLog.Location = new System.Drawing.Point(83, 568);
            this.rbTemperatureLog.Name = "rbTemperatureLog";
            this.rbTemperatureLog.Size = new System.Drawing.Size(128, 20);
            this.rbTemperatureLog.TabIndex = 5;
            this.rbTemperatureLog.Text = "Temperature Log";
            this.rbTemperatureLog.Visible = false;
            this.rbTemperatureLog.CheckedChanged += new System.EventHandler(this.rbTemperatureLog_CheckedChanged);
            // 
            // rbCellTemperatureLog
            // 
            this.rbCellTemperatureLog.Location = new System.Drawing.Point(195, 568);
            this.rbCellTemperatureLog.Name = "rbCellTemperatureLog";
            this.rbCellTemperatureLog.Size = new System.Drawing.Size(154, 20);
            this.rbCellTemperatureLog.TabIndex = 6;
            this.rbCellTemperatureLog.Text = "Cell Temperature Log";
            this.rbCellTemperatureLog.Visible = false;
            this.rbCellTemperatureLog.CheckedChanged += new System.EventHandler(this.rbCellTemperatureLog_CheckedChanged);
            // 
            // btnClearLog
            // 
            this.btnClearLog.Enabled = false;
            this.btnClearLog.Location = new System.Drawing.Point(703, 424);
            this.btnClearLog.Name = "btnClearLog";
            this.btnClearLog.Size = new System.Drawing.Size(90, 46);
            this.btnClearLog.TabIndex = 8;
            this.btnClearLog.Text = "Clear Log";
            this.btnClearLog.Click += new System.EventHandler(this.btnClearLog_Click);
            // 
            // pnlSource
            // 
            this.pnlSource.BackColor = System.Drawing.Color.LightGreen;
            this.pnlSource.Controls.Add(this.rbNetwork);
            this.pnlSource.Controls.Add(this.label1);
            this.pnlSource.Controls.Add(this.rbNANDStore);
            this.pnlSource.Controls.Add(this.rbSDCard);
            this.pnlSource.Controls.Add(this.rbUSB);
            this.pnlSource.Location = new System.Drawing.Point(696, 30);
            this.pnlSource.Name = "pnlSource";
            this.pnlSource.Size = new System.Drawing.Size(102, 166);
            this.pnlSource.TabIndex = 17;
            // 
            // rbNetwork
            // 
            this.rbNetwork.Location = new System.Drawing.Point(4, 140);
            this.rbNetwork.Name = "rbNetwork";
            this.rbNetwork.Size = new System.Drawing.Size(89, 20);
            this.rbNetwork.TabIndex = 3;
            this.rbNetwork.Text = "Network";
            this.rbNetwork.CheckedChanged += new System.EventHandler(this.rbNetwork_CheckedChanged);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 12F);
            this.label1.Location = new System.Drawing.Point(1, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(93, 20);
            this.label1.TabIndex = 4;
            this.label1.Text = "Source";
            // 
            // rbNANDStore
            // 
            this.rbNANDStore.Checked = true;
            this.rbNANDStore.Location = new System.Drawing.Point(4, 36);
            this.rbNANDStore.Name = "rbNANDStore";
            this.rbNANDStore.Size = new System.Drawing.Size(89, 20);
            this.rbNANDStore.TabIndex = 2;
            this.rbNANDStore.TabStop = true;
            this.rbNANDStore.Text = "Internal";
            this.rbNANDStore.CheckedChanged += new System.EventHandler(this.rbNANDStore_CheckedChanged);
            // 
            // rbSDCard
            // 
            this.rbSDCard.Location = new System.Drawing.Point(4, 70);
            this.rbSDCard.Name = "rbSDCard";
            this.rbSDCard.Size = new System.Drawing.Size(89, 20);
            this.rbSDCard.TabIndex = 1;
            this.rbSDCard.Text = "SD card";
            this.rbSDCard.CheckedChanged += new System.EventHandler(this.rbSDCard_CheckedChanged);
            // 
            // rbUSB
            // 
            this.rbUSB.Location = new System.Drawing.Point(4, 104);
            this.rbUSB.Name = "rbUSB";
            this.rbUSB.Size = new System.Drawing.Size(89, 20);
            this.rbUSB.TabIndex = 0;
            this.rbUSB.Text = "USB";
            this.rbUSB.CheckedChanged += new System.EventHandler(this.rbUSB_CheckedChanged);
            // 
            // pnlCopy
            // 
            this.pnlCopy.BackColor = System.Drawing.Color.MistyRose;
            this.pnlCopy.Controls.Add(this.label2);
            this.pnlCopy.Controls.Add(this.rbToNetwork);
            this.pnlCopy.Controls.Add(this.rbToUSB);
            this.pnlCopy.Controls.Add(this.cbSerialNo);
            this.pnlCopy.Controls.Add(this.cbTimeStamp);
            this.pnlCopy.Controls.Add(this.btnCopyLogs);
            this.pnlCopy.Location = new System.Drawing.Point(696, 204);
            this.pnlCopy.Name = "pnlCopy";
            this.pnlCopy.Size = new System.Drawing.Size(102, 214);
            this.pnlCopy.TabIndex = 16;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.MistyRose;
            this.label2.Font = new System.Drawing.Font("Tahoma", 12F);
            this.label2.Location = new System.Drawing.Point(4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(93, 20);
            this.label2.TabIndex = 0;
            this.label2.Text = "Copy";
            // 
            // rbToNetwork
            // 
            this.rbToNetwork.Location = new System.Drawing.Point(4, 133);
            this.rbToNetwork.Name = "rbToNetwork";
            this.rbToNetwork.Size = new System.Drawing.Size(94, 20);
            this.rbToNetwork.TabIndex = 13;
            this.rbToNetwork.Text = "To Network";
            // 
            // rbToUSB
            // 
            this.rbToUSB.Checked = true;
            this.rbToUSB.Location = new System.Drawing.Point(4, 103);
            this.rbToUSB.Name = "rbToUSB";
            this.rbToUSB.Size = new System.Drawing.Size(95, 20);
            this.rbToUSB.TabIndex = 12;
            this.rbToUSB.TabStop = true;
            this.rbToUSB.Text = "To USB";
            // 
            // cbSerialNo
            // 
            this.cbSerialNo.Checked = true;
            this.cbSerialNo.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbSerialNo.Location = new System.Drawing.Point(1, 65);
            this.cbSerialNo.Name = "cbSerialNo";
            this.cbSerialNo.Size = new System.Drawing.Size(100, 20);
            this.cbSerialNo.TabIndex = 11;
            this.cbSerialNo.Text = "Serial No";
            // 
            // cbTimeStamp
            // 
            this.cbTimeStamp.Checked = true;
            this.cbTimeStamp.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbTimeStamp.Location = new System.Drawing.Point(1, 33);
            this.cbTimeStamp.Name = "cbTimeStamp";
            this.cbTimeStamp.Size = new System.Drawing.Size(100, 20);
            this.cbTimeStamp.TabIndex = 10;
            this.cbTimeStamp.Text = "Time stamp";
            // 
            // btnCopyLogs
            // 
            this.btnCopyLogs.Location = new System.Drawing.Point(6, 163);
            this.btnCopyLogs.Name = "btnCopyLogs";
            this.btnCopyLogs.Size = new System.Drawing.Size(90, 46);
            this.btnCopyLogs.TabIndex = 9;
            this.btnCopyLogs.Text = "Copy Logs";
            this.btnCopyLogs.Click += new System.EventHandler(this.btnCopyLogs_Click);
            // 
            // rbTestReport
            // 
            this.rbTestReport.Location = new System.Drawing.Point(334, 568);
            this.rbTestReport.Name = "rbTestReport";
            this.rbTestReport.Size = new System.Drawing.Size(97, 20);
            this.rbTestReport.TabIndex = 10;
            this.rbTestReport.Text = "Test Report";
            this.rbTestReport.Visible = false;
            this.rbTestReport.CheckedChanged += new System.EventHandler(this.rbTestReport_CheckedChanged);
            // 
            // rbTestReportAll
            // 
            this.rbTestReportAll.Location = new System.Drawing.Point(394, 568);
            this.rbTestReportAll.Name = "rbTestReportAll";
            this.rbTestReportAll.Size = new System.Drawing.Size(132, 20);
            this.rbTestReportAll.TabIndex = 11;
            this.rbTestReportAll.Text = "Test Report (All)";
            this.rbTestReportAll.Visible = false;
            this.rbTestReportAll.CheckedChanged += new System.EventHandler(this.rbTestReportAll_CheckedChanged);
            // 
            // cboxSelectLogfile
            // 
            this.cboxSelectLogfile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboxSelectLogfile.Font = new System.Drawing.Font("Tahoma", 14F);
            this.cboxSelectLogfile.Items.AddRange(new object[] {
            "Airgap Log",
            "Activity Log",
            "Temperature Log",
            "Cell Temperature Log",
            "Test Report",
            "Test Report (All)",
            "QCData",
            "Calibrations"});
            this.cboxSelectLogfile.Location = new System.Drawing.Point(3, 541);
            this.cboxSelectLogfile.Name = "cboxSelectLogfile";
            this.cboxSelectLogfile.Size = new System.Drawing.Size(219, 31);
            this.cboxSelectLogfile.TabIndex = 15;
            this.cboxSelectLogfile.SelectedIndexChanged += new System.EventHandler(this.cboxSelectLogfile_SelectedIndexChanged);
            // 
            // rbActivityLog
            // 
            this.rbActivityLog.Location = new System.Drawing.Point(30, 568);
            this.rbActivityLog.Name = "rbActivityLog";
            this.rbActivityLog.Size = new System.Drawing.Size(96, 20);
            this.rbActivityLog.TabIndex = 4;
            this.rbActivityLog.Text = "Activity Log";
            this.rbActivityLog.Visible = false;
            this.rbActivityLog.CheckedChanged += new System.EventHandler(this.rbActivityLog_CheckedChanged);
            // 
            // rbAirGapLog
            // 
            this.rbAirGapLog.Location = new System.Drawing.Point(-1, 568);
            this.rbAirGapLog.Name = "rbAirGapLog";
            this.rbAirGapLog.Size = new System.Drawing.Size(91, 20);
            this.rbAirGapLog.TabIndex = 3;
            this.rbAirGapLog.Text = "Airgap Log";
            this.rbAirGapLog.Visible = false;
            this.rbAirGapLog.CheckedChanged += new System.EventHandler(this.rbAirGapLog_CheckedChanged);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // btnPrint
            // 
            this.btnPrint.Location = new System.Drawing.Point(704, 526);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(90, 46);
            this.btnPrint.TabIndex = 19;
            this.btnPrint.Text = "Print";
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // chartAirGapStatus
            // 
            this.chartAirGapStatus.BorderlineColor = System.Drawing.Color.Black;
            this.chartAirGapStatus.BorderlineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Solid;
            chartArea1.AxisY.Maximum = 1D;
            chartArea1.AxisY.Minimum = 0D;
            chartArea1.Name = "ChartArea1";
            this.chartAirGapStatus.ChartAreas.Add(chartArea1);
            legend1.Name = "Legend1";
            this.chartAirGapStatus.Legends.Add(legend1);
            this.chartAirGapStatus.Location = new System.Drawing.Point(228, 509);
            this.chartAirGapStatus.Name = "chartAirGapStatus";
            series1.ChartArea = "ChartArea1";
            series1.Color = System.Drawing.Color.Red;
            series1.Legend = "Legend1";
            series1.Name = "DoubleAirgap";
            series1.XValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.DateTime;
            series2.ChartArea = "ChartArea1";
            series2.Color = System.Drawing.Color.Yellow;
            series2.Legend = "Legend1";
            series2.Name = "NoAirgap";
            series2.XValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.DateTime;
            series3.ChartArea = "ChartArea1";
            series3.Color = System.Drawing.Color.Lime;
            series3.LabelToolTip = "Airgap OK";
            series3.Legend = "Legend1";
            series3.Name = "AirgapOK";
            series3.XValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.DateTime;
            series4.ChartArea = "ChartArea1";
            series4.LabelToolTip = "Cannula replaced";
            series4.Legend = "Legend1";
            series4.Name = "CannulaReplaced";
            series4.XValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.DateTime;
            this.chartAirGapStatus.Series.Add(series1);
            this.chartAirGapStatus.Series.Add(series2);
            this.chartAirGapStatus.Series.Add(series3);
            this.chartAirGapStatus.Series.Add(series4);
            this.chartAirGapStatus.Size = new System.Drawing.Size(466, 89);
            this.chartAirGapStatus.TabIndex = 20;
            this.chartAirGapStatus.Text = "chart1";
            title1.Name = "Airgap Status";
            title1.Text = "Airgap Status";
            this.chartAirGapStatus.Titles.Add(title1);
            this.chartAirGapStatus.Click += new System.EventHandler(this.chartAirGapStatus_Click);
            this.chartAirGapStatus.MouseMove += new System.Windows.Forms.MouseEventHandler(this.chartAirGapStatus_MouseMove);
            // 
            // lblMouseValue
            // 
            this.lblMouseValue.AutoSize = true;
            this.lblMouseValue.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.lblMouseValue.Location = new System.Drawing.Point(588, 493);
            this.lblMouseValue.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblMouseValue.Name = "lblMouseValue";
            this.lblMouseValue.Size = new System.Drawing.Size(72, 13);
            this.lblMouseValue.TabIndex = 21;
            this.lblMouseValue.Text = "MouseMove: ";
            // 
            // cboxCycleNr
            // 
            this.cboxCycleNr.AutoSize = true;
            this.cboxCycleNr.Location = new System.Drawing.Point(708, 578);
            this.cboxCycleNr.Name = "cboxCycleNr";
            this.cboxCycleNr.Size = new System.Drawing.Size(63, 17);
            this.cboxCycleNr.TabIndex = 22;
            this.cboxCycleNr.Text = "CycleNr";
            this.cboxCycleNr.UseVisualStyleBackColor = true;
            this.cboxCycleNr.CheckedChanged += new System.EventHandler(this.cboxCycleNr_CheckedChanged);
            // 
            // ViewLogFiles
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Controls.Add(this.cboxCycleNr);
            this.Controls.Add(this.lblMouseValue);
            this.Controls.Add(this.chartAirGapStatus);
            this.Controls.Add(this.btnPrint);
            this.Controls.Add(this.cboxSelectLogfile);
            this.Controls.Add(this.rbTestReportAll);
            this.Controls.Add(this.rbTestReport);
            this.Controls.Add(this.pnlCopy);
            this.Controls.Add(this.pnlSource);
            this.Controls.Add(this.btnClearLog);
            this.Controls.Add(this.rbCellTemperatureLog);
            this.Controls.Add(this.rbTemperatureLog);
            this.Controls.Add(this.rbActivityLog);
            this.Controls.Add(this.rbAirGapLog);
            this.Controls.Add(this.lblLogfile);
            this.Controls.Add(this.tbLogfile);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ViewLogFiles";
            this.Text = "View Log Files";
            this.Activated += new System.EventHandler(this.ViewLogFiles_Activated);
            this.pnlSource.ResumeLayout(false);
            this.pnlCopy.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chartAirGapStatus)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.TextBox tbLogfile;
        private System.Windows.Forms.Label lblLogfile;
        private System.Windows.Forms.RadioButton rbTemperatureLog;
        private System.Windows.Forms.RadioButton rbCellTemperatureLog;
        private System.Windows.Forms.Button btnClearLog;
        private System.Windows.Forms.Panel pnlSource;
        private System.Windows.Forms.RadioButton rbNANDStore;
        private System.Windows.Forms.RadioButton rbSDCard;
        private System.Windows.Forms.RadioButton rbUSB;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton rbNetwork;
        private System.Windows.Forms.Panel pnlCopy;
        private System.Windows.Forms.CheckBox cbTimeStamp;
        private System.Windows.Forms.Button btnCopyLogs;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton rbToNetwork;
        private System.Windows.Forms.RadioButton rbToUSB;
        private System.Windows.Forms.CheckBox cbSerialNo;
        private System.Windows.Forms.RadioButton rbTestReport;
        private System.Windows.Forms.RadioButton rbTestReportAll;
        private System.Windows.Forms.ComboBox cboxSelectLogfile;
        private System.Windows.Forms.RadioButton rbActivityLog;
        private System.Windows.Forms.RadioButton rbAirGapLog;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
    }
}
