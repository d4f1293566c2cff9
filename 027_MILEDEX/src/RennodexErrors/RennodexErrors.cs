using System;
using System.Collections;

namespace MILEDEX.RennodexErrors
{
	/// <summary>
	/// Klass som beskriver ett fel som inträffat i systemet.
	/// </summary>
	public class RennodexError
	{
		/// <summary>
		/// Det objekt som signalerat felet
		/// </summary>
		internal object Issuer;
		/// <summary>
		/// Den felkod som Issuer använt vid felrapporten.
		/// </summary>
		internal int IssuerCode;
        /// <summary>
        /// Left at the first enum value unless a subclass constructor or the caller sets it.
        /// ErrorHandler reports an error only when this is not NoError.
        /// </summary>
        public ErrorLevelEnumeration ErrorLevel;
		/// <summary>
		/// Historiska underliggande fel som orsakade detta felet.
		/// </summary>
        public ArrayList SubsequentErrors = new ArrayList();
        /// <summary>
        /// Set when the object is created, not when the error is reported.
        /// </summary>
        public DateTime TimeStamp = System.DateTime.Now;

		// Returnera true om detta objekt signalerat med denna felkod.
		internal bool IssuedBy(object anErrorIssuer, int anIssuerCode)
		{
			// Issuer is compared by reference, so the issuer must be the same object instance that
			// reported the error.
			return Issuer == anErrorIssuer && IssuerCode == anIssuerCode;
		}
		public virtual string DebugString()
		{
			string message;
			message = string.Format(" Issuer {0} IssuerCode {1}\n",Issuer,IssuerCode);
			return message;
		}

		/// <summary>
		/// Equal errors must have the same runtime type, Issuer, IssuerCode and ErrorLevel.
		/// ErrorHandler uses this to skip an error that repeats the last one recorded.
		/// </summary>
		public override bool Equals(object obj)
		{
			// Issuer is dereferenced here, so it must already be set, which AddErrorReport does.
			return obj.GetType().Equals(this.GetType())
				&& this.Issuer.Equals((obj as RennodexError).Issuer)
				&& this.IssuerCode.Equals((obj as RennodexError).IssuerCode)
                && this.ErrorLevel.Equals((obj as RennodexError).ErrorLevel);
		}
	}

    /// <summary>
    /// The default ErrorLevel is kept, because this constructor does not set one.
    /// </summary>
    public class NoReagentError : RennodexError
    {
        public String AnalyteCode = "";
        public NoReagentError(String analyteCode)
        {
            this.AnalyteCode = analyteCode;
        }
    }

    public class RennodexWorkpackagePerformActionException : RennodexError
    {
        public string ExceptionMessage;
        public string WorkpackageClass;

        /// <summary>
        /// Argument {0} is the message and {1} the class, as placed in the argument list.
        /// </summary>
        public override string DebugString()
        {
            string txt;
            txt = string.Format("Exception during RequestWork( {0}). Exception {1}. {2}",
                ExceptionMessage, this.WorkpackageClass, base.DebugString());
            return txt;
        }
    }
	/// <summary>
	/// Klass för att beskriva ett fel på HW funktionerna.
	/// </summary>
	public class HWCommunicationError : RennodexError
	{
		/// <summary>
		/// HW API component metodens nummer
		/// </summary>
		public uint MethodNo;
		/// <summary>
		/// HW API component felkoden
		/// </summary>
		public uint ErrorCode;

		/// <summary>
		/// Skapar ett fel.
		/// </summary>
		public HWCommunicationError()
		{
			// All hardware communication errors are classed as HardwareFailure when they are
			// created.
			ErrorLevel = ErrorLevelEnumeration.HardwareFailure;
		}
		public override string DebugString()
		{
			string message;
			message = string.Format("APIMethodNo {0} APIErrorCode{1} {2}"
				,MethodNo
				,ErrorCode 
				,base.DebugString()
				);
			return message;
		}
		public override bool Equals(object obj)
		{
			// The base check fixes the runtime type first, which makes the cast below non-null.
			return base.Equals(obj) 
				&& this.MethodNo.Equals((obj as HWCommunicationError).MethodNo)
				&& this.ErrorCode.Equals((obj as HWCommunicationError).ErrorCode);
		}
	}

	/// <summary>
	/// Klass för att beskriva ett redovisa ett fel med omrörning
	/// </summary>
	public class MixingError : RennodexError
	{
		/// <summary>
		/// Skapar ett fel.
		/// </summary>
		public MixingError()
		{
			ErrorLevel = ErrorLevelEnumeration.HardwareFailure;
		}
		public override string DebugString()
		{
			string message;
			message = string.Format("Mixing error. {0}", base.DebugString());
			return message;
		}
	}

	/// <summary>
	/// Klass för att beskriva ett hålningsfel
	/// </summary>
	public class PiercingError : RennodexError
	{
		/// <summary>
		/// Skapar ett fel.
		/// </summary>
		public PiercingError()
		{
			ErrorLevel = ErrorLevelEnumeration.HardwareFailure;
		}
		public override string DebugString()
		{
			string message;
			message = string.Format("Piercing error. {0}", base.DebugString());
			return message;
		}
	}

	/// <summary>
	/// Klass för att beskriva ett injektionsprocessfel
	/// </summary>
	public class InjectionProcessError : RennodexError
	{
		public string AnalyteCode;

		/// <summary>
		/// Skapar ett fel.
		/// </summary>
		/// <param name="theAnalyteCode">Analytens kod</param>
		public InjectionProcessError(string theAnalyteCode)
		{
			AnalyteCode = theAnalyteCode;
			ErrorLevel = ErrorLevelEnumeration.HardwareFailure;
		}

		public override string DebugString()
		{
			string message;
			message = string.Format("An error occurred during an injection process. {0}", base.DebugString());
			return message;
		}
	
	}

    /// <summary>
    /// Error class to represent a "double airgap" issue regarding injections
    /// </summary>
    public class DoubleAirGapIssueError : RennodexError
    {
        public string AnalyteCode;
        public string Message;
        public DoubleAirGapIssueError(string theAnalyteCode, string aMessage)
        {
            this.AnalyteCode = theAnalyteCode;
            this.Message = aMessage;
            // Double and missing air gaps are analysis errors, not hardware failures.
            this.ErrorLevel = ErrorLevelEnumeration.AnalysisError;
        } // DoubleAirGapIssueError

        public override string DebugString()
        {
            // Argument {1} is the message and {0} is the base text, which is appended last.
            return string.Format(
                "Double Airgap issue occurred during an injection process of {1}. {0}",
                base.DebugString(), this.Message);
        } // DebugString
    } // DoubleAirGapIssueError

    /// <summary>
    /// Error class to represent a "no airgap" issue regarding injections
    /// </summary>
    public class NoAirGapIssueError : RennodexError
    {
        public string AnalyteCode;
        public string Message;
        public NoAirGapIssueError(string theAnalyteCode, string aMessage)
        {
            this.AnalyteCode = theAnalyteCode;
            this.Message = aMessage;
            this.ErrorLevel = ErrorLevelEnumeration.AnalysisError;
        } // NoAirGapIssueError

        public override string DebugString()
        {
            return string.Format(
                "No Airgap issue occurred during an injection process of {1}. {0}",
                base.DebugString(), this.Message);
        } // DebugString
    } // NoAirGapIssueError
	/// <summary>
	/// Klass som beskriver ett databasfel.
	/// </summary>
	public class DBError : RennodexError
	{
		/// <summary>
		/// Skapar ett fel.
		/// </summary>
		public DBError()
		{
			ErrorLevel = ErrorLevelEnumeration.DBFailure;
		}
		public override string DebugString()
		{
			string message;
			message = string.Format("Database error. {0}", base.DebugString());
			return message;
		}
	}
	/// <summary>
	/// Every wash and waste condition asks the user to act. Subclasses only change the text.
	/// </summary>
	public abstract class WashWasteError : RennodexError
	{
		public WashWasteError()
		{
			ErrorLevel = ErrorLevelEnumeration.UserInteractionNeeded;
		}
	}

	public class WashContainerEmptyError : WashWasteError
	{
		public override string DebugString()
		{
			string message;
			message = string.Format("Rinsing fluid container is empty. {0}", base.DebugString());
			return message;
		}
	}

	public class WasteContainerFullError : WashWasteError
	{
		public override string DebugString()
		{
			string message;
			message = string.Format("Waste container is full. {0}", base.DebugString());
			return message;
		}
	}

	public class WashBottleNotPresentError : WashWasteError
	{
		public override string DebugString()
		{
			string message;
			message = string.Format("Rinsing fluid container is not present. {0}", base.DebugString());
			return message;
		}
	}

	public class WasteBottleNotPresentError : WashWasteError
	{
		public override string DebugString()
		{
			string message;
			message = string.Format("Waste bottle is not present. {0}", base.DebugString());
			return message;
		}
	}

	public class WashWasteDoorNotClosedError : WashWasteError
	{
		public override string DebugString()
		{
			string message;
			message = string.Format("Wash-Waste door is not closed. {0}", base.DebugString());
			return message;
		}
	}

	/// <summary>
	/// Klass som beskriver ett analysfel.
	/// </summary>
	public class AnalyzeFailedError : RennodexError
	{

		//Either the vial reference number or the bottle reference number is set - but not both.
		//Use ReferenceNumber and isBottle to figure out what was set.
		private int VialReferenceNumber = int.MaxValue;
		/// <summary>
		/// int.MaxValue marks the number that is not in use. A vial number equal to int.MaxValue
		/// would therefore be read as a bottle.
		/// </summary>
		private int BottleReferenceNumber = int.MaxValue;

		//The analyte code of the sample.
		public String AnalyteCode;

		/// <summary>
		/// Returns the reference number.
		/// </summary>
		/// <param name="isBottle">True if the reference number is a bottle number, false otherwise.</param>
		/// <returns>The reference number.</returns>
		public int ReferenceNumber(out bool isBottle)
		{
			// The vial number is checked first. If it is unset, the bottle number is returned even
			// if it is unset as well.
			if (VialReferenceNumber != int.MaxValue)
			{
				isBottle = false;
				return VialReferenceNumber;
			}
			isBottle = true;
			return BottleReferenceNumber;
		}

		/// <summary>
		/// Skapar ett fel.
		/// </summary>
		/// <param name="theAnalyteCode"></param>
		/// <param name="theReferenceNumber"></param>
		/// <param name="isBottle"></param>
		public AnalyzeFailedError(string theAnalyteCode, int theReferenceNumber, bool isBottle)
		{
			AnalyteCode = theAnalyteCode;
			// Only one of the two numbers is stored. The other keeps the int.MaxValue marker.
			if (isBottle)
			{
				BottleReferenceNumber = theReferenceNumber;
			}
			else
			{
				VialReferenceNumber = theReferenceNumber;
			}

			// klass specifikt för felnivå
			ErrorLevel = ErrorLevelEnumeration.AnalysisError;
		}
		public override string DebugString()
		{
			string message;
			// Argument {1} is the analyte and comes first in the text; the base text comes after
			// it.
			message = string.Format("Analyze of {1} failed. {0}"
				,base.DebugString()
				,AnalyteCode
				);
			return message;
		}
	}

	/// <summary>
	/// Klass som beskriver ett fel på pump.
	/// </summary>
	public class ReturnPumpError : RennodexError
	{
		public string ExceptionMessage;

		/// <summary>
		/// Skapar ett fel.
		/// </summary>
		public ReturnPumpError()
		{
			ErrorLevel = ErrorLevelEnumeration.HardwareFailure;
		}
		public override string DebugString()
		{
			string message;
			message = string.Format("Return pump error. {0}. Message {1}", base.DebugString(), ExceptionMessage);
			return message;
		}
	}

	/// <summary>
	/// Klass som beskriver ett fel när ett reagensset har fastnat.
	/// </summary>
	public class RackMoveError : RennodexError
{
    /// <summary>
    /// The rack holder is part of equality, so the same fault on different holders is recorded
    /// separately.
    /// </summary>
    public uint RackHolderCode;
    public override bool Equals(object obj)
    {
        return base.Equals(obj)
            && this.RackHolderCode.Equals((obj as RackMoveError).RackHolderCode);
    }
    public override string DebugString()
    {
        return string.Format("ReagentSet {0} stucked. {1}", this.RackHolderCode, base.DebugString());
    }
}
	/// <summary>
	/// Klass som beskriver ett fel vid isättning av reagensset i Rennodex
	/// </summary>
    public class RackInsertError : RackMoveError
    {
        public RackInsertError()
        {
            // Insert errors need the user to act. RackMoveError itself keeps the default level.
            ErrorLevel = ErrorLevelEnumeration.UserInteractionNeeded;
        }
    }
    /// <summary>
    /// Klass som beskriver ett fel vid isättning av utbytesreagensset i Rennodex när reagenset har slagit i ramen
    /// </summary>
    public class RackInsertBarError : RackInsertError
    {
        public override string DebugString()
        {
            return string.Format("The rack hit the bar. {0}", base.DebugString());
        }
    }
    /// <summary>
    /// Klass som beskriver ett fel vid isättning av utbytesreagensset i Rennodex när kassettkoden inte kunde läsas från bottenplattan
    /// </summary>
    public class RackInsertEmptyCodeError : RackInsertError
    {
        public override string DebugString()
        {
            return string.Format("Empty cassette code. {0}", base.DebugString());
        }
    }
    /// <summary>
    /// Klass som beskriver ett fel vid isättning av utbytesreagensset i Rennodex när en kassettkod lästes men inget rack finns
    /// </summary>
    public class RackInsertCodeButNoRackError : RackInsertError
    {
        public override string DebugString()
        {
            return string.Format("Cassette code but no rack. {0}", base.DebugString());
        }
    }

	/// <summary>
	/// Klass som beskriver ett exakt detektionsenhetsfel.
	/// Exakt betyder att inte uppmätningsproceduren vet vad som gått fel,
	/// bara att felet inträffat. Detta tas om hand högre upp i systemet.
	/// </summary>
	public class FindCenterVolumeError : RennodexError
	{
		public override string DebugString()
		{
			string message;
			message = string.Format("Find Center Volume failed. {0}", base.DebugString());
			return message;
		}
	}
}
