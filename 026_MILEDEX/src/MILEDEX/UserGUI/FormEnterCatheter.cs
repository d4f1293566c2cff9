/*
 * A small modal dialog for typing a new catheter name. OK is enabled only once the text is a
 * usable name. Each button sets the form's DialogResult, which closes a modally shown form, and
 * the caller then reads editNewCatheter. ActivateForm empties the box for each use and OnShowForm
 * puts the caret in it.
 */
using System.Drawing;
using System.Windows.Forms;
using MILEDEX.WinCEControls;

namespace MILEDEX.UserGUI
{
    /// <summary>
    /// Asks for a new catheter name when the on-screen keyboard is not used (FormPatient): the caller
    /// shows it modally and takes editNewCatheter's text on OK.
    /// </summary>
    public class FormEnterCatheter : FormWithTryAction, IForscusForms
    {
        private Label labelCaption;
        public SIPTextBox editNewCatheter;
        private ColoredButton coloredButtonOK;
        private ColoredButton coloredButtonCancel;

        public FormEnterCatheter(string title)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(420, 170);
            BackColor = Color.FromArgb(221, 221, 221);
            labelCaption = new Label();
            labelCaption.SetBounds(12, 12, 396, 40);
            editNewCatheter = new SIPTextBox();
            editNewCatheter.SetBounds(12, 60, 396, 26);
            editNewCatheter.MaxLength = 20;
            // Whitespace-only text and a lone "-" keep OK disabled: "  " and "-" do, while "-A"
            // enables it.
            editNewCatheter.TextChanged += delegate { coloredButtonOK.Enabled = editNewCatheter.Text.Trim().Length > 0 && editNewCatheter.Text != "-"; };
            coloredButtonOK = NewButton("OK", KeyType.OK, 12, DialogResult.OK);
            // The box starts empty, so OK starts disabled to match the rule above.
            coloredButtonOK.Enabled = false;
            coloredButtonCancel = NewButton("Cancel", KeyType.Cancel, 288, DialogResult.Cancel);
            Controls.AddRange(new Control[] { labelCaption, editNewCatheter, coloredButtonOK, coloredButtonCancel });
        }

        private ColoredButton NewButton(string text, KeyType type, int left, DialogResult result)
        {
            ColoredButton b = new ColoredButton();
            b.Text = text;
            b.Type = type;
            b.Font = new Font("Arial", 12F, FontStyle.Bold);
            b.BackColor = Color.FromArgb(153, 204, 153);
            b.SetBounds(left, 110, 120, 44);
            // The button itself carries no result; the click handler sets the form's result, which
            // ends the modal dialog.
            b.Click += delegate { DialogResult = result; };
            return b;
        }

        public void SetCaption(string caption)
        {
            labelCaption.Text = caption;
        }

        public void UseSIP(bool useSIP)
        {
        }

        public void OnShowForm()
        {
            editNewCatheter.Focus();
        }

        public void ActivateForm()
        {
            // Clearing the box fires TextChanged when it held text, which disables OK again for
            // the next use.
            editNewCatheter.Text = "";
        }
    }
}
