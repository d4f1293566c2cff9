/*
 * Static text fields, shared process-wide, holding the latest added, deleted and modified entries.
 */
namespace MILEDEX
{
    namespace OSAccess
    {
        public class LastEvent
        {
            public static string Added;
            public static string Deleted;
            public static string Modified;
        }   
    }
}
