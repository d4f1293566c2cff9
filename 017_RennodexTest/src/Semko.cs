/*
 * Wraps single instrument commands as static methods that return the device's result code instead
 * of showing errors. Each method builds one command, fills speed and ramp from Form1's shared
 * static settings, runs it through Form1.DoRunCommand and casts the command's errorcode to
 * ReturnCode, where zero means success. Unlike XZ, these methods take no motor lock, raise no
 * alert panel and update no cached position, so the caller must serialise them and check every
 * returned code.
 */
using System.Windows.Forms;

using MILEDEX.AdapterLibrary;
using MILEDEX.Commands;
using MILEDEX.Common;
using ReturnCode = TalnoVex.ReturnCode;


namespace RennodexTest
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public partial class Form1 : System.Windows.Forms.Form
	{
		#region Semko functions
		public class Semko
		{

			#region Runtime functions
			public static ReturnCode GoToHomeX()
			{
				GoToHomeCannulaCommand theCommand = new GoToHomeCannulaCommand();
				theCommand.direction = MovementDirection.DirectionX;
				// speedX and rampX are shared with XZ.GoToHomeX, XZ.GoToX and Semko.GoToX, so
				// changing them affects every X move.
				theCommand.Speed = Form1.speedX;        // 1500;
				theCommand.Ramp = Form1.rampX;          // 10500;
				Form1.DoRunCommand(theCommand);
				return (ReturnCode) theCommand.errorcode;
			}// GoToHomeX

			public static ReturnCode GoToHomeZ()
			{
				GoToHomeCannulaCommand theCommand = new GoToHomeCannulaCommand();
				theCommand.direction = MovementDirection.DirectionZ;
				// Z moves here share speedZ and rampZ with every XZ Z method.
				theCommand.Speed = Form1.speedZ;        // 3500;
				theCommand.Ramp = Form1.rampZ;          // 60000;
				Form1.DoRunCommand(theCommand);
				return (ReturnCode)theCommand.errorcode;
			}// GoToHomeZ

			public static ReturnCode GoToHomeSyr()
			{
				// The two syringe home methods differ only in which syringe motor and which
				// speed/ramp pair they use; the wash variant below mirrors this one.
				GoToHomeSyringeCommand theCommand = new GoToHomeSyringeCommand();
				theCommand.Speed = Form1.speedSyr;
				theCommand.Ramp = Form1.rampSyr;
				theCommand.theSyringeMotor = SyringeMotor.pipettingSyringe;
				Form1.DoRunCommand(theCommand);
				return (ReturnCode)theCommand.errorcode;
			}// GoToHomeSyr

			public static ReturnCode GoToHomeWash()
			{
				GoToHomeSyringeCommand theCommand = new GoToHomeSyringeCommand();
				theCommand.Speed = Form1.speedWash;
				theCommand.Ramp = Form1.rampWash;
				theCommand.theSyringeMotor = SyringeMotor.washSyringe;
				Form1.DoRunCommand(theCommand);
				return (ReturnCode)theCommand.errorcode;
			}// GoToHomeWash


			/// <summary>
			/// true sets the valve to the position for loading the wash syringe, false to the other
			/// position.
			/// </summary>
			public static ReturnCode WashValve(bool toLoadPosition)
			{
				SetWashValveCommand theCommand = new SetWashValveCommand();
				theCommand.loadingWashSyringe = toLoadPosition;
				Form1.DoRunCommand(theCommand);
				return (ReturnCode) theCommand.errorcode;
			}// WashValve

			public static ReturnCode RackMotor(RackPosition_enum position)
			{
				// RackNo 1 is driven with the reagent-rack speed and RackNo 2 in VialMotor with
				// the vial-rack speed; both use a fixed ramp of 10000 rather than a shared
				// setting.
				MoveRackCommand theCommand = new MoveRackCommand();
				theCommand.RackNo = 1;
				theCommand.Speed = Form1.speedReagentRack;
				theCommand.Ramp = 10000;
				theCommand.theRackPosition = position;
				Form1.DoRunCommand(theCommand);
				return (ReturnCode) theCommand.errorcode;
			}// RackMotor
			public static ReturnCode VialMotor(RackPosition_enum position)
			{
				MoveRackCommand theCommand = new MoveRackCommand();
				theCommand.RackNo = 2;
				theCommand.Speed = Form1.speedVialRack;
				theCommand.Ramp = 10000;
				theCommand.theRackPosition = position;
				Form1.DoRunCommand(theCommand);
				return (ReturnCode) theCommand.errorcode;
			}// VialMotor

			public static ReturnCode Mix()
			{
				MixReagentCommand theCommand = new MixReagentCommand();
				// Tilts run at twice the reagent-rack speed, five times per call.
				theCommand.Speed = Form1.speedReagentRack * 2;
				theCommand.Tilts = 5;
				Form1.DoRunCommand(theCommand);
				return (ReturnCode) theCommand.errorcode;
			}// Mix

			public static ReturnCode SetWaveLength( WavelengthNames wavelength)
			{
				SetWavelengthCommand theCommand = new SetWavelengthCommand();
				theCommand.theWavelength = wavelength;
				Form1.DoRunCommand(theCommand);
				return (ReturnCode) theCommand.errorcode;
			}// SetWaveLength

			public static ReturnCode GoToX(uint position)
			{
				// The target is absolute, but the device takes a relative move, so the current X
				// position is read first; if that read fails, its code is returned and no move is
				// made.
				GetMotorPositionCommand theGetMotorPositionCommand = new GetMotorPositionCommand();
				theGetMotorPositionCommand.motor = Motors.DirectionXMotor;
				Form1.DoRunCommand(theGetMotorPositionCommand);
				if ((int) theGetMotorPositionCommand.errorcode != 0)
					return (ReturnCode) theGetMotorPositionCommand.errorcode;
				int currentPosition = (int)theGetMotorPositionCommand.Position;

				MoveCannulaRelativeCommand theCommand = new MoveCannulaRelativeCommand();
				theCommand.direction = MovementDirection.DirectionX;
				// E.g. a target of 1469440 with a current position of 1000000 gives +469440; a
				// target below the current position gives a negative distance.
				theCommand.Distance = (int) position - currentPosition;
				theCommand.Speed = Form1.speedX;            // 1500;
				theCommand.Ramp = Form1.rampX;				// 10500;
				Form1.DoRunCommand(theCommand);
				return (ReturnCode) theCommand.errorcode;
			}// GoToX

			public static ReturnCode MoveZ(int steps)
			{
				MoveCannulaRelativeCommand theCommand = new MoveCannulaRelativeCommand();
				theCommand.direction = MovementDirection.DirectionZ;
				theCommand.Speed = Form1.speedZ;        // 3500;
				theCommand.Ramp = Form1.rampZ;          // 60000;
				theCommand.Distance = steps;
				Form1.DoRunCommand(theCommand);
				return (ReturnCode) theCommand.errorcode;
			}// MoveZ

			public static ReturnCode MoveZCannula()
			{
				MoveCannulaToCannulaSensorCommand theZCannulaCommand = new MoveCannulaToCannulaSensorCommand();
				theZCannulaCommand.Speed = Form1.speedZ;            // 3500;
				theZCannulaCommand.Ramp = Form1.rampZ;              // 60000;
				// Distance 0 is passed as a constant, unlike XZ.MoveZCannula, which passes its
				// steps field.
				theZCannulaCommand.Distance = 0;
				Form1.DoRunCommand(theZCannulaCommand);
				return (ReturnCode) theZCannulaCommand.errorcode;
			}// MoveZCannula

			public static ReturnCode Aspirate(int steps)
			{
				AspirateCommand theCommand = new AspirateCommand();
				theCommand.Ramp = Form1.rampSyr;
				theCommand.Speed = Form1.speedSyr;
				// steps is cast to uint, so callers pass a non-negative count; the same cast is
				// made in Dispense, AspirateWash and DispenseWash.
				theCommand.Steps = (uint) steps;
				theCommand.theSyringeMotor = SyringeMotor.pipettingSyringe;
				Form1.DoRunCommand(theCommand);
				return (ReturnCode) theCommand.errorcode;
			}// Aspirate
			/// <summary>
			/// Mirrors Aspirate with the same pipetting-syringe settings; AspirateWash and
			/// DispenseWash use the wash syringe's speed and ramp instead.
			/// </summary>
			public static ReturnCode Dispense(int steps)
			{
				DispenseCommand theCommand = new DispenseCommand();
				theCommand.Ramp = Form1.rampSyr;
				theCommand.Speed = Form1.speedSyr;
				theCommand.Steps = (uint) steps;
				theCommand.theSyringeMotor = SyringeMotor.pipettingSyringe;
				Form1.DoRunCommand(theCommand);
				return (ReturnCode) theCommand.errorcode;
			}// Dispense

			public static ReturnCode AspirateWash(int steps)
			{
				AspirateCommand theCommand = new AspirateCommand();
				theCommand.Ramp = Form1.rampWash;
				theCommand.Speed = Form1.speedWash;
				theCommand.Steps = (uint) steps;
				theCommand.theSyringeMotor = SyringeMotor.washSyringe;
				Form1.DoRunCommand(theCommand);
				return (ReturnCode) theCommand.errorcode;
			}// AspirateWash
			public static ReturnCode DispenseWash(int steps)
			{
				DispenseCommand theCommand = new DispenseCommand();
				theCommand.Ramp = Form1.rampWash;
				theCommand.Speed = Form1.speedWash;
				theCommand.Steps = (uint) steps;
				theCommand.theSyringeMotor = SyringeMotor.washSyringe;
				Form1.DoRunCommand(theCommand);
				return (ReturnCode) theCommand.errorcode;
			}// DispenseWash

			public static ReturnCode RunWastePump()
			{
				// Reads the binary inputs first; if any bit of WASHBIN_EMPTY_PATTERN is set, the
				// pump is skipped and success is returned.
				GetBinaryInCommand theBinaryInCommand = new GetBinaryInCommand();
				Form1.DoRunCommand(theBinaryInCommand);
				if ((theBinaryInCommand.ValuePattern & Parameters.WASHBIN_EMPTY_PATTERN) > 0)
				{
					// The WastePump is not to run since the WASHBIN is not full!
					return (ReturnCode) 0;		// We wont use error here
				}
          
				RunWastePumpCommand theCommand = new RunWastePumpCommand();
				// Ramp is fixed at 500; only the speed comes from the shared settings.
				theCommand.Ramp = 500;			// We already check for empty bottle
				theCommand.Speed = Form1.speedWaste;
				Form1.DoRunCommand(theCommand);
				return (ReturnCode) theCommand.errorcode;
			}// RunWastePump
			#endregion
		}// Semko
		#endregion Semko functions
	}
}
