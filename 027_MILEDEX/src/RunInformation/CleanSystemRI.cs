using MILEDEX.RunInformation;

namespace MILEDEX.RunInformation
{
	/// <summary>
	/// Run-informationsklass som berättar vilket läge rengöringsvätskarystemet är i för tillfället.
	/// </summary>
	public class CleanSystemRI : StatusInformationRI
	{
		public enum CleaningState{csStarting, csAspirateAndDispense /* Det pumpas med både aspirering och dispensering samtidigt */
									, csWait, csFlush, csCompleted}
		/// <summary>
		/// Not set by the constructor, so it starts as csStarting.
		/// </summary>
		public CleaningState CurrentState;
		public CleanSystemRI() : base() 
		{
		}
	}
}
