/*
 * Decides whether batch or normal sample runs may proceed, based on the latest control results at
 * three levels. ControlLevels combines the checks of its Low, Normal and Elevated Level objects.
 * PreventSelection chooses which kind of run those checks gate. NominalControlLevels only groups
 * three unsuffixed Analytes sets beside fixed ini paths.
 */
namespace MILEDEX
{
    namespace OSAccess
    {
        public class ControlLevels
        {
            public const string             InifileName = @"C:\PELNOVIK\MCU\CLIA\ControlLevels.ini";

            #region public

            /// <summary>
            /// The constructor leaves this unassigned, so it holds the enum's zero value until set.
            /// </summary>
            public PreventSelection PreventSelection;

            public Level Low;
            public Level Normal;
            public Level Elevated;

            #endregion

            public ControlLevels()
            {
                Low    = new Level();
                Normal = new Level();
                Elevated = new Level();
            }

            /// <summary>
            /// All three levels must pass, and the check stops at the first failing one.
            /// AnalytesCombination is a bit mask handed unchanged to each Level.
            /// </summary>
            public bool ControlsOK(int AnalytesCombination)
            {
                if (!Low.ControlsOK(AnalytesCombination))
                    return false;

                if (!Normal.ControlsOK(AnalytesCombination))
                    return false;

                if (!Elevated.ControlsOK(AnalytesCombination))
                    return false;

                return true;
            }

            /// <summary>
            /// Batch runs are gated only under PreventBatchAnalyses or PreventBoth. Every other
            /// selection, including an unnamed enum value, allows them.
            /// </summary>
            public bool OKToRunBatchSamples(int AnalytesCombination)
            {
                switch (PreventSelection)
                {
                    case PreventSelection.AnalyseAlways:
                        return true;

                    case PreventSelection.PreventBatchAnalyses:
                    case PreventSelection.PreventBoth:
                        return ControlsOK(AnalytesCombination);

                    case PreventSelection.PreventNormalAnalyses:
                        return true;

                    default:
                        return true;
                }
            }

            /// <summary>
            /// Normal runs are gated only under PreventNormalAnalyses or PreventBoth, which mirrors
            /// the batch rule.
            /// </summary>
            public bool OkToRunNormalSamples(int AnalytesCombination)
            {
                switch (PreventSelection)
                {
                    case PreventSelection.AnalyseAlways:
                    case PreventSelection.PreventBatchAnalyses:
                        return true;

                    case PreventSelection.PreventNormalAnalyses:
                    case PreventSelection.PreventBoth:
                        return ControlsOK(AnalytesCombination);

                    default:
                        return true;
                }
            }
        }

        /// <summary>
        /// Its Analytes keep plain names such as "Glucose" because no suffix or prefix is applied.
        /// </summary>
        public class NominalControlLevels
        {
            public const string                 InifileName       = @"C:\PELNOVIK\MCU\CLIA\NominalControlLevels.ini";
            public const string                 InifilePath       = @"C:\PELNOVIK\MCU\CLIA";

            public Analytes Low;
            public Analytes Normal;
            public Analytes Elevated;

            public NominalControlLevels()
            {
                Low = new Analytes();
                Normal = new Analytes();
                Elevated = new Analytes();
            }
        }
    }
}
