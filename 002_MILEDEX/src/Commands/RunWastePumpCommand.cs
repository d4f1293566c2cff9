using System.Xml.Serialization;

namespace MILEDEX.Commands
{
	/// <summary>
	/// Summary description for RunWastePumpCommand.
	/// </summary>
	public class RunWastePumpCommand : RunMotorCommand
	{
	}
}
