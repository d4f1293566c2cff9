/*
 * Holds one event entry (patient, event text, timestamp and source data server) and defines
 * equality by patient ID, timestamp and event text only. Two items that differ only in their data
 * server are equal, and comparing with anything that is not an EventItem falls back to reference
 * equality.
 */
using System;
using MILEDEX.Data;

namespace MILEDEX.CoreLibrary
{
    /// <summary>
    /// Represents an Event item.
    /// </summary>
    internal class EventItem
    {
        internal Patient thePatient;
        internal string theEventText;
        internal DateTime theDateTime;
        internal DataServerASTM theDataServer;

        public EventItem(DataServerASTM aDataServer, Patient aPatient, string anEventText, DateTime aDateTime)
        {
            thePatient = aPatient;
            theEventText = anEventText;
            theDateTime = aDateTime;
            theDataServer = aDataServer;
        }

        /// <summary>
        /// Both this item and the other need non-null thePatient and theEventText, otherwise the
        /// comparison throws a NullReferenceException.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is EventItem)
            {
                EventItem eventItem = obj as EventItem;
                if (thePatient.PatientID.Equals(eventItem.thePatient.PatientID) 
                    && theDateTime.Equals(eventItem.theDateTime)
                    && theEventText.Equals(eventItem.theEventText))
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
