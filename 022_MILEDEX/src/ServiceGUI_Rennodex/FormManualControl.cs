/*
 * Builds the manual-control page in code and turns each button press into one call on
 * theIViewController, with the volume or loop count read from the numeric inputs at click time.
 * The caller must set theIViewController before the form is used, because every handler
 * dereferences it. DisplayRunInfo is fed the run information and shows it in the status line. Stop
 * ends manual control, hides this form and brings the Service page back to the front.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MILEDEX.RunInformation;
using MILEDEX.ViewLibrary.Interfaces;
using MILEDEX.WinCEControls;

namespace MILEDEX.ServiceGUI_Rennodex
{
	/// <summary>
	/// Manual control, opened from the Service page once the core runs its manual-control work
	/// package (ManualControl(true)). Each button queues one request with the core: the wash valve,
	/// a syringe move or its home, a reset, or an X or Z loop. Stop ends manual control, which parks
	/// the hardware, and returns to the Service page.
	/// </summary>
	public class FormManualControl : Form
	{
		/// <summary>
		/// Not set by the constructor; it must be assigned before any control is touched, or the
		/// handlers throw NullReferenceException.
		/// </summary>
		internal IViewController theIViewController;
		/// <summary>
		/// Kept so Stop can bring the Service page back to the front.
		/// </summary>
		private FormService theFormService;
		private CheckBoxSound chkValveToCannula;
		private SIPNumUpDown sipNumUpDownVolume;
		private SIPNumUpDown sipNumUpDownLoops;
		private Label lblStatus;

		public FormManualControl(FormService aFormService)
		{
			theFormService = aFormService;
			BackColor = SystemColors.Info;
			FormBorderStyle = FormBorderStyle.None;
			StartPosition = FormStartPosition.Manual;
			// Placed just below the top 32 pixels, with a fixed 800x536 area.
			Bounds = new Rectangle(0, 32, 800, 536);
			Text = "Manual Control";
			AddLabel("Manual control", 8, 8, 400, true);
			chkValveToCannula = new CheckBoxSound();
			chkValveToCannula.Bounds = new Rectangle(16, 44, 400, 28);
			chkValveToCannula.Text = "Wash valve open from rinse container to cannula";
			// Fires on every change of Checked, so each toggle sends the valve state at once.
			chkValveToCannula.CheckedChanged += delegate { theIViewController.ManualControl_Valve(chkValveToCannula.Checked); };
			Controls.Add(chkValveToCannula);

			// The volume is in 0.1 µl steps, so the range 1 to 5000 is 0.1 to 500 µl and the
			// default 100 is 10 µl.
			AddLabel("Volume (0.1 µl)", 16, 88, 150, false);
			sipNumUpDownVolume = AddNumUpDown(168, 80, 1, 5000, 100);
			// Aspirate sends the volume as positive and dispense as negative. The first argument
			// picks the syringe: true is pipetting, false is rinse.
			AddButton("Aspirate pipetting", 16, 152, delegate { theIViewController.ManualControl_Syringe(true, (int)sipNumUpDownVolume.Value); });
			AddButton("Dispense pipetting", 216, 152, delegate { theIViewController.ManualControl_Syringe(true, -(int)sipNumUpDownVolume.Value); });
			AddButton("Home pipetting", 416, 152, delegate { theIViewController.ManualControl_SyringeHome(true); });
			AddButton("Aspirate rinse", 16, 192, delegate { theIViewController.ManualControl_Syringe(false, (int)sipNumUpDownVolume.Value); });
			AddButton("Dispense rinse", 216, 192, delegate { theIViewController.ManualControl_Syringe(false, -(int)sipNumUpDownVolume.Value); });
			AddButton("Home rinse", 416, 192, delegate { theIViewController.ManualControl_SyringeHome(false); });

			AddLabel("Loops", 16, 248, 150, false);
			// Loops run from 1 to 100, with 5 by default; the cast to int drops any fraction.
			sipNumUpDownLoops = AddNumUpDown(168, 240, 1, 100, 5);
			AddButton("Loop X", 16, 312, delegate { theIViewController.ManualControl_LoopX((int)sipNumUpDownLoops.Value); });
			AddButton("Loop Z", 216, 312, delegate { theIViewController.ManualControl_LoopZ((int)sipNumUpDownLoops.Value); });
			AddButton("Reset", 16, 368, delegate { theIViewController.ManualControl_Reset(); });
			AddButton("Stop", 616, 480, new EventHandler(btnStop_Click));
			// The returned label is kept because DisplayRunInfo writes the status into it.
			lblStatus = AddLabel("", 16, 420, 560, false);
		}

		/// <summary>
		/// Returns the label so a caller that needs to update it later can keep it; the others are
		/// added and forgotten.
		/// </summary>
		private Label AddLabel(string text, int x, int y, int width, bool bold)
		{
			Label label = new Label();
			label.Font = new Font("Arial", bold ? 12F : 10F, bold ? FontStyle.Bold : FontStyle.Regular);
			label.Bounds = new Rectangle(x, y, width, 24);
			label.Text = text;
			Controls.Add(label);
			return label;
		}

		private SIPNumUpDown AddNumUpDown(int x, int y, double minimum, double maximum, double value)
		{
			SIPNumUpDown numUpDown = new SIPNumUpDown();
			numUpDown.Bounds = new Rectangle(x, y, 120, 66);
			numUpDown.Minimum = minimum;
			numUpDown.Maximum = maximum;
			numUpDown.Value = value;
			Controls.Add(numUpDown);
			return numUpDown;
		}

		/// <summary>
		/// No reference to the button is kept; its click handler is the only link to the
		/// controller.
		/// </summary>
		private void AddButton(string text, int x, int y, EventHandler click)
		{
			ColoredButton button = new ColoredButton();
			button.BackColor = Color.CadetBlue;
			button.DrawStyle = DrawStyleEnum.Image;
			button.Font = new Font("Arial", 10F, FontStyle.Bold);
			button.Bounds = new Rectangle(x, y, 184, 32);
			button.Text = text;
			button.Type = KeyType.Normal;
			button.Click += click;
			Controls.Add(button);
		}

		/// <summary>What the manual-control work package reports: started, stopped, request done.</summary>
		internal void DisplayRunInfo(RunInfo theRunInfo)
		{
			// Other RunInfo types are ignored. A performed request shows its own time stamp in
			// 24-hour form, for example "14:05:09 Request performed".
			if (theRunInfo is ManualControl_StartStopRI)
				lblStatus.Text = ((ManualControl_StartStopRI)theRunInfo).Started ? "Manual control started" : "Manual control stopped";
			else if (theRunInfo is ManualControl_RequestPerformed)
				lblStatus.Text = string.Format("{0:HH:mm:ss} Request performed", theRunInfo.TimeStamp);
		}

		private void btnStop_Click(object sender, EventArgs e)
		{
			// Manual control ends before the page is left, so the core is not left in manual mode.
			theIViewController.ManualControl(false);
			// Hidden rather than closed, so the same instance can be shown again.
			Hide();
			theFormService.BringToFront();
		}
	}
}
