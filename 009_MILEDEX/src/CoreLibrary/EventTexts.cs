/*
 * Collects formatted event text strings in one shared static list and later concatenates and
 * empties them in one pass. Add detects duplicates by the writer's text alone.
 */
using System;
using System.Collections.Generic;
using MILEDEX.Data;
using System.IO;
using MILEDEX.Common;

namespace MILEDEX.CoreLibrary
{
    public static class EventTexts
    {
        internal static List<string> theEventItems;

        internal static bool Add(EventItem eventItem, StringWriter sWrt)
        {
            bool ret = false;

            if (sWrt == null)
                return false;

            if (theEventItems.IndexOf(sWrt.ToString()) < 0)
            {
                theEventItems.Add(sWrt.ToString());
                theEventItems.IndexOf(sWrt.ToString());
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Joins the texts in insertion order and then clears the list, so a second call returns
        /// null until new text is added; for example, "A" then "B" gives "AB".
        /// </summary>
        public static string ComposeASTMEventsFinally()
        {
            if (theEventItems.Count > 0)
            {
                string ret = "";
                for (int j = 0; j < theEventItems.Count; j++)
                {
                    ret += theEventItems[j];
                }

                theEventItems.Clear();
                return ret;
            }
            else
                return null;
        }
    }
}
