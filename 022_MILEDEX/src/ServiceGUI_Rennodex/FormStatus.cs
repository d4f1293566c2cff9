/*
 * A status window shows a progress bar, a message line and a list of error messages, and other
 * threads can update it. UpdateProgress and UpdateInformation each add a holder to a locked queue,
 * then a thread-pool work item calls BeginInvoke so the UI thread takes one holder off that queue
 * and applies it. A static flag is set on Load and cleared on Closing, and while it is false
 * updates are dropped and the error check returns false.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

namespace MILEDEX.ServiceGUI_Rennodex
{
	public class FormStatus : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ProgressBar progressMain;
		private System.Windows.Forms.Label lblInfo;
		private System.Windows.Forms.ListBox lboxErrors;
		private System.Windows.Forms.Label label1;
		private System.EventHandler _cancelHandler;

		/// <summary>
		/// Static, so every instance shares it; a second open form is affected by another one
		/// closing.
		/// </summary>
		private static bool formExists = false;

		private Queue theProgressHolderQueue = new Queue();

		private Queue theInfoHolderQueue = new Queue();

		public FormStatus(uint initialProgress, System.EventHandler cancelHandler)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			_cancelHandler = cancelHandler;

			// The int cast comes first, and the modulo then keeps the bar within 0 to 100, so 150
			// becomes 49.
			progressMain.Value = (int)initialProgress % 101;
			// The button is shown only when a handler exists, so btnCancel_Click has a delegate to
			// call.
			btnCancel.Visible = (cancelHandler != null);
		}

		public FormStatus()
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
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.progressMain = new System.Windows.Forms.ProgressBar();
			this.lblInfo = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.lboxErrors = new System.Windows.Forms.ListBox();
            this.label1 = new System.Windows.Forms.Label();
            // 
            // progressMain
            // 
            this.progressMain.Location = new System.Drawing.Point(8, 56);
            this.progressMain.Size = new System.Drawing.Size(288, 20);
            // 
            // lblInfo
            // 
            this.lblInfo.Size = new System.Drawing.Size(304, 48);
            this.lblInfo.Text = "Please wait";
            this.lblInfo.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(120, 88);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Visible = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lboxErrors
            // 
            this.lboxErrors.Location = new System.Drawing.Point(8, 136);
            this.lboxErrors.Size = new System.Drawing.Size(288, 171);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 112);
            this.label1.Text = "Errors:";
			// 
			// FormStatus
			// 
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.BackColor = System.Drawing.Color.Khaki;
            this.ClientSize = new System.Drawing.Size(306, 320);
            this.ControlBox = false;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lboxErrors);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.progressMain);
            this.Location = new System.Drawing.Point(200, 100);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Text = "Status";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FormStatus_Closing);
            this.Load += new System.EventHandler(this.FormStatus_Load);

		}

		private class ProgressHolder
		{
			public uint Percent;

			public ProgressHolder(uint aPercent)
			{
				Percent = aPercent;
			}
		}

		private class InfoHolder
		{
			public string Info;
			public bool IsError;

			public InfoHolder(string anInfo, bool isError)
			{
				Info = anInfo;
				IsError = isError;
			}
		}

		private void InvokedUpdateProgress(object o, EventArgs e)
		{
			ProgressHolder tempHolder;
			lock (theProgressHolderQueue)
			{
				// Each invoked callback removes just the front holder, so updates show in the
				// order they were queued, whatever order the pool threads run in.
				tempHolder = theProgressHolderQueue.Dequeue() as ProgressHolder;
				if (tempHolder == null) return;
			}

			progressMain.Value = (int)tempHolder.Percent;
			this.Update();
			this.BringToFront();
		}

		private void CallInvoke_UpdateProgress(object state)
		{
			if (formExists)
			{
				lock (this)
				{
					// BeginInvoke queues the update on the UI thread without waiting under the lock,
					// which the UI thread takes when it disposes the form.
					this.BeginInvoke(new EventHandler(InvokedUpdateProgress));
				}
			}
		}

		public void UpdateProgress(uint percent)
		{
			if (!formExists)
				return;

			// Same range rule as the constructor: 101 becomes 0.
			percent %= 101;

			lock (theProgressHolderQueue)
			{
				theProgressHolderQueue.Enqueue(new ProgressHolder(percent));
			}
			// The thread pool takes the lock and BeginInvoke off the caller's thread.
			System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(CallInvoke_UpdateProgress));
		}

		private void InvokedUpdateInformation(object o, EventArgs e)
		{
			InfoHolder tempHolder;

			lock (theInfoHolderQueue)
			{
				tempHolder = theInfoHolderQueue.Dequeue() as InfoHolder;
				if (tempHolder == null) return;
			}

			lblInfo.Text = tempHolder.Info;
			if (tempHolder.IsError)
			{
				// Only error messages reach the list, which ThereWereUploadErrors counts; the
				// label shows every message.
				lboxErrors.Items.Add(tempHolder.Info);
			}
			this.Update();
			this.BringToFront();
		}
		
		private void CallInvoke_UpdateInfo(object state)
		{
			lock (this)
			{
				this.BeginInvoke(new EventHandler(InvokedUpdateInformation));
			}
		}

		public void UpdateInformation(string info, bool isError)
		{
			if (!formExists)
				return;

			lock (theInfoHolderQueue)
			{
				theInfoHolderQueue.Enqueue(new InfoHolder(info, isError));
			}
			System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(CallInvoke_UpdateInfo));
		}

		public bool ThereWereUploadErrors()
		{
			if (!formExists)
				return false;

			return (lboxErrors.Items.Count > 0);
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			_cancelHandler(sender, e);
		}

		private void FormStatus_Load(object sender, System.EventArgs e)
		{
			// Errors from an earlier showing are cleared, so the count covers only this one.
			lboxErrors.Items.Clear();
			formExists = true;
		}

		private void FormStatus_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			formExists = false;
		}
	}
}
