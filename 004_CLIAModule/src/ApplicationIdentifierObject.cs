/*
 * Pairs an identifier string with a data string, both held in public fields.
 */
namespace CLIAModule
{
    class ApplicationIdentifierObject
    {
        public string AI;
        public string theData;

        /// <summary>
        /// Stores both arguments as given, with no null checks.
        /// </summary>
        public ApplicationIdentifierObject(string anAI, string aData)
        {
            AI = anAI;
            theData = aData;
        }
    }
}
