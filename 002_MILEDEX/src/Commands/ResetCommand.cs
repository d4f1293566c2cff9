using System.Xml.Serialization;

namespace MILEDEX.Commands
{
	/// <summary>
	/// Summary description for ResetCommand.
	/// </summary>
	public class ResetCommand : ControlCommand
	{
	}
}
