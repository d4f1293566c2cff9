/*
 * A small disabled panel that holds two check boxes: a 52-pixel box with a caption and, beside it
 * at x 52, a 20-pixel red box, which together fill the panel's 72-pixel width. StaticStatus,
 * DynamicStatus and Caption each store their value and copy it straight to the matching box.
 * Because the panel is disabled, the user cannot toggle the boxes, so they change through these
 * properties.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace RennodexTest
{
	public class StatusControl : Panel
	{
        private System.ComponentModel.Container components = null;
		private CheckBox cbStaticStatus;
		private CheckBox cbDynamicStatus;

        private bool _staticStatus = false;
        public bool StaticStatus
        {
            get
            {
                return _staticStatus;
            }
            set
            {
                _staticStatus = value;
                cbStaticStatus.Checked = value;
            }
        }

        private bool _dynamicStatus = false;
        public bool DynamicStatus
        {
            get
            {
                return _dynamicStatus;
            }
            set
            {
                _dynamicStatus = value;
                cbDynamicStatus.Checked = value;
            }
        }

        private string _text = "";
        public string Caption
        {
            get
            {
                return this._text;
            }
            set
            {
                _text = value;
                // Caption sets only the text of the left box; the red box has no text.
                cbStaticStatus.Text = _text;

            }
        }

        public StatusControl()
		{
			// Dieser Aufruf ist für den Windows Form-Designer erforderlich.
			InitializeComponent();
		}

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Child components are released only on an explicit Dispose, not on the finalizer
			// path.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Komponenten-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.cbStaticStatus = new System.Windows.Forms.CheckBox();
			this.cbDynamicStatus = new System.Windows.Forms.CheckBox();

			this.cbStaticStatus.Size = new Size(52, 24);
			this.cbStaticStatus.Text = "Vial 1";

			this.cbDynamicStatus.BackColor = Color.Red;
			this.cbDynamicStatus.ForeColor = Color.Red;
			this.cbDynamicStatus.Location = new Point(52, 0);
			this.cbDynamicStatus.Size = new Size(20, 24);

			this.Controls.Add(this.cbDynamicStatus);
			this.Controls.Add(this.cbStaticStatus);

			this.Enabled = false;
			this.Size = new Size(72, 24);

		}
		#endregion
	}
}
