/*
 * Wraps printer output and turns printer status events into an on-screen message form. Every
 * static output call goes through CheckPrinter. When a reset is pending or a message is
 * outstanding, CheckPrinter drops the call and resets the printer line with ResetDTR.
 * Printer_StatusEvent maps each event to localized text and appends it to the static
 * printerMessage or clears it; it also flags faults that need a reset. SetLabel, marshalled onto
 * the UI thread, shows the last lines of that message, or hides the form once the message is
 * empty. The form hides after a timeout, on mouse up, or on focus loss, leaving the status-form
 * error indicator on so PrinterNotReady can bring it back.
 */
namespace MILEDEX.UserGUI
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	using MILEDEX.WinCEControls;
	using MILEDEX.Printer.XE_50;

	/// <summary>
	/// Summary description for FormPrinterMessages.
	/// </summary>
	public class FormPrinterMessages : System.Windows.Forms.Form
	{
		/// <summary>
		/// Set for communication errors, printer faults, and the Exception and Sleep states; only
		/// ResetPrinter clears it.
		/// </summary>
		private static bool resetBeforePrintout = false; 
		/// <summary>
		/// Accumulated message lines joined by "\n"; an empty string means no condition is pending.
		/// Static, so every instance shares it.
		/// </summary>
		private static string printerMessage="";
		private System.Windows.Forms.Label labelMessage;
		private FormInitial formInitial;
		/// <summary>
		/// Number of blank lines FeedPrintOut sends.
		/// </summary>
		private const int NR_FEEDPRINTOUT_LINES = 8;
		private System.Windows.Forms.Timer timer1;
		
		/// <summary>
		/// Milliseconds, so the form hides after 60 s.
		/// </summary>
		private const int TIMEOUT_HIDE_FORM=60000;
		/// <summary>
		/// Sentinel label text for periodic status; it refreshes the display but is never appended
		/// to printerMessage.
		/// </summary>
		private const string PERIODIC_MESSAGE="Periodic Message";

		static public void Query(bool exceptionQuery)
		{
			if(CheckPrinter())
				FormInitial.Printer.Query(exceptionQuery);		
		}


		static public void SelectFont(MILEDEX.Printer.XE_50.PrintCommands.FontSize fontSize)
		{
			if(CheckPrinter())
				FormInitial.Printer.SelectFont(fontSize);		

		}

		static public void PrintLine(string s)
		{
			if(CheckPrinter())
				FormInitial.Printer.PrintLine(s);		
		}

		static public void PrintLine(string s, bool WordWrap)
		{
			if(CheckPrinter())
				FormInitial.Printer.PrintLine(s, WordWrap);		
		}

		/// <summary>
		/// The printer is checked once, then NrOfLines empty lines are sent; zero or a negative
		/// count sends none.
		/// </summary>
		static public void FeedLines(int NrOfLines)
		{
			if(CheckPrinter())
				for(int i=0; i < NrOfLines; i++)
					FormInitial.Printer.SendLine("");
		}

		static public void FeedPrintOut()
		{
			FeedLines(NR_FEEDPRINTOUT_LINES);
		}

		static public void Print32Dashes()
		{
			PrintDashes(32);
		}

		static public void Print24Dashes()
		{
			PrintDashes(24);
		}

		static public void PrintDashes(int noOfDashes)
		{
			PrintChars('-', noOfDashes);			
		}

		static public void Print24Underlines()
		{
			PrintUnderlines(24);			
		}

		static public void Print32Underlines()
		{
			PrintUnderlines(32);			
		}

		static public void PrintUnderlines(int noOfUnderlines)
		{
			PrintChars('_', noOfUnderlines);			
		}

		/// <summary>
		/// Builds noOfChars copies of c and sends them in one call; Print24Dashes sends "-" 24
		/// times. The string is built even when printing is then refused.
		/// </summary>
		static public void PrintChars(char c, int noOfChars)
		{
				string s="";
				for(int i=0; i < noOfChars; i++)
					s+=c;

				if(CheckPrinter())
					FormInitial.Printer.SendString(s);
		}

		static public void SendLine(string s)
		{
			if(CheckPrinter())
				FormInitial.Printer.SendLine(s);
		}
		
		/// <summary>
		/// This wrapper maps to Printer.Print, not Printer.SendString.
		/// </summary>
		static public void SendString(string s)
		{
			if(CheckPrinter())
				FormInitial.Printer.Print(s);
		}

		/// <summary>
		/// A pending reset is handled first. Example after a Sleep event: the first print call
		/// resets and returns false, the second finds the message, resets, clears it and returns
		/// false, and only the third prints.
		/// </summary>
		static private bool CheckPrinter()
		{
			if(resetBeforePrintout)
			{
				ResetPrinter();
				return false;
			}

			if(printerMessage!="")		
			{
				ResetPrinter();
				printerMessage="";
				return false;
			}

			// Else ok to print
			return true;
		}

		/// <summary>
		/// Clears only the reset flag; the caller decides whether printerMessage is cleared.
		/// </summary>
		static private void ResetPrinter()
		{
			FormInitial.Printer.ResetDTR();	
			resetBeforePrintout = false;
		}

		/// <summary>
		/// Has the EventHandler shape so Invoke can marshal it onto the UI thread. With no message,
		/// the form is hidden only if it or the error indicator was showing.
		/// </summary>
		private void SetLabel(object sender, EventArgs e)
		{
			labelMessage.Text="";
			if(printerMessage == "")
			{
				if(this.Visible || formInitial.formStatus.PrinterErrorIndicatorIsVisible()) // ==? A message has been seen
				{
					Sound.PlayClick();
					formInitial.formStatus.ShowPrinterErrorIndicator(false);
					timer1.Enabled = false;
					this.Hide();
				}
				return;
			}

			string[] strings;
			lock (printerMessage)
			{
				strings = printerMessage.Split("\n".ToCharArray());
			}

			// Shows at most ten lines. With 14 split parts, the loop starts at 4; the empty part
			// after a trailing "\n" counts toward the ten.
			int i = 0;
			// Only show last 10 lines
			if (strings.GetLength(0) > 10)
				i = strings.GetLength(0) -10;

			for(; i < strings.GetLength(0); i++)
				labelMessage.Text += strings[i] + "\n";

			Sound.PlayClick();
			formInitial.formStatus.ShowPrinterErrorIndicator(false);
			// Each new message restarts the hide timeout.
			timer1.Interval = TIMEOUT_HIDE_FORM;
			timer1.Enabled = true;
			Show();
		}

		/// <summary>
		/// Re-shows the form if the indicator says a message was hidden, and returns Visible, so it
		/// reports true whenever the form is up.
		/// </summary>
		public bool PrinterNotReady()
		{
			if(formInitial.formStatus.PrinterErrorIndicatorIsVisible())
			{
				ShowCentered();
				formInitial.formStatus.ShowPrinterErrorIndicator(false);
			}
			return Visible;
		}

		public FormPrinterMessages(FormInitial f)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			formInitial = f;
			labelMessage.Text = "";
			// Status events from the shared printer feed Printer_StatusEvent for the whole life of
			// the form.
			FormInitial.Printer.StatusEvent +=new PrintCommands.StatusEventHandler(Printer_StatusEvent);
			LostFocus += new EventHandler(FormPrinterMessages_LostFocus);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormPrinterMessages));
            this.labelMessage = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer();
            this.SuspendLayout();
            // 
            // labelMessage
            // 
            resources.ApplyResources(this.labelMessage, "labelMessage");
            this.labelMessage.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(57)))), ((int)(((byte)(57)))), ((int)(((byte)(57)))));
            this.labelMessage.Name = "labelMessage";
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // FormPrinterMessages
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(221)))), ((int)(((byte)(221)))));
            this.ControlBox = false;
            this.Controls.Add(this.labelMessage);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormPrinterMessages";
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.FormPrinterMessages_MouseUp);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Shows the complete form in the center of the window
		/// </summary>
		public void ShowCentered()
		{
			
			// Centers the form on an 800 x 600 area; a form 400 wide gets Left 200.
			Left = 400-Width/2;
			Top = 300 - Height/2;

			
			timer1.Interval = TIMEOUT_HIDE_FORM;
			timer1.Enabled = true;
			Show();
		}

		/// <summary>
		/// Rebuilds printerMessage from the text currently shown, which holds at most ten lines,
		/// plus the new line.
		/// </summary>
		public void ShowMessage(string s)
		{
			lock (labelMessage.Text)
			{
				printerMessage = labelMessage.Text;
				printerMessage += s + "\n";
			}
			Invoke(new EventHandler(SetLabel));
				
		}
		
		private void Printer_StatusEvent(object sender, CommEventArgs e)
		{
			string strMessage = e.Message + " " + e.Condition + ": " + e.ConditionValue;
			// "Not Set" marks a message type or condition with no case; it becomes "" below, which
			// clears the whole message.
			string labelText="Not Set";
			switch (e.Message)
			{
				case MessageType.Info:
				case MessageType.Error:
					switch (e.Condition)
					{
						case ConditionType.CommandError:
							labelText = formInitial.LocRM.GetString("stringPrinterCommandError")+ e.ConditionValue;
							break;
						case ConditionType.DoorState:
							// Door and paper states are recognized only by these exact value
							// strings; any other value shows the prompt.
							if(e.ConditionValue == "Door closed")
								labelText = "";
							else
								labelText = formInitial.LocRM.GetString("stringPrinterCloseDoor");
							break;
						case ConditionType.HeadState:
							if(e.ConditionValue == "Paper OK")
								labelText = "";
							else
								labelText = formInitial.LocRM.GetString("stringPrinterLoadPaper");
							break;
						case ConditionType.CommunicationError:
							labelText =formInitial.LocRM.GetString("stringPrinterCommunicationError");
							resetBeforePrintout=true;
							break;
						case ConditionType.OffLineTest:
							labelText = "";
							break;
						case ConditionType.PrinterFault:
							switch (e.ConditionValue)
							{
								case "Printhead fault":
									labelText =formInitial.LocRM.GetString("stringPrinterFaultDetected0");
									break;
								case "Logic board fault":
									labelText =formInitial.LocRM.GetString("stringPrinterFaultDetected1");
									break;
								case "Paper source fault":
									labelText =formInitial.LocRM.GetString("stringPrinterFaultDetected2");
									break;
							}
							// A fault value with no case leaves the text "Not Set", so the message
							// is cleared, yet the reset is still flagged.
							resetBeforePrintout = true;
							break;
						case ConditionType.Timeout:
							labelText = "";
							break;
						case ConditionType.StatusMessage:
							switch (e.ConditionValue)
							{
								case "On-line":
									labelText = ""; // On-line does no longer print. Printer will switch to printing automatically
									break;
								case "Off-line":
									labelText =formInitial.LocRM.GetString("stringPrinterOffline");
									break;
								case "Exception":
									labelText = formInitial.LocRM.GetString("stringPrinterException");
									resetBeforePrintout=true;
									break;
								case "Sleep":
									labelText =formInitial.LocRM.GetString("stringPrinterSleep");
									resetBeforePrintout=true;
									break;
							}
							break;
						case ConditionType.PeriodicStatus:
							labelText = PERIODIC_MESSAGE;
							break;
					}
					break;
			}
			if(labelText == "Not Set")
				labelText = "";

			// An empty result clears everything accumulated; periodic status keeps the message but
			// still refreshes the display.
			if(labelText == "")
				printerMessage = "";
			else
				if(labelText != PERIODIC_MESSAGE)
				printerMessage += labelText + "\n";

			Invoke(new EventHandler(SetLabel));
		}

		/// <summary>
		/// Hides only while a message remains, and turns on the indicator so PrinterNotReady can
		/// bring the form back.
		/// </summary>
		private void FormPrinterMessages_LostFocus(object sender, EventArgs e)
		{
			if(printerMessage != "")
			{
				formInitial.formStatus.ShowPrinterErrorIndicator(true);
				timer1.Enabled = false;
				this.Hide();
			}
			
		}

		public void DoShow()
		{
			Show();
		}

		private void timer1_Tick(object sender, EventArgs e)
		{
			// The timeout hides the form and always turns on the indicator, even when no message
			// remains.
			formInitial.formStatus.ShowPrinterErrorIndicator(true);
			timer1.Enabled = false;
			this.Hide();
		}

		private void FormPrinterMessages_MouseUp(object sender, MouseEventArgs e)
		{
			formInitial.formStatus.ShowPrinterErrorIndicator(true);
			timer1.Enabled = false;
			this.Hide();
		}
	}
}
