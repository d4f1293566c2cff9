using MILEDEX.SeriesBase;

namespace MILEDEX.RunInformation
{
	/// <summary>
	/// Abstract base class for Control and AutoControl sample
	/// </summary>
	public abstract class AbstractControlSampleRI : RunInfo
	{
		public string AnalyteCode;
		public string LinearityInterval;
		public double Concentration;
		public uint AttemptNo;
		/// <summary>
		/// undefined until the sender sets the result.
		/// </summary>
		public SampleStatusCode MeasurementStatus = SampleStatusCode.undefined;
		protected AbstractControlSampleRI() : base()
		{
		}
	}
	/// <summary>
	/// Class to represent Control Sample
	/// </summary>
	public class ControlSampleRI : AbstractControlSampleRI
	{
		public ControlSampleRI() : base() {}
	}
	/// <summary>
	/// Class to represent Auto Control Sample
	/// </summary>
	public class AutoControlSampleRI : AbstractControlSampleRI
	{
		public string AutoControlSampleType;
		public string CalibratorType;
		public MILEDEX.ViewLibrary.Enumerations.AutoControlResultEnum AutoControlResult;
		/// <summary>
		/// Set by the sender; the default is false.
		/// </summary>
		public bool LastSampleResult;
		public string LotNumber;
		public AutoControlSampleRI() : base() {}
	}
}
