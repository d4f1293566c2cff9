/*
 * Reads a batch of detector samples through a GetMeasurementCommand. On success it streams them as
 * tab-separated lines over a TCP dispatcher, then shows them as semicolon-separated rows in a
 * modal ResultsForm. On failure only a message box with the return code's name is shown.
 */
using System;
using System.Resources;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace RennodexTest
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public partial class Form1 : System.Windows.Forms.Form
	{
		#region Detector signal
		public partial class DetectorSignal
		{
			public static void GetDetectorSignal()
			{
				MILEDEX.Commands.GetMeasurementCommand mc = new MILEDEX.Commands.GetMeasurementCommand ();
				mc.NoOfReadings = NR_OF_READINGS;
				mc.Values = new uint [NR_OF_READINGS];
				mc.Times = new uint [NR_OF_READINGS];
				Form1.DoRunCommand(mc);
				if (mc.errorcode == 0)
				{
					// The dispatcher is created and given its remote host only once, on the first
					// successful read, and is reused on later calls.
					if (dc == null)
					{
						dc = new MILEDEX.Common.TcpDataDispatchCentral();
						dc.SetRemoteHost ("testbench.example", 12000,
							String.Format ("RennodexTest connected {0}\r\n", DateTime.Now.ToString ()));
					}
					dc.SendText ("mVolt\tCounts\tmsec\r\n", 0);
					double val = 0, result;
					uint t0 = 0, t = 0;
					ResultsForm aRForm;
					for (int i=0; i<mc.Values.GetLength(0); i++)
					{
						val = CA.DoubleFromDetector(mc.Values[i]);
						// save with four decimals
						val = System.Math.Round(val * 10000) / 10000;
						if (t0 == 0)
						{
							t0 = mc.Times[0];
						}
						// Times are made relative to the first sample: raw times 1000 and 1250
						// give 0 and 250.
						t = mc.Times[i] - t0; 
						dc.SendText(String.Format("{0:F4}\t{1}\t{2}\r\n", val.ToString(), mc.Values[i].ToString(), t.ToString()), 0);
					}
					dc.SendText("End of transfer\r\n", 0);

					aRForm = new ResultsForm();
					aRForm.textBoxResults.Text = "Counts;mVolts;mAbs;Time\r\n";
					
					for (int i=0; i<mc.Values.GetLength(0); i++)
						{
						t = mc.Times[i] - mc.Times[0]; 
						// Converts counts to volts, then to millivolts, which are printed with two
						// decimals.
						result = RennodexAdapter.CoreAdapter.VoltFromADCounts(mc.Values[i]) * 1000;
						// Only the VIS, UV and Black filters add a row. VIS passes a different
						// RecalcAD constant from UV and Black, which share one. Any other filter
						// leaves the form showing only the header.
						if (currentFilter == MILEDEX.Commands.WavelengthNames.WavelengthVIS)
						{
							aRForm.textBoxResults.Text = aRForm.textBoxResults.Text +
								mc.Values[i].ToString() + ";" +
								result.ToString("F2") + ";" +
								RecalcAD(2103976, mc.Values[i]) + ";" +
								t.ToString() + "\r\n";
						}
						if (currentFilter == MILEDEX.Commands.WavelengthNames.WavelengthUV)
						{
							aRForm.textBoxResults.Text = aRForm.textBoxResults.Text +
								mc.Values[i].ToString() + ";" +
								result.ToString("F2") + ";" +
								RecalcAD(1782546, mc.Values[i]) + ";" +
								t.ToString() + "\r\n";
						}
						if (currentFilter == MILEDEX.Commands.WavelengthNames.WavelengthBlack)
						{
							aRForm.textBoxResults.Text = aRForm.textBoxResults.Text +
								mc.Values[i].ToString() + ";" +
								result.ToString("F2") + ";" +
								RecalcAD(1782546, mc.Values[i]) + ";" +
								t.ToString() + "\r\n";
						}
					}
					aRForm.ShowDialog();
					aRForm.Dispose();
					aRForm = null;
					return;
				}
				System.Windows.Forms.MessageBox.Show (((TalnoVex.ReturnCode) (mc.errorcode)).ToString (),
					"Detector Signal error");
			}// GetDetectorSignal
		}// DetectorSignal
		#endregion
	}
}
