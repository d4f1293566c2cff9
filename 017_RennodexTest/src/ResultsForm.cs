/*
 * Fills the form with one read-only multiline text box with both scroll bars and no word wrap, so
 * each result line stays on one row.
 */
using System.Drawing;
using System.Windows.Forms;

namespace RennodexTest
{
	/// <summary>Shows the detector readings (Counts;mVolts;mAbs;Time lines) that Form1 puts in textBoxResults.</summary>
	public class ResultsForm : Form
	{
		public TextBox textBoxResults;

		public ResultsForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.textBoxResults = new TextBox();
			this.textBoxResults.Dock = DockStyle.Fill;
			this.textBoxResults.Multiline = true;
			this.textBoxResults.ReadOnly = true;
			this.textBoxResults.ScrollBars = ScrollBars.Both;
			this.textBoxResults.WordWrap = false;
			this.ClientSize = new Size(400, 480);
			this.Controls.Add(this.textBoxResults);
			this.Text = "Detector Signal";
		}
	}
}
