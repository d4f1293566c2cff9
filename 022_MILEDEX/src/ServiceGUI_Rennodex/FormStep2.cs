/*
 * Drives the X/Z offset adjustment page of the service tool. The three radio buttons set the
 * model's theXZOffsetMode. Start aborts running work packages, reloads the stored positions and
 * tells the controller to begin XZOffsetAdjust in the matching mode. It then enables the step and
 * reset buttons and locks the mode choice until Stop. The Z buttons work only in vial analysis
 * mode; the reagent 1 and wash bin modes adjust X alone.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MILEDEX.ViewLibrary;
using MILEDEX.ViewLibrary.Enumerations;
using MILEDEX.ViewLibrary.Interfaces;
using MILEDEX.WinCEControls;

namespace MILEDEX.ServiceGUI_Rennodex
{
	/// <summary>
	/// Step 2: the X/Z offsets. Start holds the cannula at the adjustment position of the chosen
	/// mode (XZOffsetAdjust) and it follows each change until Stop: the X offset and Z sensor offset
	/// at the vial analysis position, or the X position of reagent 1 (with its pierce position) or
	/// of the wash bin (with the position above it). Each change is stored at once.
	/// </summary>
	public class FormStep2 : Form
	{
		private Panel panelAdjustXZ;
		private RadioButtonSound rbtnNormal;
		private RadioButtonSound rbtnReagent1;
		private RadioButtonSound rbtnWashBin;
		private ColoredButton btnStart;
		private ColoredButton btnStop;
		private ColoredButton btnXDecrease;
		private ColoredButton btnXIncrease;
		private ColoredButton btnZDecrease;
		private ColoredButton btnZIncrease;
		private ColoredButton btnReset;
		private Label lblX;
		private Label lblZ;

		private IViewController theIViewController;
		private Model_ServiceGUI theModel;

		public FormStep2(IViewController aIViewController, Model_ServiceGUI aModel)
		{
			// InitializeComponent runs before theModel is set, which is why SetAdjusting tests
			// theModel for null.
			InitializeComponent();
			theIViewController = aIViewController;
			theModel = aModel;
			theModel.FormCreated(this);
			// FormStep2_Load also applies the current enabled state once, so the panel is correct
			// before the first event arrives.
			theModel.OnUpdateEnabledServiceGroups += new Model_ServiceGUI.SimpleEventHandler(UpdateEnabledServiceGroups);
		}

		private void InitializeComponent()
		{
			panelAdjustXZ = new Panel();
			panelAdjustXZ.BackColor = Color.Moccasin;
			panelAdjustXZ.Location = new Point(8, 8);
			panelAdjustXZ.Size = new Size(440, 232);
			Label title = new Label();
			title.Font = new Font("Arial", 12F, FontStyle.Bold);
			title.Location = new Point(8, 8);
			title.Size = new Size(424, 20);
			title.Text = "6. Adjust the X/Z offsets";
			panelAdjustXZ.Controls.Add(title);
			rbtnNormal = Radio("Vial analysis (X/Z offset)", 36, true);
			rbtnReagent1 = Radio("Reagent 1 (X)", 60, false);
			rbtnWashBin = Radio("Wash bin (X)", 84, false);
			btnStart = Button("Start", 320, 36, new EventHandler(btnStart_Click));
			btnStop = Button("Stop", 320, 72, new EventHandler(btnStop_Click));
			btnReset = Button("Reset", 320, 108, new EventHandler(btnReset_Click));
			btnXDecrease = Button("X -", 8, 150, new EventHandler(btnXDecrease_Click));
			btnXIncrease = Button("X +", 88, 150, new EventHandler(btnXIncrease_Click));
			btnZDecrease = Button("Z -", 8, 190, new EventHandler(btnZDecrease_Click));
			btnZIncrease = Button("Z +", 88, 190, new EventHandler(btnZIncrease_Click));
			lblX = ValueLabel(154);
			lblZ = ValueLabel(194);
			SetAdjusting(false);
			Controls.Add(panelAdjustXZ);
			BackColor = Color.DarkGray;
			FormBorderStyle = FormBorderStyle.None;
			Name = "FormStep2";
			Text = "FormStep2";
			Load += new EventHandler(FormStep2_Load);
			LocationChanged += new EventHandler(FormStep2_LocationChanged);
		}

		private RadioButtonSound Radio(string text, int y, bool isChecked)
		{
			RadioButtonSound radio = new RadioButtonSound();
			radio.Location = new Point(16, y);
			radio.Size = new Size(290, 24);
			radio.Text = text;
			// Checked is set before the handler is attached, so the initial check of rbtnNormal
			// does not call rbtnMode_CheckedChanged while theModel is still null.
			radio.Checked = isChecked;
			radio.CheckedChanged += new EventHandler(rbtnMode_CheckedChanged);
			panelAdjustXZ.Controls.Add(radio);
			return radio;
		}

		private ColoredButton Button(string text, int x, int y, EventHandler click)
		{
			ColoredButton button = new ColoredButton();
			button.BackColor = Color.CadetBlue;
			button.DrawStyle = DrawStyleEnum.Image;
			button.Font = new Font("Arial", 12F, FontStyle.Bold);
			button.Location = new Point(x, y);
			button.Size = new Size(72, 28);
			button.Text = text;
			button.Type = KeyType.Normal;
			button.Click += click;
			panelAdjustXZ.Controls.Add(button);
			return button;
		}

		private Label ValueLabel(int y)
		{
			Label label = new Label();
			label.Font = new Font("Arial", 10F);
			label.Location = new Point(168, y);
			label.Size = new Size(264, 20);
			panelAdjustXZ.Controls.Add(label);
			return label;
		}

		private void UpdateEnabledServiceGroups()
		{
			// Entry 1 of the model's enabledServiceGroups decides whether the whole adjustment
			// panel, and so every control on it, can be used.
			panelAdjustXZ.Enabled = theModel.enabledServiceGroups[1];
		}

		private void FormStep2_Load(object sender, EventArgs e)
		{
			UpdateEnabledServiceGroups();
			// Positions are loaded before ShowOffsets so the reagent 1 and wash bin labels can
			// show the stored X values.
			LoadPositions();
			ShowOffsets();
		}

		/// <summary>Like the other pages, the form stays at (0, 32) below the tab bar.</summary>
		private void FormStep2_LocationChanged(object sender, EventArgs e)
		{
			if (Location != new Point(0, 32))
				Location = new Point(0, 32);
		}

		/// <summary>The XZOffsetAdjust mode of the model's offset mode.</summary>
		private XZOffsetAdjustMode AdjustMode()
		{
			switch (theModel.theXZOffsetMode)
			{
				case Model_ServiceGUI.XZOffsetMode.offsetModeReagent1:
					return XZOffsetAdjustMode.GlucoseAnalysis;
				case Model_ServiceGUI.XZOffsetMode.offsetModeWashBin:
					return XZOffsetAdjustMode.WashBin;
				default:
					return XZOffsetAdjustMode.VialAnalysis;
			}
		}

		/// <summary>Reads the reagent 1 and wash bin positions from the database into the model.</summary>
		private void LoadPositions()
		{
			// Only the four named positions are kept and any other name is ignored; a name absent
			// from the list leaves the model's field unchanged, and XText shows a null field as
			// "(not in database)".
			foreach (XYZPositionInfo position in theIViewController.GetXYZPositions())
			{
				switch (position.Name)
				{
					case Model_ServiceGUI.REAGENT1_POSITION_NAME_IN_DB: theModel.thePositionInfo_Reagent1 = position; break;
					case Model_ServiceGUI.REAGENT1_PIERCE_POSITION_NAME_IN_DB: theModel.thePositionInfo_Reagent1_Pierce = position; break;
					case Model_ServiceGUI.WASHBIN_POSITION_NAME_IN_DB: theModel.thePositionInfo_WashBin = position; break;
					case Model_ServiceGUI.ABOVEWASHBIN_POSITION_NAME_IN_DB: theModel.thePositionInfo_AboveWashBin = position; break;
				}
			}
		}

		private void ShowOffsets()
		{
			switch (theModel.theXZOffsetMode)
			{
				case Model_ServiceGUI.XZOffsetMode.offsetModeReagent1:
					// Reagent 1 and wash bin modes show the stored X and its distance from the
					// default; the Z label is blanked because these modes have no Z step.
					lblX.Text = XText(theModel.thePositionInfo_Reagent1, Model_ServiceGUI.DEFAULT_POSITION_IN_DB_X_Reagent1);
					lblZ.Text = "";
					break;
				case Model_ServiceGUI.XZOffsetMode.offsetModeWashBin:
					lblX.Text = XText(theModel.thePositionInfo_WashBin, theModel.DEFAULT_POSITION_IN_DB_X_WashBin);
					lblZ.Text = "";
					break;
				default:
					// In vial analysis mode both offsets are read live from the controller rather
					// than from the model.
					lblX.Text = string.Format("X offset: {0} µsteps", theIViewController.GetXOffset());
					lblZ.Text = string.Format("Z sensor offset: {0} µsteps", theIViewController.GetZOffset());
					break;
			}
		}

		private static string XText(XYZPositionInfo position, long defaultX)
		{
			// The custom format always shows a sign: XPosition 1050 with default 1000 gives "X:
			// 1050 (+50 µsteps from default)", and an equal value gives "0".
			return position == null ? "X: (not in database)"
				: string.Format("X: {0} ({1:+0;-0;0} µsteps from default)", position.XPosition, position.XPosition - defaultX);
		}

		private void SetAdjusting(bool adjusting)
		{
			// While adjusting, the mode cannot change, so Stop passes XZOffsetAdjust the same mode
			// that Start did.
			rbtnNormal.Enabled = rbtnReagent1.Enabled = rbtnWashBin.Enabled = !adjusting;
			btnStart.Enabled = !adjusting;
			btnStop.Enabled = btnReset.Enabled = btnXDecrease.Enabled = btnXIncrease.Enabled = adjusting;
			// Z steps are allowed only in vial analysis mode; during InitializeComponent theModel
			// is null, which leaves Z disabled.
			btnZDecrease.Enabled = btnZIncrease.Enabled = adjusting && theModel != null
				&& theModel.theXZOffsetMode == Model_ServiceGUI.XZOffsetMode.offsetModeNormal;
		}

		private void rbtnMode_CheckedChanged(object sender, EventArgs e)
		{
			// The mode is read from all three radios, not from sender, so the two CheckedChanged
			// events of one switch (one unchecked, one checked) both set the same final mode.
			theModel.theXZOffsetMode = rbtnReagent1.Checked ? Model_ServiceGUI.XZOffsetMode.offsetModeReagent1
				: rbtnWashBin.Checked ? Model_ServiceGUI.XZOffsetMode.offsetModeWashBin
				: Model_ServiceGUI.XZOffsetMode.offsetModeNormal;
			ShowOffsets();
		}

		private void btnStart_Click(object sender, EventArgs e)
		{
			// Running work packages are aborted before the controller starts the adjustment;
			// positions are reloaded so the steps start from the stored values rather than an
			// older copy in the model.
			theIViewController.AbortRunningWorkPackages();
			LoadPositions();
			theIViewController.XZOffsetAdjust(true, AdjustMode());
			SetAdjusting(true);
			ShowOffsets();
		}

		private void btnStop_Click(object sender, EventArgs e)
		{
			theIViewController.XZOffsetAdjust(false, AdjustMode());
			SetAdjusting(false);
			// Silver marks the panel as done; SetAdjusting never touches the colour, so it stays
			// silver after a new Start.
			panelAdjustXZ.BackColor = Color.Silver;
		}

		/// <summary>
		/// Moves the X of the chosen mode by delta microsteps: the X offset, or reagent 1 with its
		/// pierce position, or the wash bin with the position above it.
		/// </summary>
		private void MoveX(int delta)
		{
			switch (theModel.theXZOffsetMode)
			{
				case Model_ServiceGUI.XZOffsetMode.offsetModeReagent1:
					// Reagent 1 and its pierce position move by the same delta and keep their
					// distance: with X 1000, pierce 1040 and delta 5, they become 1005 and 1045.
					SetReagent1X((uint)(theModel.thePositionInfo_Reagent1.XPosition + delta), (uint)(theModel.thePositionInfo_Reagent1_Pierce.XPosition + delta));
					break;
				case Model_ServiceGUI.XZOffsetMode.offsetModeWashBin:
					SetWashBinX((uint)(theModel.thePositionInfo_WashBin.XPosition + delta));
					break;
				default:
					// The X offset is read back from the controller on each step, so repeated
					// clicks add up: offset 10 with delta -5 gives 5.
					theIViewController.SetXOffset(theIViewController.GetXOffset() + delta);
					break;
			}
			ShowOffsets();
		}

		private void SetReagent1X(uint x, uint pierceX)
		{
			theModel.thePositionInfo_Reagent1.XPosition = x;
			theModel.thePositionInfo_Reagent1_Pierce.XPosition = pierceX;
			// Both positions go to the controller together in one call, right after the model
			// copies are changed.
			theIViewController.SetReagent1Pos(theModel.thePositionInfo_Reagent1, theModel.thePositionInfo_Reagent1_Pierce);
		}

		private void SetWashBinX(uint x)
		{
			theModel.thePositionInfo_WashBin.XPosition = x;
			// The position above the wash bin is set to the same X as the wash bin, not shifted by
			// its own delta.
			theModel.thePositionInfo_AboveWashBin.XPosition = x;
			theIViewController.SetWashbinPos(theModel.thePositionInfo_WashBin, theModel.thePositionInfo_AboveWashBin);
		}

		private void btnXDecrease_Click(object sender, EventArgs e)
		{
			// XZGearStep sets the step size for all four direction buttons; X - and Z - just
			// negate it.
			MoveX(-theModel.XZGearStep);
		}

		private void btnXIncrease_Click(object sender, EventArgs e)
		{
			MoveX(theModel.XZGearStep);
		}

		private void btnZDecrease_Click(object sender, EventArgs e)
		{
			// Always changes the Z sensor offset, because these buttons are enabled only in vial
			// analysis mode.
			theIViewController.SetZOffset(theIViewController.GetZOffset() - theModel.XZGearStep);
			ShowOffsets();
		}

		private void btnZIncrease_Click(object sender, EventArgs e)
		{
			theIViewController.SetZOffset(theIViewController.GetZOffset() + theModel.XZGearStep);
			ShowOffsets();
		}

		/// <summary>Back to the database defaults: no X offset, or the default reagent 1 / wash bin X.</summary>
		private void btnReset_Click(object sender, EventArgs e)
		{
			switch (theModel.theXZOffsetMode)
			{
				case Model_ServiceGUI.XZOffsetMode.offsetModeReagent1:
					// Reagent 1 and its pierce position return to their own separate defaults,
					// while the wash bin and the position above it both get the wash bin default
					// X.
					SetReagent1X(Model_ServiceGUI.DEFAULT_POSITION_IN_DB_X_Reagent1, Model_ServiceGUI.DEFAULT_POSITION_IN_DB_X_Reagent1Pierce);
					break;
				case Model_ServiceGUI.XZOffsetMode.offsetModeWashBin:
					SetWashBinX(theModel.DEFAULT_POSITION_IN_DB_X_WashBin);
					break;
				default:
					// Only the X offset is zeroed here; the Z sensor offset keeps its value.
					theIViewController.SetXOffset(0);
					break;
			}
			ShowOffsets();
		}
	}
}
