/*
 * Drives the instrument's actuators: the pipetting and wash syringes, the waste pump, the reagent
 * rack and the vial rack. Each action builds a MILEDEX command object, fills it from the shared
 * static speed and ramp fields, runs it through Form1.RunCommand, then passes the error code to
 * CheckError or shows it in a message box. The nested classes keep their state in static fields,
 * including the form reference that their constructors set. Their static methods use that
 * reference to make UI updates through Invoke, so each class must be constructed before those
 * methods run. Button handlers start homing and pumping on new threads. The form also hosts bench
 * tools: an RS232 echo check on COM1, macro recording, remote host connection, XZ gear
 * reinitialization, an on-screen keyboard, and pinning the window at the screen origin.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Data;
using System.Diagnostics;
using System.Text;

using System.IO.Ports;
using MILEDEX;
using MILEDEX.Printer.XE_50;
using MILEDEX.Commands;
using Microsoft.Win32;
using TalnoVex;

/// <summary>
/// This code is very, very dirty.
/// Do not hesitate to refactor or move it if you find the opportunity
/// </summary>

namespace RennodexTest
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public partial class Form1 : System.Windows.Forms.Form
	{
		public static uint SyrSyringeSize = 500;

		public static uint LCDBacklight = 0;

		/// <summary>
		/// The nested classes read these shared speed and ramp values when they fill each command.
		/// Aspirate, Dispense and btnSetXZGear_Click overwrite speedSyr, rampSyr and
		/// speedReagentRack at run time, so later commands use whatever values were set last.
		/// </summary>
		public static uint speedZ = 800;
		public static uint speedX = 900;
		public static uint speedSyr = 567;
		public static uint speedWash = 945;
		public static uint speedVialRack = 500;
		public static uint speedReagentRack = 500;
		public static uint rampVialRack = 10000;

		public static uint rampReagentRack = 10000;
		public static uint speedWaste = 80;

		public static uint rampZ = 10000;

		public static uint rampX = 10000;
		public static uint rampSyr = 7000;
		public static uint rampWash = 7000;

		public static WavelengthNames currentFilter = MILEDEX.Commands.WavelengthNames.WavelengthVIS;

		/// <summary>
		/// When false, RedAlert and ResetRedAlert skip their UI calls entirely, so alerts can be
		/// switched off without touching the syringe methods.
		/// </summary>
		public static bool useRedAlert = true;

		public class Syringe
		{
			/// <summary>
			/// These fields are static, so every Syringe instance shares them. steps must be set
			/// before Aspirate or Dispense, which send whatever count is current.
			/// </summary>
			private static uint _steps;
			private static double _position;
			public enum AlertPanelSyringe
			{
				Syringe = 0,
				WashSyringe = 1,
				Both = 2
			}
			/// <summary>
			/// Set by the constructor and used by RedAlert, ResetRedAlert and the Position setter.
			/// It stays null until a Syringe is constructed, and WashSyringe's alerts also go
			/// through it.
			/// </summary>
			public static Form1 theForm;

			public Syringe(Form1 aForm)
			{
				theForm = aForm;
			}
			
			/// <summary>
			/// Maps the panel to the code that UpdateRedAlertSyringe receives. Only one of the
			/// three comparisons holds, so Syringe gives 1+0+0 = 1, WashSyringe gives 0+2+0 = 2 and
			/// Both gives 0+0+3 = 3. Invoke runs the update on the form's UI thread and waits for
			/// it to finish.
			/// </summary>
			public static void RedAlert(AlertPanelSyringe alertPanel)
			{
				if(useRedAlert)
				{
					theForm.Invoke(new UpdateRedAlertSyringeDelegate(theForm.UpdateRedAlertSyringe),
						new object[]{(alertPanel==AlertPanelSyringe.Syringe?1:0)+(alertPanel==AlertPanelSyringe.WashSyringe?2:0)+(alertPanel==AlertPanelSyringe.Both?3:0), true});
				}
			}
			/// <summary>
			/// Clears with code 3, the same code Both uses, so a single call turns off whichever
			/// panel RedAlert lit.
			/// </summary>
			public static void ResetRedAlert()
			{
				if(useRedAlert)
				{
					theForm.Invoke(new UpdateRedAlertSyringeDelegate(theForm.UpdateRedAlertSyringe),
						new object[]{3, false});
				}
			}

			public static uint steps
			{
				get
				{
					return _steps;
				}
				set
				{
					_steps = value;
				}
			}
			public static double Position
			{
				get
				{
					return _position;
				}
				// The value is stored before the form is invoked, so UpdateSyringePosition sees
				// the new value. The caller waits until the UI thread has shown it.
				set
				{
					_position = value;
					theForm.Invoke(new UpdateSyringePositionDelegate(theForm.UpdateSyringePosition),
						new object[]{_position});
				}
			}

			/// <summary>
			/// Every syringe action follows one order: light the alert, run the command with the
			/// syringe speed and ramp, hand its error code to CheckError, report the motor
			/// position, then clear the alert.
			/// </summary>
			public static void GoToHomeSyr()
			{
				RedAlert(AlertPanelSyringe.Syringe);
				MILEDEX.Commands.GoToHomeSyringeCommand c = new MILEDEX.Commands.GoToHomeSyringeCommand();

				c.Speed = speedSyr;
				c.Ramp = rampSyr;
				c.theSyringeMotor = SyringeMotor.pipettingSyringe;
				Form1.RunCommand(c);
				Form1.CheckError(Motors.PipettingSyringeMotor, (ReturnCode)c.errorcode, "Syringe Home error");
				ReportPosition(Motors.PipettingSyringeMotor);
				ResetRedAlert();
			}

			/// <summary>
			/// Sends the shared steps count unchanged. Callers such as Form1.Aspirate convert a
			/// volume to steps first.
			/// </summary>
			public static void Aspirate()
			{
				RedAlert(AlertPanelSyringe.Syringe);
				AspirateCommand c = new AspirateCommand();
				c.Ramp = rampSyr;
				c.Speed = speedSyr;
				c.Steps = steps;
				c.theSyringeMotor = SyringeMotor.pipettingSyringe;
				Form1.RunCommand(c);
				Form1.CheckError(Motors.PipettingSyringeMotor, (ReturnCode)c.errorcode, "Syringe Aspirate error");
				ReportPosition(Motors.PipettingSyringeMotor);
				ResetRedAlert();
			}

			/// <summary>
			/// Works like Aspirate but uses DispenseCommand. Both read steps, so a dispense that
			/// follows an aspirate with no change to steps moves the same number of steps.
			/// </summary>
			public static void Dispense()
			{
				RedAlert(AlertPanelSyringe.Syringe);
				MILEDEX.Commands.DispenseCommand dispenseCommand = new DispenseCommand();
				dispenseCommand.Ramp = rampSyr;
				dispenseCommand.Speed = speedSyr;
				dispenseCommand.Steps = steps;
				dispenseCommand.theSyringeMotor = SyringeMotor.pipettingSyringe;
				Form1.RunCommand(dispenseCommand);
				Form1.CheckError(Motors.PipettingSyringeMotor, (ReturnCode)dispenseCommand.errorcode, "Syringe Dispense error");
				ReportPosition(Motors.PipettingSyringeMotor);
				ResetRedAlert();
			}
		}

		/// <summary>
		/// Mirrors Syringe for the wash syringe motor, using speedWash and rampWash. Its alerts go
		/// through Syringe.RedAlert with the WashSyringe panel, so they depend on Syringe.theForm
		/// being set.
		/// </summary>
		public class WashSyringe
		{
			private static uint _steps;
			public static Form1 theForm;

			public WashSyringe(Form1 aForm)
			{
				theForm = aForm;
			}

			public static uint steps
			{
				get
				{
					return _steps;
				}
				set
				{
					_steps = value;
				}
			}

			public static void GoToHomeWashSyr()
			{
				Syringe.RedAlert(Syringe.AlertPanelSyringe.WashSyringe);
				MILEDEX.Commands.GoToHomeSyringeCommand c = new MILEDEX.Commands.GoToHomeSyringeCommand();
				c.Speed = speedWash;
				c.Ramp = rampWash;
				c.theSyringeMotor = SyringeMotor.washSyringe;
				Form1.RunCommand(c);
				Form1.CheckError(Motors.WashSyringeMotor, (ReturnCode)c.errorcode, "Wash Home error");
				ReportPosition(Motors.WashSyringeMotor);
				Syringe.ResetRedAlert();
			}

			public static void Aspirate()
			{
				Syringe.RedAlert(Syringe.AlertPanelSyringe.WashSyringe);
				AspirateCommand c = new AspirateCommand();
				c.Ramp = rampWash;
				c.Speed = speedWash;
				c.Steps = steps;
				c.theSyringeMotor = SyringeMotor.washSyringe;
				Form1.RunCommand(c);
				Form1.CheckError(Motors.WashSyringeMotor, (ReturnCode)c.errorcode, "Wash Aspirate error");
				ReportPosition(Motors.WashSyringeMotor);
				Syringe.ResetRedAlert();
			}

			public static void Dispense()
			{
				Syringe.RedAlert(Syringe.AlertPanelSyringe.WashSyringe);
				DispenseCommand c = new DispenseCommand();
				c.Ramp = rampWash;
				c.Speed = speedWash;
				c.Steps = steps;
				c.theSyringeMotor = SyringeMotor.washSyringe;
				Form1.RunCommand(c);
				Form1.CheckError(Motors.WashSyringeMotor, (ReturnCode)c.errorcode, "Wash Dispense error");
				ReportPosition(Motors.WashSyringeMotor);
				Syringe.ResetRedAlert();
			}

			public static void AspirateToReducePlay()
			{
			}
		}

		public class WashWasteMotor
		{
			private static uint _steps = 300;
			public static uint Steps
			{
				get
				{
					return _steps;
				}
				set
				{
					_steps = value;
				}
			}

			public WashWasteMotor()
			{
			}

			/// <summary>
			/// Uses a fixed ramp of 500 and the shared speedWaste. A non-zero error code is only
			/// shown in a message box, so the caller carries on regardless.
			/// </summary>
			public void DoPump()
			{
				MILEDEX.Commands.RunWastePumpCommand runWashWasteCommand = new RunWastePumpCommand();
				runWashWasteCommand.Ramp = 500;
				runWashWasteCommand.Speed = speedWaste;
				Form1.RunCommand(runWashWasteCommand);
				if (runWashWasteCommand.errorcode != (uint)TalnoVex.ReturnCode.NO_ERROR)
				{
					MessageBox.Show(string.Format("Waste pump gave error code {0}", runWashWasteCommand.errorcode));
				}
			}
		}

		public class RackMotor
		{
			/// <summary>
			/// Set by the constructor. Mix needs it for its UI updates, so a RackMotor must be
			/// constructed before Mix runs.
			/// </summary>
			private static Form1 myForm;
			/// <summary>
			/// Records where rack 1 was last sent: 1 for analysis and home, 2 for load, 3 for mix.
			/// It is written even after a failed move, once the message box has been closed.
			/// </summary>
			private static uint Position;
			private static bool _IsMixing;
			public static bool IsMixing
			{
				get
				{
					return _IsMixing;
				}
				set
				{
					_IsMixing = value;
				}
			}
			
			/// <summary>
			/// Homes with MovementDirection.DirectionReaMotor and then sets Position to 1, the same value
			/// MoveToAnalysisPosition records. A failed command still sets Position, after the
			/// message box is closed.
			/// </summary>
			public static void GoToHome()
			{
				MILEDEX.Commands.GoToHomeCannulaCommand command = new GoToHomeCannulaCommand();
				command.direction = MovementDirection.DirectionReaMotor;
				command.Ramp = rampReagentRack;
				command.Speed = speedReagentRack;
				Form1.RunCommand(command);
				if (command.errorcode != (UInt32)ReturnCode.NO_ERROR)
				{
					MessageBox.Show(((ReturnCode)command.errorcode).ToString(), "Reagent Rack to Analysis Position error");
				}
				Form1.RunCommand(new GetBinaryInCommand());
				Position = 1;
			}
			public static void MoveToAnalysisPosition()
			{
				MILEDEX.Commands.MoveRackCommand command = new MoveRackCommand();
				command.RackNo = 1;
				command.Speed = speedReagentRack;
				command.Ramp = rampReagentRack;
				command.theRackPosition = MILEDEX.Common.RackPosition_enum.analysis_position;
				Form1.RunCommand(command);
				if (command.errorcode != (UInt32)ReturnCode.NO_ERROR)
				{
					MessageBox.Show(((ReturnCode)command.errorcode).ToString(), "Reagent Rack to Analysis Position error");
				}

				// Runs GetBinaryInCommand after reaching analysis. The load and mix moves skip
				// this read.
				Form1.RunCommand(new GetBinaryInCommand());
				Position = 1;
			}

			public static void MoveToLoadPosition()
			{
				MILEDEX.Commands.MoveRackCommand command = new MoveRackCommand();
				command.RackNo = 1;
				command.Speed = speedReagentRack;
				command.Ramp = rampReagentRack;
				command.theRackPosition = MILEDEX.Common.RackPosition_enum.load_position;
				Form1.RunCommand(command);
				if (command.errorcode != (UInt32)ReturnCode.NO_ERROR)
				{
					MessageBox.Show(((ReturnCode)command.errorcode).ToString(), "Reagent Rack to Load Position error");
				}
				Position = 2;
			}

			public static void MoveToMixPosition()
			{
				MILEDEX.Commands.MoveRackCommand command = new MoveRackCommand();
				command.RackNo = 1;
				command.Speed = speedReagentRack;
				command.Ramp = rampReagentRack;
				command.theRackPosition = MILEDEX.Common.RackPosition_enum.mix_position;
				Form1.RunCommand(command);
				if (command.errorcode != (UInt32)ReturnCode.NO_ERROR)
				{
					MessageBox.Show(((ReturnCode)command.errorcode).ToString(), "Reagent Rack to Mix Position error");
				}
				Position = 3;
			}

			/// <summary>
			/// Starts at analysis, then makes five mix/analysis round trips, 1 + 5×2 = 11 moves in
			/// all, and ends at analysis. After each move UpdateMixControls receives true at
			/// analysis and false at mix. A failed move only shows a message box, so the loop
			/// continues. IsMixing stays true for the whole sequence.
			/// </summary>
			public static void Mix()
			{
				IsMixing = true;
				MoveToAnalysisPosition();
				myForm.Invoke(new UpdateMixDelegate(myForm.UpdateMixControls), new object[] {true});
				// Thread.Sleep(1) gives up the rest of the time slice between moves.
				Thread.Sleep(1);

				for (int i=0;i<5;i++)
				{
					MoveToMixPosition();
					myForm.Invoke(new UpdateMixDelegate(myForm.UpdateMixControls), new object[] {false});
					Thread.Sleep(1);
					MoveToAnalysisPosition();
					myForm.Invoke(new UpdateMixDelegate(myForm.UpdateMixControls), new object[] {true});
					Thread.Sleep(1);
				}
				IsMixing = false;
			}
			public RackMotor(Form1 aForm)
			{
				myForm = aForm;
			}
		}

		/// <summary>
		/// Drives rack 2 with speedVialRack and rampVialRack. Unlike RackMotor, it keeps no record
		/// of its position.
		/// </summary>
		public class VialMotor
		{
			private static Form1 myForm;

			public static void MoveToLockPosition()
			{
				MILEDEX.Commands.MoveRackCommand command = new MoveRackCommand();
				command.RackNo = 2;
				command.Speed = speedVialRack;
				command.Ramp = rampVialRack;
				command.theRackPosition = MILEDEX.Common.RackPosition_enum.lock_position;
				Form1.RunCommand(command);
				if (command.errorcode != (UInt32)ReturnCode.NO_ERROR)
				{
					MessageBox.Show(((ReturnCode)command.errorcode).ToString(), "Vials to Lock Position error");
				}
			}

			public static void MoveToLoadPosition()
			{
				MILEDEX.Commands.MoveRackCommand command = new MoveRackCommand();
				command.RackNo = 2;
				command.Speed = speedVialRack;
				command.Ramp = rampVialRack;
				command.theRackPosition = MILEDEX.Common.RackPosition_enum.load_position;
				Form1.RunCommand(command);
				if (command.errorcode != (UInt32)ReturnCode.NO_ERROR)
				{
					MessageBox.Show(((ReturnCode)command.errorcode).ToString(), "Vials to Load Position error");
				}
			}

			public static void MoveToAnalysisPosition()
			{
				MILEDEX.Commands.MoveRackCommand command = new MoveRackCommand();
				command.RackNo = 2;
				command.Speed = speedVialRack;
				command.Ramp = rampVialRack;
				command.theRackPosition = MILEDEX.Common.RackPosition_enum.analysis_position;
				Form1.RunCommand(command);
				if (command.errorcode != (UInt32)ReturnCode.NO_ERROR)
				{
					MessageBox.Show(((ReturnCode)command.errorcode).ToString(), "Vials to Analysis Position error");
				}

				// First shows the change pattern returned by the move. It then queries vial status
				// for reagent set 2 and shows that result as the static pattern. Both updates run
				// on the UI thread through Invoke, so myForm must already be set by the
				// constructor.
				myForm.Invoke(new UpdateStatusControlVialsDelegate(myForm.UpdateStatusControlVialsDynamic),
						new object[]{command.ChangeNotificationPattern});
				
				GetVialStatusCommand command2 = new GetVialStatusCommand();
				command2.ReagentSet = 2;
				Form1.RunCommand(command2);
				myForm.Invoke(new UpdateStatusControlVialsDelegate(myForm.UpdateStatusControlVialsStatic),
				new object[]{command2.StatusPattern});				
			}
				
			public static void GoToHome()
			{
				MILEDEX.Commands.GoToHomeCannulaCommand command = new GoToHomeCannulaCommand();
				// Homes in the hatch motor direction, where RackMotor.GoToHome uses the reagent
				// motor direction with the same command type.
				command.direction = MovementDirection.DirectionHatchMotor;
				command.Ramp = rampVialRack;
				command.Speed = speedVialRack;
				Form1.RunCommand(command);
				if (command.errorcode != (UInt32)ReturnCode.NO_ERROR)
				{
					MessageBox.Show(((ReturnCode)command.errorcode).ToString(), "Vial/Hatch home - position error");
				}
			}
			public VialMotor(Form1 aForm)
			{
				myForm = aForm;
			}
		}

		public partial class DetectorSignal
		{
			private const int NR_OF_READINGS = 240;
		}

		private static int defaultBaudRate = 460800;

		private static	bool automatedTest = false;

		public static bool autoStart = false;
		public static bool autoTestPicture = false;
		public static int interval = 43230;
		public static string Device = "SMD";
		public static string MainBoard = "";
		public static string Detector = "Battery";
		public static int playInterval = 60;
		private static DateTime programStartTime = DateTime.MinValue;
  		private static bool runningMacro = false;
		private static int cycles = 0;
		internal static string MacroString = "";
		private static object OnlyOneStepperMotorAtTheTimeConstraint = new object();

		/// <summary>
		/// Stores speed and ramp in the shared static fields, where they stay in force for later
		/// syringe commands. The volume is multiplied by MotorFactorSyr and cast to uint to give
		/// steps, then Syringe.Aspirate runs on the calling thread.
		/// </summary>
		public void Aspirate(uint speed, uint ramp, uint volume)
		{
			speedSyr = speed;
			rampSyr = ramp;
			Syringe.steps = (uint)(volume*MotorFactorSyr);
			Syringe.Aspirate();
		}

		/// <summary>
		/// Uses the same conversion as Aspirate. Afterwards the static speedSyr and rampSyr keep
		/// the values passed here.
		/// </summary>
		public void Dispense(uint speed, uint ramp, uint volume)
		{
			speedSyr = speed;
			rampSyr = ramp;
			Syringe.steps = (uint)(volume*MotorFactorSyr);
			Syringe.Dispense();
		}

		/// <summary>
		/// Reuses one valve command and toggles loadingWashSyringe. It is true while the wash
		/// syringe aspirates the volume from numericUpDownWashPumpVolume, false while the syringe
		/// homes, then true again. The waste pump is then started on its own thread, and the method
		/// returns without waiting for it.
		/// </summary>
		public void Flush()
		{
			SetWashValveCommand valveCommand = new SetWashValveCommand();
			valveCommand.loadingWashSyringe = true;
			DoRunCommand(valveCommand);
			WashSyringe.steps = (uint)((double)numericUpDownWashPumpVolume.Value*MotorFactorWash);
			WashSyringe.Aspirate();
			valveCommand.loadingWashSyringe = false;
			DoRunCommand(valveCommand);
			WashSyringe.GoToHomeWashSyr();
			valveCommand.loadingWashSyringe = true;
			DoRunCommand(valveCommand);

			RunWastePump();
		}

		/// <summary>
		/// Each call creates and starts a new thread and overwrites threadWashWasteMotor, so
		/// earlier pump threads keep running. DoPump's error message box is shown from that thread.
		/// </summary>
		public void RunWastePump()
		{
			threadWashWasteMotor = new Thread(new ThreadStart(washWasteMotor.DoPump));
			threadWashWasteMotor.Start();
		}

		private void buttonRecordMacro_Click(object sender, System.EventArgs e)
		{
			// timer1 takes the value RecordingMacro had before the toggle, so the timer is
			// switched off when recording starts and back on when it stops. While recording, the
			// panel is red and play is disabled.
			timer1.Enabled = RecordingMacro;
			Form1.RecordingMacro = !Form1.RecordingMacro;
			this.panelRecordMacro.BackColor = RecordingMacro?Color.Red:Color.Silver;
			this.buttonPlayMacro.Enabled = !RecordingMacro;
		}

		private void buttonPlayMacro_Click(object sender, System.EventArgs e)
		{
			PlayMacro();
		}

		/// <summary>
		/// The four SetIdle handlers differ only in the motor they put in MotorSetIdleCommand: Z,
		/// X, vial holder or reagent holder.
		/// </summary>
		private void buttonZSetIdle_Click(object sender, System.EventArgs e)
		{
			MILEDEX.Commands.MotorSetIdleCommand command = new MotorSetIdleCommand();
			command.motor = Motors.DirectionZMotor;
			DoRunCommand(command);
		}

		private void buttonXSetIdle_Click(object sender, System.EventArgs e)
		{
			MILEDEX.Commands.MotorSetIdleCommand command = new MotorSetIdleCommand();
			command.motor = Motors.DirectionXMotor;
			DoRunCommand(command);
		}

		private void buttonVialSetIdle_Click(object sender, System.EventArgs e)
		{
			MILEDEX.Commands.MotorSetIdleCommand command = new MotorSetIdleCommand();
			command.motor = Motors.VialHolderMotor;
			DoRunCommand(command);		
		}

		private void buttonReagentSetIdle_Click(object sender, System.EventArgs e)
		{
			MILEDEX.Commands.MotorSetIdleCommand command = new MotorSetIdleCommand();
			command.motor = Motors.ReagentHolderMotor;
			DoRunCommand(command);		
		}

		/// <summary>
		/// Runs on the serial port's event thread each time data arrives. Text collects in
		/// CommBuffer until a newline appears; the port is then disposed and the whole buffer is
		/// compared with ATestString. The ASCII round trip turns any non-ASCII character into '?',
		/// and extra bytes in the same read make the comparison fail. CommBuffer is cleared so the
		/// next test starts empty.
		/// </summary>
		private void comm_OnComm(object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
		{   
			Byte[] data;
			data = new ASCIIEncoding().GetBytes (comm.ReadExisting());   
			CommBuffer += new ASCIIEncoding().GetString(data,0,data.Length);
			if (CommBuffer.IndexOf('\n') >= 0)
			{
				comm.Dispose();
				comm = null;
				if (CommBuffer == ATestString)
				{
					MessageBox.Show("RS232 port OK");
				}
				else
				{
					MessageBox.Show(string.Format("Error in RS232 port. {0} received as {1}", ATestString, CommBuffer));
				}
				CommBuffer="";
			}
		}

		/// <summary>
		/// Disposes any earlier port, then opens COM1 at 38400 baud with 8 data bits, no parity,
		/// one stop bit and no handshake, and raises RTS and DTR. The handler is attached before
		/// Open, and the test string is written last; comm_OnComm reports the result.
		/// </summary>
		private void buttonRS232Test_Click(object sender, System.EventArgs e)
		{
			if (comm!=null)
			{
				comm.Dispose();
			}
			comm = new System.IO.Ports.SerialPort("COM1:");   
			comm.Handshake = Handshake.None;   
			comm.BaudRate = 38400;  
			comm.DataBits = 8;   
			comm.Parity = Parity.None;   
			comm.StopBits = StopBits.One;   
			comm.RtsEnable = true;   
			comm.DtrEnable = true;  
			comm.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(comm_OnComm);  
			RS232DateTime = DateTime.Now;
			comm.Open();

			Byte[] buf = new ASCIIEncoding().GetBytes (ATestString); 
			comm.Write(buf, 0, buf.Length);
		}

		private void buttonResetPrinter_Click(object sender, System.EventArgs e)
		{
			printer.ResetDTR();
		}

		private void buttonResetRTS_Click(object sender, System.EventArgs e)
		{
			printer.ResetRTS();
		}

		private void checkBoxDTR_Click(object sender, System.EventArgs e)
		{

		}

		private void checkBoxRTS_Click(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// Runs on every focus event, so programStartTime holds the last time focus arrived. In
		/// test mode the suffix is appended to the title each time.
		/// </summary>
		private void Form1_GotFocus(object sender, System.EventArgs e)
		{
			programStartTime = DateTime.Now;
			if(automatedTest)
			{
				Text += " - TEST MODE";
			}
		}

		/// <summary>
		/// Homing runs on a new thread so the UI keeps responding. VialMotor shows its errors in
		/// message boxes from that thread.
		/// </summary>
		private void btnVialRackHome_Click(object sender, System.EventArgs e)
		{
		
			threadVialsMotor = new Thread(new ThreadStart(VialMotor.GoToHome));
			threadVialsMotor.Start();
		}

		/// <summary>
		/// Same pattern for the reagent rack. RackMotor.GoToHome sets its Position to 1 when it
		/// finishes.
		/// </summary>
		private void btnReagentHome_Click(object sender, System.EventArgs e)
		{

			threadReagentRackMotor = new Thread(new ThreadStart(RackMotor.GoToHome));
			threadReagentRackMotor.Start();
		}

		/// <summary>
		/// Maps bottle numbers 1 to 8 to the reagent vial controls; any other number gives null.
		/// </summary>
		private MILEDEX.WinCEControls.ReagentVialStatus GetReagentVial(int bottleNr)
		{
			switch(bottleNr)
			{
				case 1: 
					return this.reagentVialStatus1;
				case 2: 
					return this.reagentVialStatus2;
				case 3: 
					return this.reagentVialStatus3;
				case 4: 
					return this.reagentVialStatus4;
				case 5: 
					return this.reagentVialStatus5;
				case 6: 
					return this.reagentVialStatus6;
				case 7: 
					return this.reagentVialStatus7;
				case 8: 
					return this.reagentVialStatus8;
			}
			return null;
		}

		/// <summary>
		/// Maps positions 1 to 16 to the vial controls; any other number gives null.
		/// </summary>
		public MILEDEX.WinCEControls.VialStatus FindVialStatus(int vialPosition)
		{
			switch(vialPosition)
			{
				case 1: 
					return this.vialStatus1;
				case 2: 
					return this.vialStatus2;
				case 3: 
					return this.vialStatus3;
				case 4: 
					return this.vialStatus4;
				case 5: 
					return this.vialStatus5;
				case 6: 
					return this.vialStatus6;
				case 7: 
					return this.vialStatus7;
				case 8: 
					return this.vialStatus8;
				case 9: 
					return this.vialStatus9;
				case 10: 
					return this.vialStatus10;
				case 11: 
					return this.vialStatus11;
				case 12: 
					return this.vialStatus12;
				case 13: 
					return this.vialStatus13;
				case 14: 
					return this.vialStatus14;
				case 15: 
					return this.vialStatus15;
				case 16: 
					return this.vialStatus16;
			}
			return null;
		}

		/// <summary>
		/// Acts only when a control exists and position is no larger than the detector's VialCount.
		/// For example, with VialCount 12, position 14 has a control but is left unchanged. An
		/// empty position shows Empty, otherwise Vial.
		/// </summary>
		public void SetVialPosition(int position, bool empty)
		{
			MILEDEX.WinCEControls.VialStatus s = FindVialStatus(position);
			if(null != s && position >= 0 && position <= theVialDetector.VialCount)
			{
				if(empty)
				{
					s.Status = MILEDEX.WinCEControls.VialStatusEnum.Empty;
				}
				else
				{
					s.Status=MILEDEX.WinCEControls.VialStatusEnum.Vial;
				}
			}
		}

		/// <summary>
		/// Applies the same checks against BottleCount. An empty bottle shows Inactive, and a
		/// present one shows FullyCalibrated.
		/// </summary>
		public void SetBottlePosition(int position, bool empty)
		{
			MILEDEX.WinCEControls.ReagentVialStatus r = GetReagentVial(position);
			if(null != r && position >= 0 && position <= theVialDetector.BottleCount)
			{
				if(empty)
				{
					r.Status = MILEDEX.WinCEControls.ReagentStatus.Inactive;
				}
				else
				{
					r.Status = MILEDEX.WinCEControls.ReagentStatus.FullyCalibrated;
				}
			}
		}

		/// <summary>
		/// Only the unchecked state resets the caption.
		/// </summary>
		private void cbTemperatureSerial_CheckStateChanged(object sender, System.EventArgs e)
		{
			if(!cbTemperatureSerial.Checked)
			{
				cbTemperatureSerial.Text = "Serial Temperature";
			}
		}

		/// <summary>
		/// Both branches of the first test are followed by an unconditional reconnect, so the
		/// handler always ends with a new dispatcher on port 12000 and a green box. Starting from
		/// null: dispatcher A is made and sends the connected message, then it is closed and
		/// dispatcher B sends the hello message. Starting from non-null: the old dispatcher is
		/// closed and the box turns coral, then B is made and the box turns green.
		/// </summary>
		private void btnSetRemoteHost_Click(object sender, System.EventArgs e)
		{
			if(dc==null)
			{
				dc = new MILEDEX.Common.TcpDataDispatchCentral();
				dc.SetRemoteHost(this.tboxRemoteHost.Text, 12000, string.Format("RennodexTest connected {0}\r\n", DateTime.Now.ToString())); 
				tboxRemoteHost.BackColor = Color.LightGreen;
			}
			else
			{
				dc.Close();
				dc = null;
				tboxRemoteHost.BackColor = Color.LightCoral;
			}
			if(dc != null)
			{
				dc.Close();
			}
			dc = new MILEDEX.Common.TcpDataDispatchCentral();
			dc.SetRemoteHost(this.tboxRemoteHost.Text, 12000, string.Format("{0} - RennodexTest Hello\r\n", DateTime.Now.ToString())); 
			// RemoteHostString is only stored here, after the new dispatcher is set up.
			RemoteHostString = this.tboxRemoteHost.Text;
			tboxRemoteHost.BackColor = Color.LightGreen;
		}

		/// <summary>
		/// Any edit marks the host as not yet applied by turning the box coral and stamping the
		/// time of the edit.
		/// </summary>
		private void tboxRemoteHost_TextChanged(object sender, System.EventArgs e)
		{
			LastTimeForGoodRemoteHostString = DateTime.Now;
			tboxRemoteHost.BackColor = Color.LightCoral;
		}

		/// <summary>
		/// The R2S form is created once and reused. With autoStart it is activated with interval,
		/// otherwise with no argument.
		/// </summary>
		private void btnNoise_Click(object sender, System.EventArgs e)
		{
			if( formR2S == null )
			{
				formR2S = new FormR2S(this);
			}
			if( autoStart )
			{
				formR2S.ActivateForm( interval );
			}
			else
			{
				formR2S.ActivateForm();
			}
		}

		private void btnShowTestImage_Click(object sender, System.EventArgs e)
		{
			FormTestImage form = new FormTestImage();
			form.ShowDialog();
		}

		private void btnSetXZGear_Click(object sender, System.EventArgs e)
		{
			// XZGearOldType is flipped before the try, so the labels set in finally describe the
			// new selection even if initialization throws.
			XZGearOldType = !XZGearOldType;
			try
			{
				// Show the user that this function is working for a while
				panelSetXZGear.BackColor = Color.Red;
				lblXZGear.Text = "Resetting ...";
				btnSetXZGear.Text = @"...";
				panelSetXZGear.Enabled = false;
				btnSetXZGear.Visible = false;
				// DoEvents lets the red panel and its text repaint before the blocking initialize
				// command runs.
				Application.DoEvents();
				Cursor.Current = Cursors.WaitCursor;

				// The two gear types differ in the reagent positions and in speedReagentRack, 500
				// for new and 150 for old; the vial positions are the same for both. Load
				// positions from the spin boxes are scaled by 100, so a value of 5000 gives
				// 500000.
				InitializeCommandRackStepper ic = new InitializeCommandRackStepper();
				if( XZGearOldType == false )
				{
					ic.reagentAnalysisPosition = 1135496;
					ic.reagentLoadPosition     = 100 * ((uint) numericUpDownReagentLoadPosition.Value);
					ic.reagentMixPosition      = 1039504;
					ic.vialLoadPosition     = 100 * ((uint) numericUpDownVialLoadPosition.Value);
					ic.vialAnalysisPosition = VialAnalysisPosition;
					ic.vialLockPosition     = VialLockPosition;
					speedReagentRack = 500;
				}
				else
				{
					ic.reagentAnalysisPosition = 1125000;
					ic.reagentLoadPosition     = 1140000;
					ic.reagentMixPosition      = 1086416;
					ic.vialLoadPosition     = 100 * ((uint) numericUpDownVialLoadPosition.Value);
					ic.vialAnalysisPosition = VialAnalysisPosition;
					ic.vialLockPosition     = VialLockPosition;
					speedReagentRack = 150;
				}
				DoRunCommand(ic);
				Cursor.Current = Cursors.Default;
				Form1.CheckError(Motors.DirectionXMotor, (ReturnCode) ic.errorcode, "Initialize command error");
			}
			finally
			{
				// The finally block re-enables timer1 and restores the panel and button whether or
				// not initialization succeeded.
				timer1.Enabled = true;
				if( XZGearOldType )
				{
					this.btnSetXZGear.Text = "Set New XZ Gear";
					lblXZGear.Text = "Old type XZ Gear selected";
				}
				else
				{
					this.btnSetXZGear.Text = "Set Old XZ Gear";
					lblXZGear.Text = "New type XZ Gear selected";
				}
				panelSetXZGear.BackColor = Color.LawnGreen;
				panelSetXZGear.Enabled = true;
				btnSetXZGear.Visible = true;
				if( fanControl1.On )
				{
					// Sets a new interval for the timer
					fanControl1.On = true;
				}
			}
		}
		
		private void btnDevelopmentForm_Click(object sender, System.EventArgs e)
		{
			// A new development form is built and shown modally on each click.
			formDevelopment = new frmDevelopment(this);
			formDevelopment.ShowDialog();
		}

		/// <summary>
		/// Opens the on-screen keyboard for typing the host name. A failed start is ignored, and
		/// OskProcess keeps its previous value.
		/// </summary>
		private void tboxRemoteHost_Enter(object sender, System.EventArgs e)
		{
			try
			{
				OskProcess = Process.Start(@"C:\Windows\System32\osk.exe");
			}
			catch
			{
			}
		}

		/// <summary>
		/// Closes the keyboard only if a process was started and is still running.
		/// </summary>
		private void tboxRemoteHost_Leave(object sender, System.EventArgs e)
		{
			if( OskProcess != null && OskProcess.HasExited == false )
			{
				OskProcess.Kill();
			}
		}

		/// <summary>
		/// Keeps the form pinned at the screen origin. The comparison stops the assignment from
		/// repeating once the form is at (0,0).
		/// </summary>
		private void Form1_LocationChanged(object sender, EventArgs e)
		{
			Point correct = new Point(0, 0);
			if( this.Location != correct )
			{
				this.Location = correct;
			}
		}
	}
}
