/*
 * Sends MD measurement results as one framed line of quoted, comma-separated fields followed by a
 * checksum. SendMDMeasurement packs its parameters into an object array. Wrap runs the builder on
 * a UTF-8 string writer, sends the result and advances MessageCounter, which supplies the first
 * field of each line. The start and stop wrappers that frame every line default to control
 * characters and can be replaced by the contents of two files read once in the constructor. Among
 * the overrides here, only SendMDMeasurement builds a message; the other send methods have empty
 * bodies.
 */
using System;
using System.IO;
using System.Globalization;
using System.Text;
using MILEDEX.Common;
using MILEDEX.Chemistry;
using MILEDEX.ViewLibrary;
using MILEDEX.ViewLibrary.Enumerations;
using MILEDEX.SeriesBase;
using MILEDEX.Data;

namespace MILEDEX.CoreLibrary
{
	internal class DataServerMiledexExt : DataServerTcp
	{
        /// <summary>
        /// Numbers the messages starting at 1. It is incremented after every message that was
        /// built and sent.
        /// </summary>
        private int MessageCounter = 1;
		private const string START_WRAPPER_FILENAME = @"C:\PELNOVIK\MCU\MILEDEXExtStartWrapper.dat";
		private const string STOP_WRAPPER_FILENAME = @"C:\PELNOVIK\MCU\MILEDEXExtStopWrapper.dat";
        /// <summary>
        /// Defaults: a vertical tab before the line, and a file separator plus CR after it.
        /// </summary>
        internal string StartWrapper = "\x0b";
        internal string StopWrapper = "\x1c" + "\r";
		private const string CrLf = "\r\n";

        private System.Text.UTF8Encoding utf8 = new UTF8Encoding();

        /// <summary>
        /// Sums the characters of s modulo 256. For well-formed text the UTF-8 round trip returns
        /// the same characters, and each cast to byte keeps only the low 8 bits, so a non-ASCII
        /// character contributes its code point mod 256. Example: quote, 1, quote, comma adds
        /// 34+49+34+44 = 161.
        /// </summary>
        private byte GetUTF8Checksum(string s)
        {
            byte[] encodedBytes = utf8.GetBytes(s);
            char[] decodedChars = utf8.GetChars(encodedBytes);
            byte sum = 0;
            foreach (char c in decodedChars)
            {
                byte b = (byte)c;
                sum += b;
            }
            return sum;
        }

        /// <summary>
        /// Sends the text UTF-8 encoded exactly as given; the framing is already part of the text
        /// built in DoBuildMDMeasurementMessage.
        /// </summary>
        protected override void DoSendText(string text, int timeout)
        {
            ((DataDispatchCentral)theSender).SendText_UTF8(text, timeout);
        }

        /// <summary>
        /// Returns the whole file decoded as UTF-16 text, or an empty string on any failure.
        /// FileMode.OpenOrCreate creates an empty file when none exists, so a missing file reads as
        /// empty and exists afterwards.
        /// </summary>
        private string ReadFileToEnd(string fileName)
        {
            try
            {
                using (System.IO.FileStream f = new FileStream(fileName, System.IO.FileMode.OpenOrCreate))
                {
                    try
                    {
                        using (System.IO.StreamReader r = new System.IO.StreamReader(f, Encoding.Unicode))
                        {
                            try
                            {
                                return r.ReadToEnd();
                            }
                            finally
                            {
                                r.Close();
                            }
                        }
                    }
                    finally
                    {
                        f.Close();
                    }
                }
            }
            catch
            {
                return "";
            }
        }

		internal DataServerMiledexExt(string remoteClient,int port) : base (remoteClient,port)
		{
			// A wrapper file with content replaces the default wrapper; a missing or empty file
			// keeps the default framing.
			string startWrapper = ReadFileToEnd(START_WRAPPER_FILENAME);
			string stopWrapper  = ReadFileToEnd(STOP_WRAPPER_FILENAME);
			if (startWrapper.Length > 0) StartWrapper = startWrapper;
			if (stopWrapper.Length > 0) StopWrapper = stopWrapper;
			theSender.SetRemoteHost(remoteClient,port,"");
		}

		public override ExportProtocolEnum GetExportProtocol()
		{
			return ExportProtocolEnum.MILEDEX_EXT;
		}

		/// <summary>
		/// This Wrap sends the built text itself. An exception is logged, and the return in the
		/// catch skips both the send and the counter increment, so a failed build leaves its number
		/// for the next message. The text is read after the finally block has closed the writer.
		/// </summary>
		private void Wrap(Wrapee method,object[] args)
		{
			using (StringWriterWithEncoding sWrt = new StringWriterWithEncoding(System.Text.Encoding.UTF8))
			{
				try
				{
					method(sWrt,args);
				}
				catch (Exception exc)
				{
					LogMaster.AddToLog(LogMaster.Filter_General, string.Format("Exception in DataServerMiledexExt.Wrap({0})", exc.Message));
					return;
				}
				finally
				{
					sWrt.Close();
				}
                DoSendText(sWrt.ToString());
			}
            MessageCounter++;
		}

		public override void AppendEvent(StringWriterWithEncoding sWrt, Patient pat, DateTime eventTime, string eventText)
		{
		}

		private void DoBuildMDMeasurementMessage(StringWriterWithEncoding sWrt, object[] args)
		{
			// Reads only the patient, the unit and catheter strings, the measurement time and the
			// concentration, but the skipped slots must still be present, since each read advances
			// the index through SendMDMeasurement's 17-slot order.
			int iCounter = 0;
			Patient pat = args[iCounter++] as Patient ;
			_ = args[iCounter++];
			string analyte                  = args[iCounter++] as string; 
            string analyteUnit              = args[iCounter++] as string; 
            string displayUnit              = args[iCounter++] as string; 
			string catheterLocation         = args[iCounter++] as string; 
			DateTime measurementTime        = (DateTime)args[iCounter++] ;
			_ = args[iCounter++];
			_ = args[iCounter++];
			_ = args[iCounter++];
			_ = args[iCounter++];
			_ = args[iCounter++];
			double theConcentration         = (double)args[iCounter++] ;
			_ = args[iCounter++];
			_ = args[iCounter++];
			_ = args[iCounter++];
			_ = args[iCounter++];

			StringBuilder sb = new StringBuilder();
			// Each field is wrapped in double quotes (char 34) and followed by a comma, including
			// the last, and values are inserted without escaping. For message 3 the line starts
			// with "3",.
			sb.Append(string.Format("{0}{1}{0},",(char)34,MessageCounter));
            string lastName = "";
            string firstName = "";
            string patientID = "";
            // A null patient yields empty name and ID fields instead of failing.
            if (pat != null)
            {
                lastName = pat.LastName;
                firstName = pat.FirstName;
                patientID = pat.PatientID;
            }
			sb.Append(string.Format("{0}{1}{0},",(char)34,lastName));
			sb.Append(string.Format("{0}{1}{0},",(char)34,firstName));
            sb.Append(string.Format("{0}{1}{0},", (char)34, patientID));
			sb.Append(string.Format("{0}{1}{0},",(char)34,catheterLocation));
            // The catheter type is derived from the first letter of the location: B gives 1B, C
            // gives 1C, and anything else gives 1A. A null location throws here, and no line is
            // then sent.
            string catheterType = "1A";
            if (catheterLocation.StartsWith("B"))
                catheterType = "1B";
            else if (catheterLocation.StartsWith("C"))
                catheterType = "1C";
            sb.Append(string.Format("{0}{1}{0},", (char)34, catheterType));
            sb.Append(string.Format("{0}{1}{0},", (char)34, analyte));
			// Measurement time on a 24-hour clock, with no time-zone conversion.
			sb.Append(string.Format("{0}{1}{0},",(char)34,measurementTime.ToString("yyyy-MM-dd HH:mm:ss")));
			// Fixed formatting with a point as decimal separator and no grouping, independent of
			// the machine's culture. ToString with this provider uses the general format, so
			// 1234.5 is written as 1234.5.
			NumberFormatInfo nf = new NumberFormatInfo();
			nf.NumberDecimalSeparator = ".";
			nf.NumberGroupSeparator   = "";
			// The value is multiplied by the factor Unit.Convert returns for the analyte, stored
			// unit and display unit.
			theConcentration = Unit.Convert(analyteUnit, displayUnit, analyte)*theConcentration;
			sb.Append(string.Format("{0}{1}{0},",(char)34,theConcentration.ToString(nf)));
            sb.Append(string.Format("{0}{1}{0},", (char)34, displayUnit));

			// Line layout: start wrapper, the quoted fields, then the checksum as a decimal number
			// from 0 to 255 computed over the fields only, then CR LF, then the stop wrapper.
			sWrt.Write(StartWrapper);
			sWrt.Write(sb.ToString());
			sWrt.Write((int)GetUTF8Checksum(sb.ToString()));
			// Setting NewLine makes the following WriteLine emit CR LF regardless of the platform
			// default.
			sWrt.NewLine = CrLf;
			sWrt.WriteLine();
			sWrt.Write(StopWrapper);
		}

		public override void SendMDMeasurement(
			Patient pat,
			PatientAdmission patAdm,
			string analyte, 
			string analyteUnit, 
			string displayUnit, 
			string catheterLocation, 
			DateTime measurementTime,
			uint attempt,
			bool hidden,
			string vialID, 
			int vialNr,
			string operatorIdentity,
			double theConcentration,
			SampleStatusCode measurementStatus,
			uint waterValue,
			uint offset,
			uint[] theSamples)
		{
			// DoBuildMDMeasurementMessage depends on the positions of the values it reads, so this
			// order must not change.
			object[] arguments = {
									 pat, 
									 patAdm, 
									 analyte, 
									 analyteUnit, 
									 displayUnit, 
									 catheterLocation,
									 measurementTime,
									 attempt,
									 hidden,
									 vialID, 
									 vialNr,
									 operatorIdentity,
									 theConcentration,
									 measurementStatus,
									 waterValue,
									 offset,
									 theSamples
								 };
			Wrap(new Wrapee(DoBuildMDMeasurementMessage), arguments);
		}

		public override void SendTextToRemote(string totalMessage, int timeout)
		{
		}

		private void DoBuildControlSampleMessage(StringWriterWithEncoding sWrt, object[] args)
		{
			int iCounter = 0;
			_ = args[iCounter++];
			_ = args[iCounter++];
			_ = args[iCounter++];
			_ = args[iCounter++];
			_ = args[iCounter++];
			_ = args[iCounter++];
			_ = args[iCounter++];
			_ = args[iCounter++];
			_ = args[iCounter++];
			_ = args[iCounter++];
		}

		public override void SendControlSample(string rackCode,
			string analyte,
			string analyteUnit,
			string displayUnit,
			DateTime controlSampleTime,
			string operatorIdentity,
			double concentration,
			uint waterLevel,
			uint offset,
			uint attempt,
			SampleStatusCode measurementStatus,
			uint[] points)
		{
		}

		private void DoBuildCalibrationMessage(StringWriterWithEncoding sWrt, object[] args)
		{
			int iCounter = 0;
			_ = args[iCounter++];
			_ = args[iCounter++];
			_ = args[iCounter++];
			_ = args[iCounter++];
			_ = args[iCounter++];
			_ = args[iCounter++];
			_ = args[iCounter++];
			_ = args[iCounter++];
		}

        public override void SendCalibration(string analyte, 
                                             string displayUnit, 
                                             DateTime calibrationTime, 
                                             string operatorIdentity, 
                                             double calibrationFactor, 
                                             bool valid, 
                                             string linearityInterval, 
                                             CalibrationOutcome calibrationOutcome,
                                             string LotNumber)
        {
        }

		private void DoSendNewAdmission(StringWriterWithEncoding sWrt, object[] args)
		{
			int iCounter = 0;
			_ = args[iCounter++];
			_ = args[iCounter++];
		}

		public override void SendNewAdmission(Patient pat, PatientAdmission patAdm)
		{
        }

		private void DoSendEvent(StringWriterWithEncoding sWrt, object[] args)
		{
			int iCounter = 0;
			_ = args[iCounter++];
			_ = args[iCounter++];
			_ = args[iCounter++];
			_ = args[iCounter++];
		}

		public override void SendEvent(Patient pat, PatientAdmission patAdm, DateTime eventTime, string eventText)
		{
		}

		public override void SendAllEvents(Patient pat, PatientAdmission patAdm, string totalText)
		{
		}

		public override void SendEventDelete(Patient pat, PatientAdmission patAdm, DateTime eventTime, string eventText)
		{
		}

		public override void SendEventModify(Patient pat, PatientAdmission patAdm, DateTime eventTime, string eventTextOld, string eventTextNew)
		{
		}

		public override void SendLifeTick()
		{
		}

		public override void SendAutoControlSample( 
			string analyte, 
            string analyteUnit,
			string displayUnit, 
			DateTime controlSampleTime,
			string operatorIdentity,
			double concentration,
			uint waterLevel,
			uint offset,
			uint attempt,
			SampleStatusCode measurementStatus,
			uint[] points,
			CalibratorType theCalibratorType,
			AutoControlResultEnum autoControlResult,
			string LotNumber) 
		{
		}

		private delegate void Wrapee(StringWriterWithEncoding sWrt, object[] args);

	}
}
