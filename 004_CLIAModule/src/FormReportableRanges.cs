/*
 * Lets the user edit a minimum and maximum for each of five fixed analytes, plus an on/off switch,
 * all held in the shared CLIA.reportableRanges store. On Load or Show(true), DoUpdate copies each
 * stored limit into its text box and fills the unit labels. OK reads every box back through
 * SetReportableRange, saves, sends an update and closes. Blank boxes and double.MinValue/MaxValue
 * map onto each other in both directions, so an unset limit survives a round trip. Text-box key
 * presses and focus, and clicks on the form background, report activity to the owning FormCLIA.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using MILEDEX.OSAccess;
using MILEDEX.WinCEControls;

namespace CLIAModule
{
    public partial class FormReportableRanges : Form
    {
        /// <summary>
        /// Owning form; receives activity reports and has its theFormReportableRanges reference
        /// cleared when this form closes.
        /// </summary>
        FormCLIA formCLIA;

        #region Constructor and Events

        /// <summary>
        /// The owner must not be null, since every activity handler and DoClose dereference it.
        /// </summary>
        public FormReportableRanges(FormCLIA aForm)
        {
            formCLIA = aForm;
            InitializeComponent();
        }

        private void KeyDown_RecordActivity(System.Object sender, System.Windows.Forms.KeyEventArgs e)
        {
            formCLIA.RecordActivity();
        }

        /// <summary>
        /// Only SIPTextBox senders are reported; any other sender is ignored.
        /// </summary>
        private void tb_GotFocus(object sender, EventArgs e)
        {
            if (sender is SIPTextBox)
            {
                Click_RecordActivity(sender, e);
            }
        }
        #endregion

        /// <summary>
        /// The substance name must match the name DoUpdate uses, or the stored range will not be
        /// shown again.
        /// </summary>
        void SetReportableRange(string substance,
                                SIPTextBox atbMin,
                                SIPTextBox atbMax)
        {
            // Blank text falls back to double.MinValue or double.MaxValue, which mean no limit
            // (InvariantParse reads other unparsable text as 0). SetTextBox relies on these same
            // two values to show the box empty again.
            double i1 = double.MinValue;
            double i2 = double.MaxValue;

            // Each bound has its own catch, so a bad min does not stop the max from being stored,
            // and OK is not aborted. For example, if "abc" in the min box makes DoParse throw and
            // the max box holds "5", this stores SetSubstance(substance, double.MinValue, 5).
            try
            {
                if (atbMin.Text != "") i1 = InvariantParse.DoParse(atbMin.Text);
            }
            catch
            {
                i1 = double.MinValue;
            }

            try
            {
                if (atbMax.Text != "") i2 = InvariantParse.DoParse(atbMax.Text);
            }
            catch
            {
                i2 = double.MaxValue;
            }
            CLIA.reportableRanges.SetSubstance(substance, i1, i2);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            CLIA.reportableRanges.UseReportableRanges = cbUseReportableRanges.Checked;

            SetReportableRange("Glucose",
                               tbGlucoseReportableRangeMin,
                               tbGlucoseReportableRangeMax);

            SetReportableRange("Lactate",
                               tbLactateReportableRangeMin,
                               tbLactateReportableRangeMax);

            SetReportableRange("Pyruvate",
                               tbPyruvateReportableRangeMin,
                               tbPyruvateReportableRangeMax);

            SetReportableRange("Glycerol",
                               tbGlycerolReportableRangeMin,
                               tbGlycerolReportableRangeMax);

            SetReportableRange("Glutamate",
                               tbGlutamateReportableRangeMin,
                               tbGlutamateReportableRangeMax);

            // A failed save only shows a message. The update is still sent and the form still
            // closes.
            if (!CLIA.SaveReportableRanges())
            {
                MessageBox.Show("Reportable ranges not saved in btnOK_Click");
            }
            CLIA.SendReportableRangesUpdate();
            DoClose();
        }

        /// <summary>
        /// Clears the owner's reference before closing. Closing the form any other way leaves that
        /// reference pointing at a closed form.
        /// </summary>
        public void DoClose()
        {
            formCLIA.theFormReportableRanges = null;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DoClose();
        }

        private void Click_RecordActivity(object sender, EventArgs e)
        {
            formCLIA.RecordActivity();
        }

        /// <summary>
        /// Empty text passes, which matches the no-limit meaning in SetReportableRange. If DoParse
        /// throws, Cancel is set, which keeps focus in the box until the text is corrected.
        /// </summary>
        private void tbReportableRange_Validating(object sender, CancelEventArgs e)
        {
            // Validate control content
            if (sender is SIPTextBox)
            {
                SIPTextBox box = sender as SIPTextBox;
                if (box.Text.Equals(""))
                {
                    e.Cancel = false;
                    return;
                }
                try
                {
                    InvariantParse.DoParse(box.Text);
                    e.Cancel = false;
                }
                catch
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Moving focus to OK makes any focused text box raise Leave and Validating, which hides
        /// the on-screen keyboard and checks the entry.
        /// </summary>
        private void FormReportableRanges_Click(object sender, EventArgs e)
        {
            btnOK.Focus();
            Click_RecordActivity(sender, e);
        }

        /// <summary>
        /// Set the text of the indicated text box to the number in the given double.
        /// </summary>
        private void SetTextBox(SIPTextBox aTextBox, double aDouble)
        {
            // Exact Equals matches the values stored for blank boxes. For example, a stored max of
            // double.MaxValue shows as an empty box rather than as a huge number.
            if (aDouble.Equals(double.MaxValue) || aDouble.Equals(double.MinValue))
            {
                aTextBox.Text = "";        // empty
            }
            else
            {
                aTextBox.Text = aDouble.ToString();
            }
        }

        /// <summary>
        /// Get data to fill boxes in display.
        /// </summary>
        private void DoUpdate()
        {
            // This overwrites the designer's placeholder text in every box, so it has to run
            // before the form is seen.
            cbUseReportableRanges.Checked = CLIA.reportableRanges.UseReportableRanges;

            SetTextBox(tbGlucoseReportableRangeMin,
                       CLIA.reportableRanges.GetMin("Glucose"));
            SetTextBox(tbGlucoseReportableRangeMax,
                       CLIA.reportableRanges.GetMax("Glucose"));
            SetTextBox(tbLactateReportableRangeMin,
                       CLIA.reportableRanges.GetMin("Lactate"));
            SetTextBox(tbLactateReportableRangeMax,
                       CLIA.reportableRanges.GetMax("Lactate"));
            SetTextBox(tbPyruvateReportableRangeMin,
                       CLIA.reportableRanges.GetMin("Pyruvate"));
            SetTextBox(tbPyruvateReportableRangeMax,
                       CLIA.reportableRanges.GetMax("Pyruvate"));
            SetTextBox(tbGlycerolReportableRangeMin,
                       CLIA.reportableRanges.GetMin("Glycerol"));
            SetTextBox(tbGlycerolReportableRangeMax,
                       CLIA.reportableRanges.GetMax("Glycerol"));
            SetTextBox(tbGlutamateReportableRangeMin,
                       CLIA.reportableRanges.GetMin("Glutamate"));
            SetTextBox(tbGlutamateReportableRangeMax,
                       CLIA.reportableRanges.GetMax("Glutamate"));
            lblGlucoseUnit.Text = CLIA.GetUnit("Glucose");
            lblLactateUnit.Text = CLIA.GetUnit("Lactate");
            lblPyruvateUnit.Text = CLIA.GetUnit("Pyruvate");
            lblGlycerolUnit.Text = CLIA.GetUnit("Glycerol");
            lblGlutamateUnit.Text = CLIA.GetUnit("Glutamate");
        }

        /// <summary>
        /// Show(false) shows the form and keeps whatever the boxes already hold. Show(true) reloads
        /// them from the store first.
        /// </summary>
        internal void Show(bool doUpdate)
        {
            if (doUpdate)
            {
                DoUpdate();
            }
            base.Show();
        }

        /// <summary>
        /// Load fires before the form is first shown, so the first display is filled even when
        /// Show(false) is called.
        /// </summary>
        private void FormReportableRanges_Load(object sender, EventArgs e)
        {
            DoUpdate();
        }

        /// <summary>
        /// Pins the form to the top-left corner by undoing any move at once. The comparison avoids
        /// setting a location that has not changed.
        /// </summary>
        private void FormReportableRanges_LocationChanged(object sender, EventArgs e)
        {
            Point zero = new Point(0, 0);
            if (Location != zero)
            {
                Location = zero;
            }
        }

        /// <summary>
        /// The highlight and the on-screen keyboard are undone only by textBox_Leave, so each box
        /// needs both handlers wired.
        /// </summary>
        private void textBox_Enter(object sender, EventArgs e)
        {
            (sender as TextBox).BackColor = Color.Yellow;
            OS_Access.StartOsk();
        }

        private void textBox_Leave(object sender, EventArgs e)
        {
            (sender as TextBox).BackColor = SystemColors.Window;
            OS_Access.StopOsk();
        }
    }
}
