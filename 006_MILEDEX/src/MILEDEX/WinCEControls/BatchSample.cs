/*
 * Extends VialStatus with a sample time, a patient name and a catheter; the time starts at today's
 * date with no time of day. StepStatus cycles the vial state: a vial or ready state becomes empty,
 * and an empty one becomes a vial. Analysing or unavailable vials keep their state and play a
 * question sound instead.
 */
using System;

namespace MILEDEX.WinCEControls
{
	public class BatchSample : VialStatus
	{
		private DateTime _theDateTime;
		private string _patientName;
		private string _Catheter;

		public DateTime theDateTime
		{
			get
			{
				return _theDateTime;
			}
			set
			{
				_theDateTime = value;
			}
		}

		public string PatientName
		{
			get
			{
				return _patientName;
			}
			set
			{
				_patientName = value;
			}
		}

		public string Catheter
		{
			get
			{
				return _Catheter;
			}
			set
			{
				_Catheter = value;
			}
		}

		public BatchSample()
		{
			theDateTime = DateTime.Today;
		}

		public void StepStatus()
		{
			switch(Status)
			{
				case VialStatusEnum.Analysing:
					Sound.PlayQuestion();
					break;
				case VialStatusEnum.Vial:
				case VialStatusEnum.Ready:
					Status = VialStatusEnum.Empty;
					break;
				case VialStatusEnum.Empty:
					Status = VialStatusEnum.Vial;
					break;
				case VialStatusEnum.NotAvailable:
					Sound.PlayQuestion();
					break;
			}
		}


	}
}
