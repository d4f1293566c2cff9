namespace RennodexTest
{
    /// <summary>
    /// The FORSCUS vial/bottle detector of the bench program: 16 vials and 8 bottles from the board's
    /// input line, shown on the given form.
    /// </summary>
    internal class VialDetector_FORSCUS : VialDetector_FORSCUS_Custom
    {
        private VialDetector_FORSCUS()
        {
            VialCount = VIAL_COUNT;
            BottleCount = BOTTLE_COUNT;
        }

        private static VialDetector_FORSCUS uniqueInstance;
        internal static VialDetector_FORSCUS GetUniqueInstance(Form1 aForm)
        {
            if (uniqueInstance == null) uniqueInstance = new VialDetector_FORSCUS();
            theForm = aForm;
            return uniqueInstance;
        }
    }
}
