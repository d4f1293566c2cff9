using MILEDEX.RunInformation;

namespace MILEDEX.RunInformation
{
	/// <summary>
	/// Run information koass som berättar att Rennodex förändringsstatus under nål förändring.
	/// </summary>
	public class ChangeNeedleRI : StatusInformationRI
	{
		/// <summary>
		/// Sant om arbetet med nål förändring skall ta slut. Falskt om arbetet skall börja..
		/// </summary>
		public bool Closing;
		/// <summary>
		/// The same message type is used both to start and to end a needle change.
		/// </summary>
		public ChangeNeedleRI(bool aClosing)
		{
			Closing = aClosing;
		}
	}
}
