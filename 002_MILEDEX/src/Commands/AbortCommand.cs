/*
 * Declares an abort command that adds no fields or overrides to ControlCommand.
 */
namespace MILEDEX.Commands
{
	public class AbortCommand : ControlCommand
   	{
    }


}
