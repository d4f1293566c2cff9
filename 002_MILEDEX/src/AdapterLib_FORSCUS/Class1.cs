/*
 * Declares an empty public class that has only a parameterless constructor.
 */
namespace AdapterLib_FORSCUS
{
    public class Class1
    {
        public Class1()
        {
        }
    }
}
