using System;
using MILEDEX;
using MILEDEX.Common;
using MILEDEX.CoreLibrary;
using MILEDEX.DeviceProxies;
using MILEDEX.Commands;
using MILEDEX.CannulaStop;
using System.Threading;
using MILEDEX.RunInformation;

namespace MILEDEX.DeviceProxies
{
	/// <summary>
	/// Groups the light source, measuring cell and detector of one measuring unit; each part is
	/// created once here and only exposed through read-only properties.
	/// </summary>
	internal class MeasurementDevice : DeviceProxy
	{
		internal LightSource theLightSource {
			get {
				return _lightSource;
			}
		}

		internal Cell theCell {
			get {
				return _cell;
			}
		}

		internal Detector theDetector {
			get {
				return _detector;
			}
		}

		private LightSource _lightSource = new LightSource();
		private Cell _cell = new Cell();
		private Detector _detector = new Detector();

		internal class LightSource
		{
			private WavelengthNames fActiveWavelength;

			private DateTime ledIgnition = DateTime.MinValue;
			private const int WAIT_TIME_IN_SEC_AFTER_IGNITION_UV = 30;
			private const int WAIT_TIME_IN_SEC_AFTER_IGNITION_VIS = 30;
			private const int WAIT_TIME_IN_SEC_AFTER_IGNITION_BLACK = 30;

			internal WavelengthNames ActiveWavelength {
				get {
					return fActiveWavelength;
				}
				set {
					HardwareCommandResult hwResult = HardwareCommandResult.All_OK;

					// Setting the wavelength it already has sends no command and does not restart
					// the warm-up timer.
					if (fActiveWavelength != value) {
						SetWavelengthCommand command = new SetWavelengthCommand();
						command.theWavelength = value;
						MachineController.GetUniqueInstance().RunCommand(command, 1, ref hwResult);
						fActiveWavelength = value;

						// Changing wavelength restarts the warm-up, so LedIsReady returns false
						// until the wait for the new wavelength has passed.
						ledIgnition = DateTime.Now;
					}
				}
			}

			internal bool LedIsReady()
			{
				bool ledReady;
				int timeToWait = WAIT_TIME_IN_SEC_AFTER_IGNITION_VIS;

				switch (fActiveWavelength) {
					case WavelengthNames.WavelengthUV:
						timeToWait = WAIT_TIME_IN_SEC_AFTER_IGNITION_UV;
						break;

					case WavelengthNames.WavelengthVIS:
						timeToWait = WAIT_TIME_IN_SEC_AFTER_IGNITION_VIS;
						break;
					// The UV, VIS and fallback waits are all 30 seconds, so every branch currently
					// waits the same time.
					default:
						//We want to start measuring but fActiveWavelength is not set
						//Wait the longest time -> Will always work!						
						timeToWait = WAIT_TIME_IN_SEC_AFTER_IGNITION_BLACK;
						break;
				}

				// If the clock was set back, the ignition time is pulled down to now so the wait
				// cannot grow by the size of the clock jump.
				if (DateTime.Now < ledIgnition)
					ledIgnition = DateTime.Now;

				// Strictly later than ignition plus the wait: with ignition at 10:00:00 and 30
				// seconds, ready only after 10:00:30.
				ledReady = DateTime.Now > ledIgnition.AddSeconds(timeToWait);

				return ledReady;
			}

			/// <summary>
			/// Blocks the calling thread with one-second polls and has no timeout.
			/// </summary>
			internal void WaitUntilLedReady()
			{
				while (!LedIsReady())	//wait
					Thread.Sleep(1000);
			}
		}

		internal class Cell
		{
			internal event CellNeedsWashDelegate OnCellNeedsWash;
            internal uint CenterVolume;
            internal uint AirGapVolume;
            internal uint CurrentAirVolume;
            /// <summary>
            /// Two minutes; a cell clean for longer than this is treated as dirty by IsDirty.
            /// </summary>
            internal TimeSpan ForceWashLimit = new TimeSpan(0, 2, 0);
            /// <summary>
            /// Time when the last complete wash has occurred
            /// </summary>
            internal DateTime LastWashTime;

            /// <summary>
            /// Contents of cell may not be seen as transparent so Wash is needed.
            /// </summary>
            private bool _isDirty = true;

            internal DateTime startupTime = DateTime.Now;
            internal TimeSpan MinimumTimeBeforeStableTemperature = new TimeSpan(0, 10, 0);


		    /// <summary>
		    /// If cell ever get dirty, send a cell needs wash event
		    /// </summary>
		    private void SendRequestToWash()
		    {
		        if (OnCellNeedsWash != null)
		            OnCellNeedsWash();
		    }

		    /// <summary>
		    /// Cell may not be dirty just because time passed.
		    /// It is only dirty if measurements are done or something is put into it. And has not been washed afterwards.
		    /// </summary>
		    internal bool IsActuallyDirty()
		    {
		        return _isDirty;
		    }

		    /// <summary>
			/// Clean is still supposed to be clean too much time has elapsed
			/// </summary>
			internal bool IsDirty {
				get {
					//If it is not dirty yet, see if it has to be regarded dirty or needs to be washed new, because there was a long time since last wash
					if (!_isDirty) {
						// The first read after the limit raises the wash request once and then
						// latches dirty, so later reads do not raise it again.
						if (DateTime.Now.Subtract(LastWashTime) > ForceWashLimit) {
							//Cell might not be transparent
							SendRequestToWash();
							_isDirty = true;
						}
					}
					return _isDirty;
				}
				// Setting true raises a wash request on every set, even when the cell was already
				// dirty.
				set {
					_isDirty = value;
					if (_isDirty) {
						SendRequestToWash();
					}
				}
			}

			/// <summary>
			/// When the machine just start it is possible that the internal temperatures are higher then operational
			/// True when the temperature was stable for a certain time (suppose we have active temp regulation)
			/// </summary>
			internal bool TemperatureReached() {
				//Small hack to prevent problems when the clock is changed for a few hours
				if (DateTime.Now < startupTime)
					startupTime = DateTime.Now;

				// True ten minutes after startupTime; a clock set back resets the wait to start
				// from now.
				return DateTime.Now.Subtract(startupTime) >= MinimumTimeBeforeStableTemperature;
			}

        }

        /// <summary>
        /// Class that holds the detector and all related parameters
        /// </summary>
        internal class Detector
        {
            internal uint OffsetUV;
            internal uint OffsetVIS;
            private DateTime fReactionStartTime;

            private MachineController theMachineController = MachineController.GetUniqueInstance();
            
            internal DateTime ReactionStartTime {
				get {
					return fReactionStartTime;
				}
				set {
					fReactionStartTime = value;
				}
			}

			/// <summary>
			/// Does no hardware work and always reports success.
			/// </summary>
			internal HardwareCommandResult InitiateMeasurement(uint aTimeSlot)
			{
			    return HardwareCommandResult.All_OK;
			}

			internal HardwareCommandResult Measure(uint nrOfReadings, out uint[] values, out uint[] times)
			{
				GetMeasurementCommand command = new GetMeasurementCommand();
				command.NoOfReadings = nrOfReadings;

				HardwareCommandResult hwResult = HardwareCommandResult.All_OK;
				// The second argument is 1 for a single reading and 0 for two or more readings.
				theMachineController.RunCommand(command, nrOfReadings < 2 ? (uint)1 : 0, ref hwResult);

				// The arrays come from the command even when the result reports a failure.
				values = command.Values;
				times = command.Times;

				return hwResult;
			}
        }
    }
}
