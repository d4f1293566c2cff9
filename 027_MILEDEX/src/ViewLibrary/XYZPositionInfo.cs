/*
 * Holds one named, numbered axis position: an X value plus optional Z, Rea, hatch and after-sensor
 * step values, each paired with a Use flag. The constructor copies all eleven arguments unchanged.
 */
namespace MILEDEX.ViewLibrary
{
	/// <summary>
	/// Summary description for XYZPositionInfo.
	/// </summary>
	public class XYZPositionInfo
	{
		public int PositionID;
		public string Name;
		public uint XPosition;
		public uint ZPosition;
		public bool UseZPosition;
		public uint ReaPosition;
		public bool UseReaPosition;
		public uint HatchPosition;
		public bool UseHatchPosition;
		public uint StepsAfterSensor;
		public bool UseStepsAfterSensor;
		/// <summary>
		/// Each Use flag comes before its value here, and the uint values share one type, so
		/// misordered arguments still compile.
		/// </summary>
		public XYZPositionInfo(
			int aPositionID
			,string aName
			,uint aXPosition
			,bool useZPosition
			,uint aZPosition
			,bool useReaPosition
			,uint aReaPosition
			,bool useHatchPosition
			,uint aHatchPosition
			,bool useStepsAfterSensor
			,uint aStepsAfterSensor)
		{
			this.PositionID = aPositionID;
			this.Name = aName;
			this.XPosition = aXPosition;
			this.UseZPosition = useZPosition;
			this.ZPosition = aZPosition;
			this.UseReaPosition = useReaPosition;
			this.ReaPosition = aReaPosition;
			this.UseHatchPosition = useHatchPosition;
			this.HatchPosition = aHatchPosition;
			this.UseStepsAfterSensor = useStepsAfterSensor;
			this.StepsAfterSensor = aStepsAfterSensor;
		}
	}
}
