/*
 * Drives the cannula's X and Z axes from the form, keeping the target and the last known X
 * position in static fields shared by all callers. Each single move takes
 * Form1.OnlyOneStepperMotorAtTheTimeConstraint, shows a red alert panel, runs one command through
 * Form1.RunCommand, reports errors via Form1.CheckError, reports the position and clears the
 * alert. The GoTo sequences chain these moves: home Z, move X to a fixed position, run the
 * cannula-sensor Z command, then move Z by a fixed step count. When useRedAlert is set, the
 * constructor must have run first, since it supplies the form the alerts are invoked on.
 */
using System.Windows.Forms;

using MILEDEX.Commands;
using ReturnCode = TalnoVex.ReturnCode;

namespace RennodexTest
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public partial class Form1 : System.Windows.Forms.Form
	{
		#region XZ control
		public class XZ
		{
			public enum AlertPanel {X, Z, Both};

			/// <summary>
			/// Set by the constructor; RedAlert and ResetRedAlert invoke on it.
			/// </summary>
			public static Form1 theForm;
			public static uint aPos = 0;             // Position for X-motor
			public static uint reagentNr = 1;        // Selected reagent nr
			public static uint aVial = 1;            // Selected vial
			public static int steps = 0;             // No of steps that Z is to be moved
			/// <summary>
			/// Cached X position. GoToX computes its relative move from it, so it is refreshed from
			/// the device after every calibrate, X home and X move.
			/// </summary>
			public static uint CurrentX = 0;

			public XZ(Form1 aForm)
			{
				theForm = aForm;
			}

			#region Runtime aids
			public static void RedAlert(AlertPanel alertPanel)
			{
				if (Form1.useRedAlert)
				{
					// Maps X to 1, Z to 2 and Both to 3 for UpdateRedAlert.
					int alertInt = (alertPanel == AlertPanel.X ? 1 : 0)  +
								   (alertPanel == AlertPanel.Z ? 2 : 0)  + 
								   (alertPanel == AlertPanel.Both ? 3 : 0);
					// Invoke runs the update on the form's UI thread and waits for it to finish.
					theForm.Invoke(new UpdateRedAlertDelegate(theForm.UpdateRedAlert), new object[] { alertInt, true });
				}
			}// RedAlert

			public static void ResetRedAlert()
			{
				if (Form1.useRedAlert)
				{
					// Panel code 3 with false clears both panels at once.
					theForm.Invoke(new UpdateRedAlertDelegate(theForm.UpdateRedAlert), new object[] { 3, false });
				}
			}// ResetRedAlert

			public static void Calibrate()
			{
				lock (Form1.OnlyOneStepperMotorAtTheTimeConstraint)
				{
				RedAlert(AlertPanel.Both);

				CalibrateCommand theCommand = new CalibrateCommand();
				Form1.RunCommand(theCommand);
				Form1.CheckError(Motors.DirectionXMotor, (ReturnCode)theCommand.errorcode,"Calibrate command error");

				GetMotorPositionCommand theGetMotorPositionCommand = new GetMotorPositionCommand();
				theGetMotorPositionCommand.motor = Motors.DirectionXMotor;
				Form1.RunCommand(theGetMotorPositionCommand);
				CurrentX = theGetMotorPositionCommand.Position;

				ResetRedAlert();
				}
			}// Calibrate
			#endregion Basic functions


			#region X control
			public static void GoToHomeX()
			{
				lock (Form1.OnlyOneStepperMotorAtTheTimeConstraint)
				{
				// Cleared before homing and replaced by the reread position once the command has
				// run.
				CurrentX = 0;
				RedAlert(AlertPanel.X);
 
				GoToHomeCannulaCommand theCommand = new GoToHomeCannulaCommand();
				theCommand.direction = MovementDirection.DirectionX;
				theCommand.Speed = Form1.speedX;        // 1500;
				theCommand.Ramp = Form1.rampX;          // 10500;
				Form1.RunCommand(theCommand);
				Form1.CheckError(Motors.DirectionXMotor, (ReturnCode)theCommand.errorcode,"X Home error");

				GetMotorPositionCommand theGetMotorPositionCommand = new GetMotorPositionCommand();
				theGetMotorPositionCommand.motor = Motors.DirectionXMotor;
				Form1.RunCommand(theGetMotorPositionCommand);
				CurrentX = theGetMotorPositionCommand.Position;
				Form1.ReportPosition(Motors.DirectionXMotor);
				ResetRedAlert();
				}
			}// GoToHomeX

			public static void GoToX()
			{
				lock (Form1.OnlyOneStepperMotorAtTheTimeConstraint)
				{
					RedAlert(AlertPanel.X);

					MoveCannulaRelativeCommand theCommand = new MoveCannulaRelativeCommand();
					theCommand.direction = MovementDirection.DirectionX;
					// E.g. aPos 1411072 with CurrentX 1469440 gives a distance of -58368.
					theCommand.Distance = (int)aPos - (int)CurrentX;
					theCommand.Speed = Form1.speedX;            // 1500;
					theCommand.Ramp = Form1.rampX;              // 10500;
					Form1.RunCommand(theCommand);
					Form1.CheckError(Motors.DirectionXMotor, (ReturnCode)theCommand.errorcode,"X Move error");

					GetMotorPositionCommand theGetMotorPositionCommand = new GetMotorPositionCommand();
					theGetMotorPositionCommand.motor = Motors.DirectionXMotor;
					Form1.RunCommand(theGetMotorPositionCommand);
					CurrentX = theGetMotorPositionCommand.Position;
					Form1.ReportPosition(Motors.DirectionXMotor);

					ResetRedAlert();
				}
			}// GoToX
			#endregion X control


			#region Z control
			public static void GoToHomeZ()
			{
				lock (Form1.OnlyOneStepperMotorAtTheTimeConstraint)
				{
					RedAlert(AlertPanel.Z);

					GoToHomeCannulaCommand theCommand = new GoToHomeCannulaCommand();
					theCommand.direction = MovementDirection.DirectionZ;
					theCommand.Speed = Form1.speedZ;        // 3500;
					theCommand.Ramp = Form1.rampZ;          // 60000;
					Form1.RunCommand(theCommand);
					Form1.CheckError(Motors.DirectionZMotor, (ReturnCode)theCommand.errorcode,"Z Home error");
					Form1.ReportPosition(Motors.DirectionZMotor);
					ResetRedAlert();
				}
			}// GoToHomeZ

			public static void MoveZ()
			{
				lock (Form1.OnlyOneStepperMotorAtTheTimeConstraint)
				{
					RedAlert(AlertPanel.Z);

					MoveCannulaRelativeCommand theCommand = new MoveCannulaRelativeCommand();
					theCommand.direction = MovementDirection.DirectionZ;
					theCommand.Speed = Form1.speedZ;        // 3500;
					theCommand.Ramp = Form1.rampZ;          // 60000;
					theCommand.Distance = steps;
					Form1.RunCommand(theCommand);
					Form1.CheckError(Motors.DirectionZMotor, (ReturnCode)theCommand.errorcode,"Z Move error");
					Form1.ReportPosition(Motors.DirectionZMotor);
					ResetRedAlert();
				}
			}// MoveZ

			public static void MoveZCannula()
			{
				lock (Form1.OnlyOneStepperMotorAtTheTimeConstraint)
				{
					RedAlert(AlertPanel.Z);

					MoveCannulaToCannulaSensorCommand theZCannulaCommand = new MoveCannulaToCannulaSensorCommand();
					theZCannulaCommand.Speed = Form1.speedZ;            // 3500;
					theZCannulaCommand.Ramp = Form1.rampZ;              // 60000;
					// steps is cast to uint; the GoTo sequences set it to 0 before this call.
					theZCannulaCommand.Distance = (uint) steps;
					Form1.RunCommand(theZCannulaCommand);
					Form1.CheckError(Motors.DirectionZMotor, (ReturnCode)theZCannulaCommand.errorcode,"Z Move to Sensor error");
					
					Form1.ReportPosition(Motors.DirectionZMotor);

					ResetRedAlert();
				}
			}// MoveZCannula

			public static void GoToReagent()
			{
				// This sequence holds no lock itself; each nested move takes the lock in turn, and
				// the first nested ResetRedAlert clears this Both alert.
				RedAlert(AlertPanel.Both);
				GoToHomeZ();
				// Reagents 1 to 5 lie 58368 steps apart, from 1469440 down to 1235968; any other
				// reagentNr leaves X where it is, yet the Z moves below still run.
				switch (reagentNr)
                {
					case 1: aPos = 1469440;
						GoToX();
						break;
					case 2: aPos = 1411072;
						GoToX();
						break;
					case 3: aPos = 1352704;
						GoToX();
						break;
					case 4: aPos = 1294336;
						GoToX();
						break;
					case 5: aPos = 1235968;
						GoToX();
						break;
				}
				steps = 0;
				MoveZCannula();
				// steps keeps the value 106240 after return, so a later MoveZ without setting it
				// repeats this move.
				steps = 106240;
				MoveZ();
				ResetRedAlert();
			}// GoToReagent

			public static void GoToCalibrator()
			{
				RedAlert(AlertPanel.Both);
				GoToHomeZ();
				aPos = 1177600;
				GoToX();
				steps = 0;
				MoveZCannula();
				steps = 106240;
				MoveZ();
				ResetRedAlert();
			}// GoToCalibrator

			public static void GoToVial()
			{
				RedAlert(AlertPanel.Both);
				GoToHomeZ();
				// Vials 1 to 4 lie 28160 steps apart, from 1475840 down to 1391360; other values
				// skip the X move. The final Z move here is 13000 steps, not 106240.
				switch (aVial)
				{
					case 1: aPos = 1475840;
						GoToX();
						break;
					case 2: aPos = 1447680;
						GoToX();
						break;
					case 3: aPos = 1419520;
						GoToX();
						break;
					case 4: aPos = 1391360;
						GoToX();
						break;
				}
				steps = 0;
				MoveZCannula();
				steps = 13000;
				MoveZ();
				ResetRedAlert();
			}// GoToVial

			public static void GoToWashBin()
			{
				RedAlert(AlertPanel.Both);
				GoToHomeZ();
				// Same sequence as GoToCalibrator, with a different fixed X position.
				aPos = 1016320;
				GoToX();
				steps = 0;
				MoveZCannula();
				steps = 106240;
				MoveZ();
				ResetRedAlert();
			}// GoToWashBin


			#endregion

		}// XZ
		#endregion
	}
}
