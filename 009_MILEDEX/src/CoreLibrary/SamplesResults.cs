/*
 * Keeps a shared list of SampleItem queue entries, each collecting ASTM result strings for one
 * patient sample. Add registers a sample, matched by patient ID, time and catheter location
 * through SampleItem.Equals, and appends a result unless its parameter is already present.
 * ComposeASTMFinally looks the sample up, concatenates its results and removes it.
 */
using System;
using System.Collections.Generic;
using MILEDEX.Data;
using System.IO;
using MILEDEX.Common;

namespace MILEDEX.CoreLibrary
{
    public static class SamplesResults
    {
        internal static List<SampleItem> theSampleItems = new List<SampleItem>();

        internal static bool Add(SampleItem sampleItem, StringWriter sWrt)
        {
            bool ret = false;

            // Returns true only when the sample is new; later results are merged into the existing
            // entry found by equality, not into the instance passed in.
            int i = theSampleItems.IndexOf(sampleItem);
            if (i < 0)
            {
                theSampleItems.Add(sampleItem);
                i = theSampleItems.IndexOf(sampleItem);
                ret = true;
            }

            // A result is skipped when the stored item already holds one with the same parameter
            // name, so for a repeated parameter the first result is kept.
            if (sWrt != null && !(theSampleItems[i].ContainsParameter(sWrt.ToString())))
            {
                theSampleItems[i].theSampleResultsItems.Add(sWrt.ToString());
            }
            return ret;
        }

        internal static void Remove(SampleItem sampleItem)
        {
            int i = theSampleItems.IndexOf(sampleItem);
            if (i >= 0)
            {
                theSampleItems[i].theSampleResultsItems.Clear();
                theSampleItems.Remove(sampleItem);
            }
        }

        public static string ComposeASTMFinally(Patient aPat, string aCatheterLocation, DateTime aDateTime, int vialNr)
        {
            // Auto-control and preclinical locations are renamed before lookup, so they match only
            // samples stored under the new name; for example, "AutoControlHigh" finds an entry
            // stored as "Elevated".
            switch (aCatheterLocation)
            {
                case "AutoControlHigh":
                    aCatheterLocation = "Elevated";
                    break;
                case "AutoControlLow":
                    aCatheterLocation = "Low";
                    break;
                case "PreClinical":
                        aCatheterLocation = "Low";
                    break;
            }


            // This temporary item, built with no data server, serves only as a key for the
            // equality lookup; the method returns null when no matching sample was stored.
            SampleItem actSampleItem = new SampleItem(null, aPat, aCatheterLocation, aDateTime, vialNr);
            int i = theSampleItems.IndexOf(actSampleItem);
            if (i >= 0)
            {
                actSampleItem = theSampleItems[i];
                string ret = "";
                for (int j = 0; j < actSampleItem.theSampleResultsItems.Count; j++)
                {
                    ret += actSampleItem.theSampleResultsItems[j];
                }
                // Removing the sample after composing means its results are emitted only once.
                Remove(actSampleItem);
                return ret;
            }
            else
                return null;
        }
    }
}
