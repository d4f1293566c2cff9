using System;
using System.Collections.Generic;
using MILEDEX.Data;

namespace MILEDEX.CoreLibrary
{
    /// <summary>
    /// Represents a sample that can stay in the queue until either an alarm is raised due to failure or a success is detected.
    /// </summary>
    internal class SampleItem
    {
        internal Patient thePatient;
        internal string theCatheterLocation;
        internal DateTime theDateTime;
        internal List<string> theSampleResultsItems;
        internal DataServerASTM theDataServer;
        internal int theVialNr;

        //return the content between the R and the highest ^
        //E.g.: C||Ascorbat|OD|0.6444\r\r\nR||NO2^Ascorbat-Start (Absorbance-Slope)|mOD/min|158.7572 
        private string GetParameterFromResultString(string aASTMResultString)
        {
            // Only the first 'R' is looked for; in a lone result string it sits at index 0, and in
            // a concatenated string it sits further in.
            int start = aASTMResultString.IndexOf('R');
            //Because of the special composition of the result strings, only the first R (the 3rd character) has to be considered
            if (start == 0)
                //If the index is 0 the string contains only its own result string and we can start from position 6
                aASTMResultString = aASTMResultString.Substring(6);
            else
            {
                int SoloStart = aASTMResultString.IndexOf("\r\r\nR||^^^");
                //If the index is not less than 0 the string is a part of a concatenation of results strings from different sources 
                //and we can start from index+9
                if (SoloStart >= 0)
                {
                    // Index plus 9 skips the three characters "\r\r\n" and the six-character
                    // "R||^^^" prefix.
                    aASTMResultString = aASTMResultString.Substring(SoloStart + 9);
                }
                else
                {
                    // A string with no lone result record gives an empty parameter, which is still
                    // compared by ContainsParameter below.
                    return "";
                }
            }

            int Ende = aASTMResultString.IndexOf('^', 0);
            // A '^' at index 0 or no '^' at all both give an empty parameter.
            if (Ende > 0)
                return aASTMResultString.Substring(0, Ende);
            else
                return "";
        }

        /// <summary>
        /// True when a stored result already carries the same parameter name, so SamplesResults.Add
        /// can skip duplicates. An input without a parameter gives "" and matches any stored result
        /// that also yields "".
        /// </summary>
        internal bool ContainsParameter(String aASTMResultString)
        {
            String AParameter = GetParameterFromResultString(aASTMResultString);

            for (int i = 0; i < this.theSampleResultsItems.Count; i++)
            {
                // Only stored results containing "R||^^^" are compared; other stored texts never
                // count as a match.
                if (this.theSampleResultsItems[i].IndexOf("R||^^^") >= 0)
                    if (AParameter.Equals(GetParameterFromResultString(this.theSampleResultsItems[i])))
                        return true;
            }
            return false;
        }

        public SampleItem(DataServerASTM aDataServer, Patient aPatient, string aCatheterLocation, DateTime aDateTime, int vialNr)
        {
            thePatient = aPatient;
            theCatheterLocation = aCatheterLocation;
            theDateTime = aDateTime;
            theSampleResultsItems = new List<string>();
            theDataServer = aDataServer;
            theVialNr = vialNr;
        }

        internal void Add(string aSampleResultItem)
        {
            theSampleResultsItems.Add(aSampleResultItem);
        }

        internal void Clear()
        {
            theSampleResultsItems.Clear();
        }

        /// <summary>
        /// Two samples are equal by patient ID, time and catheter location; the vial number and the
        /// stored results are ignored. GetHashCode is not overridden, so only list searches such as
        /// IndexOf rely on this.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is SampleItem)
            {
                SampleItem sampleItem = obj as SampleItem;
                // Throws if either patient or the catheter location is null.
                if (thePatient.PatientID.Equals(sampleItem.thePatient.PatientID) && theDateTime.Equals(sampleItem.theDateTime)
                    && theCatheterLocation.Equals(sampleItem.theCatheterLocation))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return base.Equals(obj);
            }
        }
    }
}
