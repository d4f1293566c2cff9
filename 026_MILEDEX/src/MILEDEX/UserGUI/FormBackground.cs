using System.Drawing;
using System.Windows.Forms;
using MILEDEX.WinCEControls;

namespace MILEDEX.UserGUI
{
    /// <summary>
    /// The full screen behind the dialogs (FormInitial.formBackground, 800 x 559): the dialogs sit below
    /// its header band (the dialogs start at DialogLocation, 20 down), which shows the current dialog's name (SetHeader).
    /// </summary>
    public class FormBackground : FormWithTryAction
    {
        private FormInitial formInitial;
        private Label labelHeader;

        public FormBackground(FormInitial f)
        {
            formInitial = f;
            FormBorderStyle = FormBorderStyle.None;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            BackColor = Color.FromArgb(221, 221, 221);
            InitialLocation = MILEDEX.Common.CommonConstants.BackGroundLocation;
            Location = InitialLocation;
            labelHeader = new Label();
            labelHeader.Font = new Font("Arial", 12F, FontStyle.Bold);
            labelHeader.ForeColor = Color.FromArgb(57, 57, 57);
            labelHeader.TextAlign = ContentAlignment.MiddleLeft;
            labelHeader.SetBounds(10, 0, 780, 20);
            Controls.Add(labelHeader);
        }

        public void SetHeader(string header)
        {
            labelHeader.Text = header;
        }
    }
}
