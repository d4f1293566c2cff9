/*
 * Lets a service user pick a curve and an analyte, fetches the curve's points from the view
 * controller when Show is pressed, and draws them as a line on a white panel. The curve can be
 * water values, calibration drift or one of four absorption curves. btnShow_Click turns the
 * returned points into the parallel arrays times and values and invalidates the panel.
 * panelGraph_Paint reads only those arrays, so a repaint never calls the controller again. Until
 * Show is first pressed both arrays are empty and the panel stays blank.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MILEDEX.ViewLibrary.DataClasses;
using MILEDEX.ViewLibrary.Enumerations;
using MILEDEX.ViewLibrary.Interfaces;
using MILEDEX.WinCEControls;

namespace MILEDEX.ServiceGUI_Rennodex
{
	/// <summary>
	/// The service curves of the Service page ("View curves"): the water values (in volt), the
	/// calibration factor drift of an analyte, or an absorption curve of an analyte (samples,
	/// control samples, low or high calibrator), drawn over time.
	/// </summary>
	public class FormServiceGraph : Form
	{
		/// <summary>
		/// Order matters: btnShow_Click treats index 0 as water values, index 1 as calibration
		/// drift, and indexes 2 to 5 as ABSORPTION_CURVES[index - 2].
		/// </summary>
		private static readonly string[] CURVES = { "Water values (V)", "Calibration drift",
			"Absorption: samples", "Absorption: control samples", "Absorption: calibrator low", "Absorption: calibrator high" };
		/// <summary>
		/// Same order as the four absorption entries of CURVES, so "Absorption: calibrator low"
		/// (index 4) maps to ABSORPTION_CURVES[2], CalibrationLow.
		/// </summary>
		private static readonly AbsorptionCurveEnum[] ABSORPTION_CURVES = { AbsorptionCurveEnum.MDSample,
			AbsorptionCurveEnum.ControlSamples, AbsorptionCurveEnum.CalibrationLow, AbsorptionCurveEnum.CalibrationHi };

		private IViewController theIViewController;
		private ComboBox cboCurve;
		private ComboBox cboAnalyte;
		private Panel panelGraph;
		private Label lblInfo;
		/// <summary>
		/// times and values always have the same length, and index i of both is one point;
		/// btnShow_Click replaces them together.
		/// </summary>
		private DateTime[] times = new DateTime[0];
		private double[] values = new double[0];

		public FormServiceGraph(IViewController aIViewController)
		{
			theIViewController = aIViewController;
			BackColor = Color.DarkGray;
			FormBorderStyle = FormBorderStyle.None;
			StartPosition = FormStartPosition.Manual;
			Bounds = new Rectangle(0, 32, 800, 536);
			Text = "Service curves";
			cboCurve = AddCombo(8, 180, CURVES);
			// The analyte list comes from the controller; if it is empty, nothing is preselected
			// and SelectedItem stays null.
			cboAnalyte = AddCombo(200, 120, theIViewController.GetAllAnalyteCodes());
			lblInfo = new Label();
			lblInfo.Bounds = new Rectangle(328, 12, 280, 20);
			Controls.Add(lblInfo);
			AddButton("Show", 616, new EventHandler(btnShow_Click));
			AddButton("Close", 704, delegate { Close(); });
			panelGraph = new Panel();
			panelGraph.BackColor = Color.White;
			panelGraph.Bounds = new Rectangle(8, 44, 784, 484);
			panelGraph.Paint += new PaintEventHandler(panelGraph_Paint);
			Controls.Add(panelGraph);
		}

		private ComboBox AddCombo(int x, int width, object[] items)
		{
			ComboBox combo = new ComboBox();
			combo.DropDownStyle = ComboBoxStyle.DropDownList;
			combo.Bounds = new Rectangle(x, 8, width, 28);
			combo.Items.AddRange(items);
			// Preselecting the first item keeps SelectedIndex from being -1 for a non-empty list,
			// and btnShow_Click uses that index directly.
			if (combo.Items.Count > 0)
				combo.SelectedIndex = 0;
			Controls.Add(combo);
			return combo;
		}

		private void AddButton(string text, int x, EventHandler click)
		{
			ColoredButton button = new ColoredButton();
			button.BackColor = Color.CadetBlue;
			button.DrawStyle = DrawStyleEnum.Image;
			button.Font = new Font("Arial", 12F, FontStyle.Bold);
			button.Bounds = new Rectangle(x, 6, 80, 30);
			button.Text = text;
			button.Type = KeyType.Normal;
			button.Click += click;
			Controls.Add(button);
		}

		/// <summary>Fetches the chosen curve from the core, sorted by time.</summary>
		private void btnShow_Click(object sender, EventArgs e)
		{
			string analyteCode = cboAnalyte.SelectedItem as string;
			ServiceCurvePoint[] points;
			if (cboCurve.SelectedIndex == 0)
				points = theIViewController.GetWaterValues(true, true, true);
			else if (cboCurve.SelectedIndex == 1)
				points = theIViewController.GetCalibrationDrift(analyteCode);
			else
			{
				ResidualData[] residuals;
				points = theIViewController.GetAbsorptionCurve(ABSORPTION_CURVES[cboCurve.SelectedIndex - 2], analyteCode, 0, out residuals);
			}
			// Sorting comes before the split into times and values, so x positions in
			// panelGraph_Paint grow from left to right and DrawLines joins neighbours in time.
			Array.Sort(points);
			times = new DateTime[points.Length];
			values = new double[points.Length];
			for (int i = 0; i < points.Length; i++)
			{
				times[i] = points[i].theTime;
				// The plotted value depends on the runtime type of each point: volts for
				// WaterValueData, the factor for CalibrationFactor, and absorbance for anything
				// else, which is cast to AbsorptionData.
				values[i] = points[i] is WaterValueData ? ((WaterValueData)points[i]).theWaterValueInVolt
					: points[i] is CalibrationFactor ? ((CalibrationFactor)points[i]).theCalibrationFactor
					: ((AbsorptionData)points[i]).AbsorbanceValue;
			}
			lblInfo.Text = string.Format("{0} points", points.Length);
			panelGraph.Invalidate();
		}

		/// <summary>Value over time, scaled to the panel, with the first/last time and min/max value.</summary>
		private void panelGraph_Paint(object sender, PaintEventArgs e)
		{
			// Nothing is drawn before the first Show or when the curve had no points; this also
			// guards the values[0] and times[0] reads below.
			if (values.Length == 0)
				return;
			double min = values[0], max = values[0];
			foreach (double v in values)
			{
				min = Math.Min(min, v);
				max = Math.Max(max, v);
			}
			// A flat curve (max == min) uses range 1, so every point lands on the bottom edge
			// instead of dividing by zero.
			double range = max > min ? max - min : 1;
			// span is at least one second, so a single point, or points all at the same time, sit
			// at the left edge.
			double span = Math.Max(1, (times[times.Length - 1] - times[0]).TotalSeconds);
			// Leaves 60 pixels on the left for the value labels and 30 below for the time labels;
			// with the 784 x 484 panel the area is 704 x 444 starting at (60, 10).
			Rectangle area = new Rectangle(60, 10, panelGraph.Width - 80, panelGraph.Height - 40);
			PointF[] line = new PointF[values.Length];
			for (int i = 0; i < values.Length; i++)
			{
				// x grows with elapsed time and y falls as the value rises: with min 2, max 5 and
				// height 444, value 5 maps to Bottom - 444 (the top) and value 3.5 to Bottom -
				// 222.
				line[i] = new PointF(area.Left + (float)((times[i] - times[0]).TotalSeconds / span * area.Width),
					area.Bottom - (float)((values[i] - min) / range * area.Height));
				e.Graphics.FillRectangle(Brushes.Blue, line[i].X - 2, line[i].Y - 2, 4, 4);
			}
			// DrawLines needs at least two points; a single point shows only as its square.
			if (line.Length > 1)
				e.Graphics.DrawLines(Pens.Blue, line);
			e.Graphics.DrawRectangle(Pens.Black, area);
			e.Graphics.DrawString(max.ToString("g4"), Font, Brushes.Black, 2, area.Top);
			e.Graphics.DrawString(min.ToString("g4"), Font, Brushes.Black, 2, area.Bottom - 12);
			e.Graphics.DrawString(times[0].ToString("g"), Font, Brushes.Black, area.Left, area.Bottom + 4);
			// The last time is drawn 110 pixels left of the right edge so its text is not cut off
			// at the panel border.
			e.Graphics.DrawString(times[times.Length - 1].ToString("g"), Font, Brushes.Black, area.Right - 110, area.Bottom + 4);
		}
	}
}
