using MILEDEX.RunInformation;


namespace MILEDEX.RunInformation
{
	/// <summary>
	/// Run information class that hold information about Initializing
	/// </summary>
	public class InitializingRI : StatusInformationRI
	{
		/// <summary>
		/// Both flags default to false until the sender sets them.
		/// </summary>
		public bool Ready;
		public bool Success;
	
	}
}
