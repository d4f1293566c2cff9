/*
 * Lists the schedule choices: never, every day, one chosen weekday, or every month.
 */
namespace MILEDEX.Common.GUI
{
	public enum MoveCLIAAtEnum {
		Never,
		EveryDay,
		Monday,
		Tuesday,
		Wednesday,
		Thursday,
		Friday,
		Saturday,
		Sunday,
		EveryMonth,
	}
}
