using System;

namespace MILEDEX
{
	namespace Data
	{
		/// <summary>
		/// Enkel data klass för att lagra patientdata, som nr och id.
		/// </summary>
		public class Patient
		{
			/// <summary>
			/// Efterfrågad intern patientnr. Används för att foreign keys i TrendcurveSample/filnamn.
			/// </summary>
			public int PatientNr = 0;			
            /// <summary>
            /// Final is not compared by Equals and is not carried over by Copy.
            /// </summary>
            public bool Final = false;
			/// <summary>
			/// Med patientID avses patientens personnummer.
			/// </summary>
			public string PatientID = "";
			/// <summary>
			/// Patientens efternamn
			/// </summary>
			public string LastName = "";
			/// <summary>
			/// Patientens förnamn
			/// </summary>
			public string FirstName = "";
			/// <summary>
			///	Default constructor
			/// </summary>
			public Patient()
			{
			}
			/// <summary>
			/// Constructor tillåter initialisering av PatientID och FirstName samt LastName
			/// </summary>
			/// <param name="aPatientID">Personnummer</param>
			public Patient(string aPatientID) : this()
			{
				// init PID
				PatientID = aPatientID;
			}
			/// <summary>
			/// Costructor tillåter initialisering av PatientID och personuppgifterna.
			/// </summary>
			/// <param name="aPatientID">Personnummer</param>
			/// <param name="aFirstName">Förnamn</param>
			/// <param name="aLastName">Släktnamn</param>
			public Patient(string aPatientID, string aFirstName, string aLastName) : this(aPatientID)
			{
				// init LastName
				LastName = aLastName;
				
				// init FirstName
				FirstName = aFirstName;
			}
			/// <summary>
			///	Returns the personal number.
			/// </summary>
			/// <returns>The personal number.</returns>
			public override string ToString()
			{
				// Only the personal number is returned, so lists that show a Patient through
				// ToString show the ID alone.
				return PatientID;
			}
			/// <summary>
			/// /Returns detailed string.
			/// </summary>
			/// <returns></returns>
			public string ToStringDetailed()
			{
				// The order is last name, first name, ID, each separated by one space. Empty parts
				// still leave their separators in the string.
				return LastName + " " + FirstName + " " + PatientID;
			}
	
			/// <summary>
			/// Compares the PatientID as strings ignoring case. 
			/// First name and Last name are not considered in the compare.
			/// </summary>
			/// <param name="obj"></param>
			/// <returns></returns>
			public override bool Equals(object obj)
			{
				// Equality depends only on PatientID with case ignored, so "abc" and "ABC" are the
				// same patient. PatientNr and the names are not compared.
				if (obj is Patient)
					return (obj as Patient).PatientID.ToUpper() == PatientID.ToUpper();
				return false;
			}
            /// <summary>
            /// Hashcode can be equal for a qty of Patient objects
            /// </summary>
            /// <returns></returns>
            public override int GetHashCode()
            {
                // Hashes the PatientID as Equals compares it, ignoring case.
                return PatientID.ToUpper().GetHashCode();
            }

			/// <summary>
			/// Only the ID and the names are copied. PatientNr and Final go back to their defaults
			/// in the copy.
			/// </summary>
			public Patient Copy()
			{
				return new Patient(PatientID, FirstName, LastName);
			}
		}

		/// <summary>
		/// Copies the ID and names from a Patient. PatientNr and Final on the source are not taken
		/// over.
		/// </summary>
		public class PatientDetailed : Patient
		{
			public bool ThisIsANewPatient;
			public PatientAdmission theAdmission = null;
			public string Note = "";
			public bool IsOkToEnd = true;
			/// <summary>
			/// The Patient passed in must not be null, because its fields are read directly.
			/// </summary>
			public PatientDetailed(Patient aPatient, string aNote)
			{
				PatientID = aPatient.PatientID;
				FirstName = aPatient.FirstName;
				LastName = aPatient.LastName;
				Note = aNote;
			}
			/// <summary>
			/// The admission is stored by reference, not copied.
			/// </summary>
			public PatientDetailed(Patient aPatient, string aNote, PatientAdmission anAdmission)
			{
				PatientID = aPatient.PatientID;
				FirstName = aPatient.FirstName;
				LastName = aPatient.LastName;
				Note = aNote;
				theAdmission = anAdmission;
			}
			public PatientDetailed()
			{
				PatientID = "";
				FirstName = "";
				LastName = "";
			}

			public override string ToString()
			{
				return ToStringDetailed();
			}
		}

		/// <summary>
		/// An admission counts as open while AdmissionEndDate keeps its DateTime.MinValue default.
		/// </summary>
		public class PatientAdmission
		{
			public enum DataReductionState {drsUnknown, drsMDDataHasNOTBeenReduced, drsMDDataHasBeenReduced}
			public Guid UniqueID;
            public DateTime AdmissionDate;
            public int IdentityDB;
			public string PatientID = "";
			public DateTime AdmissionEndDate = DateTime.MinValue;
			public string CreatedByMachine = "";
			public string Note = "";
			/// <summary>
			/// New admissions start as not reduced, not as drsUnknown.
			/// </summary>
			public PatientAdmission.DataReductionState DataReduction = PatientAdmission.DataReductionState.drsMDDataHasNOTBeenReduced;
			public bool Closed
			{
				// Closed is derived only from the end date. Setting any date other than
				// DateTime.MinValue closes the admission.
				get {return !AdmissionEndDate.Equals(DateTime.MinValue);}
			}
			public PatientAdmission Copy()
			{
				// Makes a field-by-field copy that keeps the same UniqueID, so the copy Equals the
				// original.
				return new PatientAdmission(){AdmissionDate = AdmissionDate, AdmissionEndDate = AdmissionEndDate, CreatedByMachine = CreatedByMachine, IdentityDB = IdentityDB, Note = Note, PatientID = PatientID, UniqueID = UniqueID, DataReduction = DataReduction};
			}

			public override bool Equals(object obj)
			{
                // Two admissions are equal only when their UniqueID matches. All other fields are
                // ignored.
                if (obj is PatientAdmission)
                    return this.UniqueID.Equals((obj as PatientAdmission).UniqueID);
				return false;
			}

			public override int GetHashCode()
			{
				return UniqueID.GetHashCode();
			}
		}

		public class Recording : ICloneable
		{
			public int IdentityDB;
            public string AnalyteCode;
			public DateTime StartTime;
            public string CatheterLocation;
            public int AdmissionCodeDB;
			#region ICloneable Members

			public object Clone()
			{
				// Makes a shallow copy. All fields are value types or strings, so the copy does
				// not share mutable state.
				return MemberwiseClone();
			}
			#endregion

		}
	}

}
