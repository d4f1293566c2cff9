/*
 * Declares three result values: Hidden, NotHidden and DoesNotExist.
 */
namespace Start
{
    public enum IsHiddenAttribute
    {
        Hidden,
        NotHidden,
        DoesNotExist
    }
}
