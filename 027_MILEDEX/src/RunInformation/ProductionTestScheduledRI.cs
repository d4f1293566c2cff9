using System.Collections;

namespace MILEDEX.RunInformation
{
    public class ProductionTestScheduledRI : ProductionTestRI
    {
        #region Public  methods
        /// <summary>
        /// Adds a Production Test to the scheduled test RI
        /// </summary>
        /// <remarks>
        /// Not a pretty way to create the list of scheduled tests, but from time to
        /// time new tests might be needed and we would like to be able to build new
        /// views depending on these new tests without changing the view library.
        /// </remarks>
        public void AddTest(int queueNumber, string name, int batchSize)
        {
            // A new Test is made on every call, so adding the same queue number twice gives two
            // entries.
            Test aTest = new Test();
            aTest.QueueNumber = queueNumber;
            aTest.Name = name;
            aTest.BatchSize = batchSize;
            // Entries keep the order of the calls; nothing is sorted or checked for duplicates.
            theParts.Add(aTest);
        }
        #endregion

        #region Public fields

        /// <summary>
        /// The untyped ArrayList holds only Test objects when AddTest is the only writer, but the
        /// field is public and anything can be added.
        /// </summary>
        public System.Collections.ArrayList theParts = new System.Collections.ArrayList();
        #endregion

        /// <summary>
        /// Represents a scheduled test
        /// </summary>
        public class Test
        {
            #region Public fields

            public int QueueNumber;
            public string Name;
            public int BatchSize;
            #endregion
        };
    };
}
