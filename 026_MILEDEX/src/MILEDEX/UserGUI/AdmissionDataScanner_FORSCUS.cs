/*
 * Walks a directory tree on a thread-pool thread, asks an IViewController to read each .xml file
 * as an admission, and collects the results into groups for a list box. PatientDataScanner owns
 * one nested Scanner at a time. The Scanner calls back into Scan_AdmissionDataFound for every
 * admission it recognises. That method merges admissions of the same patient into one
 * PatientAdmissionGroup and gives each admission without a patient its own AdmissionDataGroup.
 * AdmissionDataGroups is shared between the worker and callers and is locked on itself while it
 * changes. Callers start a scan with StartScanForAdmissionData and learn of progress through
 * OnAdmissionDataFound and OnScanComplete, both raised on the worker thread.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading;

using MILEDEX.Common;
using MILEDEX.Data;
using MILEDEX.ViewLibrary.Interfaces;

namespace MILEDEX.UserGUI
{
	/// <summary>
	/// Holds one or more admissions, with the directory each was found in at the same index of the
	/// second list; the constructor always adds the first pair, so index 0 exists.
	/// </summary>
	public class AdmissionDataGroup
	{
		public ArrayList thePatientAdmissions = new ArrayList();
		public ArrayList thePatientAdmissionPaths = new ArrayList();

		public AdmissionDataGroup(PatientAdmission aPatientAdmission, string path)
		{
			thePatientAdmissions.Add(aPatientAdmission);
			thePatientAdmissionPaths.Add(path);
		}

		public override string ToString()
		{
			// Shows the first admission's date followed by its unique ID in brackets.
			PatientAdmission firstadmission = thePatientAdmissions[0] as PatientAdmission;

			return string.Format("{1} ({0})", firstadmission.UniqueID.ToString(), firstadmission.AdmissionDate);
		}

		#region Special Comparer
		/// <summary>
		/// Compares two PatientAdmission objects, not groups, by AdmissionEndDate, earliest first.
		/// </summary>
		public class internalComparerDate : System.Collections.IComparer
		{
			int System.Collections.IComparer.Compare(object x, object y)
			{
				PatientAdmission A = x as PatientAdmission;
				PatientAdmission B = y as PatientAdmission;
				return A.AdmissionEndDate.CompareTo(B.AdmissionEndDate);
			}
		}
		#endregion
	}
	
	/// <summary>
	/// Groups all admissions of one patient; Final stays true only while every admission added so
	/// far is closed.
	/// </summary>
	public class PatientAdmissionGroup : AdmissionDataGroup
	{
		public Patient thePatient;
		public bool Final = true;
		/// <summary>
		/// Starts at DateTime.MinValue; both the list text and the date comparer use it.
		/// </summary>
		public DateTime EndDateTime = DateTime.MinValue;

		/// <summary>
		/// Static, so changing it changes the text of every group at once.
		/// </summary>
		public static ListboxItemFormat lbFormat = ListboxItemFormat.IDNameDate;

		public PatientAdmissionGroup(PatientAdmission aPatientAdmission, Patient aPatient, string subPath) : base(aPatientAdmission, subPath)
		{
			thePatient = aPatient;
			if(!aPatientAdmission.Closed)
				Final = false;
		}

		public override string ToString()
		{
			return ToString(lbFormat);
		}

        private string ToString(ListboxItemFormat lbif)
        {
            // Groups holding an open admission are shown in brackets, e.g. "(P1 | Ann Lee |
            // date)", against "P1 | Ann Lee | date" for a final one.
            string pattern = !Final ? "({0}{1}{2}{3}{4}{5}{6})" : "{0}{1}{2}{3}{4}{5}{6}";
            if (thePatientAdmissions.Count > 0)
            {
                switch (lbif)
                {
                    case ListboxItemFormat.DateIDName:
                        return string.Format(pattern, EndDateTime.ToShortDateString(), " | ", thePatient.PatientID, " | ", thePatient.FirstName, " ", thePatient.LastName);
                    case ListboxItemFormat.NameIDDate:
                        return string.Format(pattern, thePatient.FirstName, " ", thePatient.LastName, "|", thePatient.PatientID, " | ", EndDateTime.ToShortDateString());
                    default:
                        return string.Format(pattern, thePatient.PatientID, " | ", thePatient.FirstName, " ", thePatient.LastName, " | ", EndDateTime.ToShortDateString());
                }
            }
            else
                return "Unable to display patient data";
        }

		#region Special comparer
		public class internalComparerDate : System.Collections.IComparer
		{
			int System.Collections.IComparer.Compare(object x, object y)
			{
				PatientAdmissionGroup A = x as PatientAdmissionGroup;
				PatientAdmissionGroup B = y as PatientAdmissionGroup;
				// Compares B with A, so the latest end date sorts first.
				return B.EndDateTime.CompareTo(A.EndDateTime);
			}
		}

		public class internalComparerName : System.Collections.IComparer
		{
			int System.Collections.IComparer.Compare(object x, object y)
			{
				PatientAdmissionGroup A = x as PatientAdmissionGroup;
				PatientAdmissionGroup B = y as PatientAdmissionGroup;
				return A.thePatient.LastName.CompareTo(B.thePatient.LastName);
			}
		}

		public class internalComparerID : System.Collections.IComparer
		{
			int System.Collections.IComparer.Compare(object x, object y)
			{
				PatientAdmissionGroup A = x as PatientAdmissionGroup;
				PatientAdmissionGroup B = y as PatientAdmissionGroup;
				return A.thePatient.PatientID.CompareTo(B.thePatient.PatientID);
			}
		}
		#endregion
	}

	public class PatientDataScanner
	{
		private Scanner theScanner;
		
		#region Events
		public delegate void AdmissionDataFoundDelegate(bool newItem);
		public event AdmissionDataFoundDelegate OnAdmissionDataFound;

		private delegate void InnerAdmissionDataFoundDelegate(PatientAdmission adm, Patient pat, string path);
		#endregion

		/// <summary>
		/// Runs on the scanner's thread-pool thread. Matches the patient with Equals against
		/// existing patient groups. A match gets the admission and path appended and raises the
		/// event with false; otherwise a new group is added and the event gets true.
		/// </summary>
		private void Scan_AdmissionDataFound(PatientAdmission adm, Patient pat, string path)
		{
			Monitor.Enter(AdmissionDataGroups);

			if(pat != null)
			{
				foreach(AdmissionDataGroup theGroup in AdmissionDataGroups)
				{
					if (theGroup is PatientAdmissionGroup)
					{
						PatientAdmissionGroup PAG = theGroup as PatientAdmissionGroup;
						if (PAG.thePatient.Equals(pat))
						{
							PAG.thePatientAdmissions.Add(adm);
							PAG.thePatientAdmissionPaths.Add(path);
							
							if (!adm.Closed)
								PAG.Final = false;
							
							// The lock is released before the event is raised, so a handler may
							// itself lock AdmissionDataGroups.
							Monitor.Exit(AdmissionDataGroups);
							if(OnAdmissionDataFound != null)
								OnAdmissionDataFound(false);
							return;
						}
					}
				}
				AdmissionDataGroups.Add(new PatientAdmissionGroup(adm, pat, path));
			}
			else
				AdmissionDataGroups.Add(new AdmissionDataGroup(adm, path));

			Monitor.Exit(AdmissionDataGroups);
			if(OnAdmissionDataFound != null)
				OnAdmissionDataFound(true);
        }

		/// <summary>
		/// Shared with the worker thread; lock on this list before reading or changing it.
		/// </summary>
		public ArrayList AdmissionDataGroups = new ArrayList();

		#region Events
		public delegate void ScanCompleteDelegate(bool noException);
		public event ScanCompleteDelegate OnScanComplete;
		#endregion

		private void Scan_ScanComplete(bool noException)
		{
			if (OnScanComplete != null)
				OnScanComplete(noException);
		}

		/// <summary>
		/// One scan run; a new instance is made for every start, and an aborted one is left to run
		/// out on its own.
		/// </summary>
		class Scanner
		{
			ViewLibrary.Interfaces.IViewController theIViewController;

			string theDataPath;
		
			bool _aborted = false;

			InnerAdmissionDataFoundDelegate _onInnerAdmissionDataFound;
			public ScanCompleteDelegate _onScanComplete;

			public Scanner(string aDataPath, ViewLibrary.Interfaces.IViewController anIViewController, InnerAdmissionDataFoundDelegate onInnerAdmissionDataFound, ScanCompleteDelegate onScanComplete)
			{
				theIViewController	= anIViewController;
				theDataPath			= aDataPath;

				_onInnerAdmissionDataFound = onInnerAdmissionDataFound;
				_onScanComplete = onScanComplete;
			}

			/// <summary>
			/// Depth-first: all .xml files of a directory are offered to the view controller before
			/// its subdirectories are entered. A directory that can't be listed counts as empty, so
			/// it is skipped without failing the scan.
			/// </summary>
			private void DoScan(string aPath)
			{
				if(!Directory.Exists(aPath))
					return;

				PatientAdmission thePatientAdmission;
				Patient thePatient;
				
				string[] filenames;
				try
				{
					filenames = Directory.GetFiles(aPath, "*.xml");
				}
				catch 
				{
					filenames = new string[]{};
				}

				foreach(string admissionFile in filenames)
				{
					// Abort is checked before each file and again before reporting, so once it is
					// seen no further file is read or reported.
					if(_aborted) return;
					if(theIViewController.ScanForAdmissionData(admissionFile, out thePatientAdmission, out thePatient))
					{
						if (_aborted) return;
						// The directory, not the file name, is passed on and stored in the group.
						_onInnerAdmissionDataFound(thePatientAdmission, thePatient, aPath);
					}
				}

				string[] onderdirectories;
				try
				{
					// aPath is already the full path (theDataPath, or one that GetDirectories gave).
					onderdirectories = Directory.GetDirectories(aPath);
				}
				catch
				{
					onderdirectories = new string[]{};
				}
				foreach(string subDir in onderdirectories)
				{
					this.DoScan(subDir);
		        }
			}

			/// <summary>
			/// Signature matches WaitCallback; the argument is ignored. Any exception out of DoScan
			/// ends the scan and is reported as noException false; an aborted scan reports nothing.
			/// </summary>
			public void Run(object o)
			{
				bool noException = true;
				try
				{
					DoScan(theDataPath);
				}
				catch
				{
					noException = false;
				}
				finally
				{
					if (!_aborted)
						_onScanComplete(noException);
				}
			}

			/// <summary>
			/// Only sets a flag; the worker stops at its next check, not at once.
			/// </summary>
			public void Abort()
			{
				_aborted = true;
			}
		}

		/// <summary>
		/// Also empties AdmissionDataGroups, so results from an earlier run are gone.
		/// </summary>
		public void StopScanForAdmissionData()
		{
			if(theScanner!=null)
			{
				theScanner.Abort();
				theScanner = null;
			}
			lock( AdmissionDataGroups )
			{
				AdmissionDataGroups.Clear();
			}
		}

		public void StartScanForAdmissionData(string path, ViewLibrary.Interfaces.IViewController theIViewController)
		{
			StopScanForAdmissionData();
			theScanner = new Scanner(path, theIViewController, new InnerAdmissionDataFoundDelegate(Scan_AdmissionDataFound), new ScanCompleteDelegate(Scan_ScanComplete));
			// Returns at once; all callbacks come from the pool thread.
			ThreadPool.QueueUserWorkItem(new WaitCallback(theScanner.Run));
		}
	}
}
