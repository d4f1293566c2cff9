namespace MILEDEX.CoreLibrary
{
	/// <summary>
	/// This interface is used for different validation mechanisms that will stop FENVANO from beginning after dateX.
	/// </summary>
	
	internal interface IValidationMechanism
	{
		/// <summary>
		/// Settable from outside. An implementer decides how it is derived.
		/// </summary>
		bool IsValid
		{
			get;
			set;
		}
	}
}
