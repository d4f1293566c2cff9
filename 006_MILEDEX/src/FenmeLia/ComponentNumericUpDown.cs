using System.Windows.Forms;
using System.ComponentModel;

namespace FenmeLia
{
	/// <summary>
	/// Empty designer-created component; it only owns a container that Dispose releases.
	/// </summary>
	public class ComponentNumericUpDown : System.ComponentModel.Component
	{
		private IContainer components;

		public ComponentNumericUpDown()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Registering with the container lets the owning form dispose this component with its
		/// other components.
		/// </summary>
		public ComponentNumericUpDown(IContainer container)
		{
			container.Add(this);

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
