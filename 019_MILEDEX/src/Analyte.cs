/*
 * Holds named numeric readings for a fixed set of analytes. Each reading starts at double.MinValue
 * until something assigns it. Analytes builds one Analyte per substance and can rename all of them
 * at once by appending or prepending text. This lets several sets, such as minimum, maximum and
 * last values, share one shape while carrying distinct names.
 */
namespace MILEDEX
{
    namespace OSAccess
    {
        public class Analyte
        {
            public string Name;
            /// <summary>
            /// double.MinValue stands for "not yet set". In Level's range checks, a Max left at
            /// this value fails every finite reading.
            /// </summary>
            public double Value = double.MinValue;

            public Analyte(string name)
            { Name = name; }

            /// <summary>
            /// Each call appends again, so the text builds up: "Glucose" with suffix "Min" becomes
            /// "GlucoseMin".
            /// </summary>
            public void AddSuffix(string suffix)
            {
                Name = Name + suffix;
            }

            public void AddPrefix(string prefix)
            {
                Name = prefix + Name;
            }
        }

        public class Analytes
        {
            public Analyte Glucose;
            public Analyte Lactate;
            public Analyte Pyruvate;
            public Analyte Glycerol;
            public Analyte Glutamate;
            public Analyte Urea;
            public Analyte GlucosemM;
            public Analyte Glucosemg;

            /// <summary>
            /// Both constructors call this before any renaming. AddSuffix and AddPrefix dereference
            /// every field and would throw on a null field.
            /// </summary>
            private void Initiate()
            {
                Glucose = new Analyte("Glucose");
                Lactate = new Analyte("Lactate");
                Pyruvate = new Analyte("Pyruvate");
                Glycerol = new Analyte("Glycerol");
                Glutamate = new Analyte("Glutamate");
                Urea = new Analyte("Urea");
                GlucosemM = new Analyte("GlucosemM");
                Glucosemg = new Analyte("Glucosemg");
            }

            public Analytes()
            {
                Initiate();
            }

            /// <summary>
            /// Passing "Min" yields names like "GlucoseMin" and "UreaMin".
            /// </summary>
            public Analytes(string suffix)
            {
                Initiate();
                AddSuffix(suffix);
            }

            /// <summary>
            /// Urea and both glucose variants are renamed too, although Level checks only five
            /// analytes.
            /// </summary>
            public void AddSuffix(string suffix)
            {
                Glucose.AddSuffix(suffix);
                Lactate.AddSuffix(suffix);
                Pyruvate.AddSuffix(suffix);
                Glycerol.AddSuffix(suffix);
                Glutamate.AddSuffix(suffix);
                Urea.AddSuffix(suffix);
                GlucosemM.AddSuffix(suffix);
                Glucosemg.AddSuffix(suffix);
            }

            /// <summary>
            /// Passing "Last" turns "Glucose" into "LastGlucose".
            /// </summary>
            public void AddPrefix(string prefix)
            {
                Glucose.AddPrefix(prefix);
                Lactate.AddPrefix(prefix);
                Pyruvate.AddPrefix(prefix);
                Glycerol.AddPrefix(prefix);
                Glutamate.AddPrefix(prefix);
                Urea.AddPrefix(prefix);
                GlucosemM.AddPrefix(prefix);
                Glucosemg.AddPrefix(prefix);
            }
        }
    }
}
