/*
 * Defines the operations every auto-control strategy supplies. These cover deciding when a control
 * sample is due for an analyte, recording when one is scheduled or reset, and judging a measured
 * result. They also cover forcing or repeating runs by analyte and level, shifting stored times
 * after a clock change, and tracking operator approval. The CLIA and default strategies below keep
 * per sample-and-analyte timestamps for this.
 */
using System;
using MILEDEX.Data;
using MILEDEX.Chemistry;
using MILEDEX.CoreLibrary;
using MILEDEX.CannulaStop;
using MILEDEX.SeriesBase;
using MILEDEX.ViewLibrary.Enumerations;

namespace MILEDEX.AutoControlSamples
{
	/// <summary>
	/// This class describes the different tasks to be performed regarding auto-controls
	/// </summary>
	internal abstract class AbstractAutoControlSampleStrategy
	{
		/// <summary>
		/// The argument is the signed clock jump; implementations move stored timestamps by it so
		/// due times keep their distance from the new clock.
		/// </summary>
		internal abstract void TimeChanged ( TimeSpan newTimeMinusOldTime );
		internal abstract bool ShallRunControl(AutoControlSample aCntrlSample, Analyte theAnalyte);
		internal abstract void AutoControlScheduled(AutoControlSample acs, Analyte theAnalyte);
		internal abstract void AutoControlReset(AutoControlSample acs, Analyte theAnalyte);
		internal abstract AutoControlResultEnum CheckAutoControlResponse(CalibratorType aCalibratorType, Analyte theAnalyte, uint attemptNo, SampleStatusCode measurementStatus, double measuredConc);
		internal abstract bool RepeatAutoControlsNow( Analyte theAnalyte, string level );
		internal abstract void RunAutoControlsNow(Analyte theAnalyte, string level);
		internal abstract void RunAutoControlsNow(Analyte theAnalyte);
		internal abstract void RunAutoControlsNow();
		internal abstract void SetInterval(System.TimeSpan interval);
		internal abstract void RemoveAutocontrol ( AutoControlSample autoCtrlSample );
		internal abstract void SetAutoControlApproval ( Analyte theAnalyte, string level, bool approved );
		internal abstract bool GetAutoControlsApproval ( Analyte theAnalyte, bool checkLowControls, bool checkNormalControls, bool checkElevatedControls );
	}
}
