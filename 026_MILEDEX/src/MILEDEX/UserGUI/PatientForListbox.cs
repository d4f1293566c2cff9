/*
 * Holds one patient's list-box entry and renders it as a one-line label whose field order comes
 * from the shared static format, bracketing entries that are not final. Nested comparers sort such
 * entries by end date (newest first), last name or patient ID.
 */
using System;
using System.Collections;

namespace MILEDEX.UserGUI
{
	class PatientForListbox
	{
		/// <summary>
		/// Static, so changing it changes the label of every entry at once.
		/// </summary>
		public static ListboxItemFormat lbFormat = ListboxItemFormat.IDNameDate;
		public string PatientID, LastName, FirstName, Note;
		public DateTime EndDateTime;
		public bool Final;

		public PatientForListbox()
		{
		}

		public PatientForListbox(string aPatientID, string aFirstName, string aLastName, string aNote, bool aFinal, DateTime aEndDateTime)
		{
			PatientID = aPatientID;
			FirstName = aFirstName;
			LastName = aLastName;
			Note = aNote;
			Final = aFinal;
			EndDateTime = aEndDateTime;
		}
		public override string ToString()
		{
			return ToString(lbFormat);
		}

		string ToString(ListboxItemFormat lbif)
		{
			// Each case fills these seven slots; for ID "P1" and name Ann Lee the default gives
			// "P1 | Ann Lee | " plus the short date.
			string formatString = "{0}{1}{2}{3}{4}{5}{6}";
			// Non-final entries show as "(P1 | Ann Lee | ...)".
			if (!Final)
				formatString = "(" + formatString + ")"; 

			switch (lbif)
			{
				case ListboxItemFormat.DateIDName:
					return String.Format(formatString, EndDateTime.ToShortDateString(), " | ", PatientID, " | ", FirstName, " ", LastName);
				case ListboxItemFormat.NameIDDate:
					return String.Format(formatString, FirstName, " ", LastName, "|", PatientID, " | ", EndDateTime.ToShortDateString());
				// Any format value not matched above lands here.
				default://.IDNameDate:
					return String.Format(formatString, PatientID, " | ", FirstName, " ", LastName, " | ", EndDateTime.ToShortDateString());
			}

		}

		
		public class internalComparerDate : IComparer
		{
			/// <summary>
			/// Both arguments must be PatientForListbox.
			/// </summary>
			int IComparer.Compare(Object x, Object y)
			{
				// If we dont compare as below, the result will be ascending date order
				return ((PatientForListbox)y).EndDateTime.CompareTo(((PatientForListbox)x).EndDateTime); 
			}

		}

		public class internalComparerName : IComparer
		{
			int IComparer.Compare(Object x, Object y)
			{
				// If we dont compare as below, the result will be descending name order
				return ((PatientForListbox)x).LastName.CompareTo(((PatientForListbox)y).LastName);
			}

		}

		public class internalComparerID : IComparer
		{
			int IComparer.Compare(Object x, Object y)
			{
				// IDs compare as strings, so "10" sorts before "9".
				return ((PatientForListbox)x).PatientID.CompareTo(((PatientForListbox)y).PatientID);
			}
		}
	}
}
