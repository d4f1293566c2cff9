using System.Xml.Serialization;

namespace MILEDEX.Commands
{
	/// <summary>
	/// Summary description for RunWastePumpCommandWithoutCheck.
	/// </summary>
	public class RunWastePumpCommandWithoutCheck : RunMotorCommand
	{
	}
}
