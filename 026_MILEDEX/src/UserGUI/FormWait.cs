/*
 * Borderless wait form showing a header and a progress label.
 */
#region

using System.Windows.Forms;

#endregion

namespace UserGUI
{
    public partial class FormWait : Form
    {
        public FormWait()
        {
            InitializeComponent();
        }
    }
}
