/*
 * A panel with an On checkbox, a percent spinner and a "%" label that holds a fan output's on
 * state and speed percentage and raises ChangedFan when they change. The checkbox and spinner
 * handlers feed the On and Percent properties, and those properties write back into the controls,
 * so user edits and code assignments take one path. In stepped mode Percent snaps requests to
 * fixed levels, and a zero request switches the fan off instead of being stored.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace RennodexTest
{
	/// <summary>
	/// Summary description for FANS.
	/// </summary>
	public class FanControl : System.Windows.Forms.Panel
	{
		private System.Windows.Forms.CheckBox cbOn;
		private System.Windows.Forms.Label labelPercent;
		private System.ComponentModel.Container components = null;
		private int _percent = 100;
		private bool _on;
		private System.Windows.Forms.NumericUpDown numericUpDownPercent;
		private bool _PreprogrammedSteps = false;
		private const int FAN_SPEED_HIGH = 100;
		private const int FAN_SPEED_MEDIUM = 94;
		private const int FAN_SPEED_LOW = 92;


		public event ChangedFanEvent ChangedFan;

		/// <summary>
		/// Raises the ChangedFan event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		public virtual void OnChangedFan(EventArgs e)
		{
			if ( ChangedFan != null)
				ChangedFan(this, e);
		}

		/// <summary>
		/// Activa o desactiva la salida de esta instancia del ventilador.
		/// </summary>
		public bool On
		{
			get {return _on;}
			// Raises ChangedFan on every assignment, even when the value is unchanged, and shows
			// the spinner and label only while on.
			set 
			{
				_on = value;
				numericUpDownPercent.Visible = value;
				labelPercent.Visible = value;
				OnChangedFan(System.EventArgs.Empty);
			}
		}

		public bool PreprogrammedSteps
		{
			get {
				return _PreprogrammedSteps;
			}
			set {
				_PreprogrammedSteps = value;
			}
		}


		public int Percent 
		{
			get{return _percent;}
			set 
			{
				// Snaps by direction of travel, for example: from 100 down to 99 gives 94, then 93
				// gives 92, and anything under 92 gives 0; from 92 up to 93 gives 94, and anything
				// above 94 gives 100.
				if (_PreprogrammedSteps && value != _percent)
				{
					if (value < _percent)
					{
						if (value < FAN_SPEED_LOW)
							value = 0;
						else if (value < FAN_SPEED_MEDIUM) 
							value = FAN_SPEED_LOW;
						else if (value < FAN_SPEED_HIGH) 
							value = FAN_SPEED_MEDIUM;
					}
					else
					{
						if (value > FAN_SPEED_MEDIUM)
							value = FAN_SPEED_HIGH;
						else if (value > FAN_SPEED_LOW)
							value = FAN_SPEED_MEDIUM;
						else if (value > 0 )
							value = FAN_SPEED_LOW;

					}
				}
				// Zero unchecks the box, which turns the fan off through the checkbox handler, and
				// puts the spinner back to the stored percent, so that percent survives for the
				// next switch-on.
				if (value == 0)
				{
					cbOn.Checked = false;
					numericUpDownPercent.Value = _percent;
					return;
				}
				// _percent is set before the spinner, so the ValueChanged call back into this
				// setter finds no change and stops there.
				if (_percent != value)
				{
					_percent = value;
					numericUpDownPercent.Value = value;
					OnChangedFan(System.EventArgs.Empty);
				}
			}
		}

		public decimal Increment
		{
			get {return numericUpDownPercent.Increment;}
			set 
			{ 
				// Increments at least as large as the spinner's range are ignored.
				if (value < (numericUpDownPercent.Maximum - numericUpDownPercent.Minimum))
					numericUpDownPercent.Increment = value;
			}
		}
	
	

		public FanControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.cbOn = new System.Windows.Forms.CheckBox();
			this.numericUpDownPercent = new System.Windows.Forms.NumericUpDown();
			this.labelPercent = new System.Windows.Forms.Label();
			// 
			// cbOn
			// 
			this.cbOn.Checked = false;
			this.cbOn.CheckState = System.Windows.Forms.CheckState.Unchecked;			
			this.cbOn.Text = "On";
			this.cbOn.CheckStateChanged += new System.EventHandler(this.cbOn_CheckedChanged);
			// 
			// numericUpDownPercent
			// 
			this.numericUpDownPercent.Increment = new decimal(new int[] {1, 0, 0, 0});
			this.numericUpDownPercent.Location = new System.Drawing.Point(40, 0);
			this.numericUpDownPercent.Size = new System.Drawing.Size(48, 20);
			this.numericUpDownPercent.Value = new decimal(new int[] {100, 0, 0, 0});
			this.numericUpDownPercent.ValueChanged += new System.EventHandler(this.numericUpDownPercent_ValueChanged);
			// 
			// labelPercent
			// 
			this.labelPercent.Location = new System.Drawing.Point(88, 0);
			this.labelPercent.Size = new System.Drawing.Size(16, 24);
			this.labelPercent.Text = "%";
			this.labelPercent.Visible = false;
			// 
			// FanControl
			// 
			this.Controls.Add(this.labelPercent);
			this.Controls.Add(this.numericUpDownPercent);
			this.Controls.Add(this.cbOn);
			this.Size = new System.Drawing.Size(104, 24);


		}
		#endregion

		private void cbOn_CheckedChanged(object sender, System.EventArgs e)
		{
			On = cbOn.Checked;
		}

		private void numericUpDownPercent_ValueChanged(object sender, System.EventArgs e)
		{
			Percent = (int)numericUpDownPercent.Value;
		}
	}
}
