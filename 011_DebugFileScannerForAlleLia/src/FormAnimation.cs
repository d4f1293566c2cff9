/*
 * Replays a debug file's commands on a small animation window. The constructor binds two syringe
 * animators and the cannula animator to their progress bars, labels and line shapes, then homes
 * both cannula axes. Selecting an item in lbCommands, whether by the user or through ScrollToitem,
 * runs the selection handler, which sends the command to a syringe, the cannula or the optics
 * label. Closing by the user only hides the window, so the same instance keeps its state.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Microsoft.VisualBasic.PowerPacks;

namespace DebugFileScannerForAlleLia
{
    /// <summary>
    /// Replays the command echoes of a debug file: selecting a command in lbCommands applies it to the
    /// syringe, cannula (X/Z motor) and optics pictures.
    /// </summary>
    public class FormAnimation : Form
    {
        /// <summary>
        /// Public so that the caller can fill it; every item must be a Command, because
        /// ScrollToitem casts each item without a check.
        /// </summary>
        public ListBox lbCommands;
        private Label lblPipetting;
        private Label lblWash;
        private ProgressBar pbPipetting;
        private ProgressBar pbWash;
        private Label lblOptics;
        private Label lblCommand;
        private ShapeContainer shapeContainer1;
        private LineShape lineShapePEEK;
        private LineShape lineShapeCannula;

        private SyringeAnimator pipettingSyringe = new SyringeAnimator();
        private SyringeAnimator washSyringe = new SyringeAnimator();
        private CannulaAnimator cannula = new CannulaAnimator();

        public FormAnimation()
        {
            InitializeComponent();

            // The label text at assignment is the caption prefix; sizes are in tenths of a microlitre
            // and must be at least 250 for the animation timer's step to move the plunger.
            pipettingSyringe.theProgressBar = pbPipetting;
            pipettingSyringe.theLabel = lblPipetting;
            // 250 tenths is 25 µL; the wash syringe's 2500 is 250 µL.
            pipettingSyringe.SyringeSize = 250;
            washSyringe.theProgressBar = pbWash;
            washSyringe.theLabel = lblWash;
            washSyringe.SyringeSize = 2500;

            cannula.theCannulaShape = lineShapeCannula;
            cannula.thePEEK = lineShapePEEK;
            // Both axes are homed so the shapes start from a known position before any command is
            // replayed.
            cannula.MoveToReagent(CannulaAnimator.PosX.Home);
            cannula.MoveToReagent(CannulaAnimator.PosZ.Home);
        }

        /// <summary>
        /// Selects the first command at or after the given time (the curve time shown in the scanner).
        /// </summary>
        public void ScrollToitem(string time)
        {
            DateTime dt;
            // If the text does not parse in the current culture, the selection stays unchanged.
            if (!DateTime.TryParse(time, CultureInfo.CurrentCulture, DateTimeStyles.None, out dt))
                return;
            // Picks the first item in list order, so this is the nearest later command only if the
            // items are sorted by time.
            for (int i = 0; i < lbCommands.Items.Count; i++)
            {
                if (((Command)lbCommands.Items[i]).timeStamp >= dt)
                {
                    // Changing the index raises SelectedIndexChanged, which replays the command;
                    // selecting the already selected index raises nothing.
                    lbCommands.SelectedIndex = i;
                    lbCommands.TopIndex = i;
                    return;
                }
            }
        }

        private void lbCommands_SelectedIndexChanged(object sender, EventArgs e)
        {
            Command command = lbCommands.SelectedItem as Command;
            if (command == null)
                return;
            lblCommand.Text = command.ToString();
            // Every motor except WashMotor maps to the pipetting syringe, but the syringe is used
            // only for aspirate, dispense and syringe homing.
            SyringeAnimator syringe = command.theMotor == MotorEnum.WashMotor ? washSyringe : pipettingSyringe;
            switch (command.theCommand)
            {
                case CommandEnum.Aspirate:
                    // The volume is scaled to tenths and truncated, for example 12.34 µL becomes
                    // 123.
                    syringe.Aspirate((int)(command.Debug_uL * 10));
                    break;
                case CommandEnum.Dispense:
                    syringe.Dispense((int)(command.Debug_uL * 10));
                    break;
                case CommandEnum.Home:
                    if (command.theMotor == MotorEnum.XMotor)
                        cannula.MoveToReagent(CannulaAnimator.PosX.Home);
                    else if (command.theMotor == MotorEnum.ZMotor)
                        cannula.MoveToReagent(CannulaAnimator.PosZ.Home);
                    else if (command.theMotor == MotorEnum.PipettingMotor || command.theMotor == MotorEnum.WashMotor)
                        syringe.GoToHome();
                    break;
                case CommandEnum.GetMotorPosition:
                    if (command.theMotor == MotorEnum.XMotor)
                        cannula.MoveToReagent(cannula.GetPosX((int)command.position));
                    else if (command.theMotor == MotorEnum.ZMotor)
                        cannula.MoveToReagent(cannula.GetPosZ(command.position));
                    break;
                case CommandEnum.SetWaveLength:
                    lblOptics.Text = "LED: " + command.theWavelength;
                    break;
            }
        }

        private void FormAnimation_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The scanner keeps one instance and shows it again, so closing only hides it.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                // Cancelling keeps the form from being disposed; other close reasons, such as
                // application exit, still close it.
                e.Cancel = true;
                Hide();
            }
        }

        /// <summary>
        /// Reagent labels are 40 wide and centred on GlucoseX plus i times the Glucose-to-Lactate
        /// spacing, just below downYPos.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbCommands = new ListBox();
            this.lblPipetting = new Label();
            this.lblWash = new Label();
            this.pbPipetting = new ProgressBar();
            this.pbWash = new ProgressBar();
            this.lblOptics = new Label();
            this.lblCommand = new Label();
            this.shapeContainer1 = new ShapeContainer();
            this.lineShapePEEK = new LineShape(this.shapeContainer1);
            this.lineShapeCannula = new LineShape(this.shapeContainer1);
            this.SuspendLayout();

            this.lblPipetting.Location = new Point(20, 20);
            this.lblPipetting.Size = new Size(560, 20);
            this.lblPipetting.Text = "Pipetting syringe";
            this.pbPipetting.Location = new Point(20, 42);
            this.pbPipetting.Size = new Size(560, 25);
            this.lblWash.Location = new Point(20, 85);
            this.lblWash.Size = new Size(560, 20);
            this.lblWash.Text = "Wash syringe";
            this.pbWash.Location = new Point(20, 107);
            this.pbWash.Size = new Size(560, 25);
            this.lblOptics.Location = new Point(20, 150);
            this.lblOptics.Size = new Size(560, 20);
            this.lblOptics.Text = "LED: -";
            this.lblCommand.Location = new Point(20, 180);
            this.lblCommand.Size = new Size(580, 40);

            this.lbCommands.Location = new Point(610, 10);
            this.lbCommands.Size = new Size(280, 500);
            this.lbCommands.HorizontalScrollbar = true;
            this.lbCommands.SelectedIndexChanged += new EventHandler(this.lbCommands_SelectedIndexChanged);

            // PEEK tubing from its fixed end to the top of the cannula; the cannula is a thick vertical line.
            this.lineShapePEEK.X1 = 60;
            this.lineShapePEEK.Y1 = 250;
            this.lineShapeCannula.BorderWidth = 4;
            this.shapeContainer1.Dock = DockStyle.Fill;

            this.ClientSize = new Size(900, 520);
            this.Controls.Add(this.lbCommands);
            this.Controls.Add(this.lblPipetting);
            this.Controls.Add(this.pbPipetting);
            this.Controls.Add(this.lblWash);
            this.Controls.Add(this.pbWash);
            this.Controls.Add(this.lblOptics);
            this.Controls.Add(this.lblCommand);
            // Reagent positions under the cannula, at the x positions CannulaAnimator moves it to.
            string[] positions = { "GLU", "LAC", "PYR", "GLY", "GLT", "CAL", "LOW", "ELE", "WB" };
            for (int i = 0; i < positions.Length; i++)
            {
                Label lbl = new Label();
                lbl.Text = positions[i];
                lbl.TextAlign = ContentAlignment.MiddleCenter;
                lbl.Bounds = new Rectangle(CannulaAnimator.GlucoseX - 20 + i * (CannulaAnimator.LactateX - CannulaAnimator.GlucoseX), CannulaAnimator.downYPos + 5, 40, 20);
                this.Controls.Add(lbl);
            }
            this.Controls.Add(this.shapeContainer1);
            this.Text = "Animation";
            this.FormClosing += new FormClosingEventHandler(this.FormAnimation_FormClosing);
            this.ResumeLayout(false);
        }
    }
}
