/*
 * Wraps one run or info message for a list box, pairing the text with a message number and the
 * time the item was created. ToString shows only the text unless ExtendedInformation is set, in
 * which case the date, the short time and the number come before the text.
 */
using System;
using MILEDEX.SeriesBase;

namespace MILEDEX.Common.GUI
{
	/// <summary>
	/// Zusatzklasse zum einfügen in eine ListBox
	/// die nicht nur den Text sondern auch 
	/// die Nummer aufnimmt
	/// </summary>
	public class RunInfoListBox
	{
		private System.DateTime dt = System.DateTime.Now;
		private string _infoType = "";
		private bool _isRunInfo = true;
		private string _messageString = "";
		public int MessageNr;
		private bool _extendedInformation = false;
		
		public RunInfoListBox(int aMessageNr, string infoType, bool isRunInfo, string messageString)
		{
			InfoType = infoType;
			IsRunInfo = isRunInfo;
			MessageString = messageString;
			MessageNr = aMessageNr;
			// Overwrites the field initializer's time; the stamp is never changed afterwards, so
			// the item always shows its creation time.
			dt = System.DateTime.Now;
		}

		public bool ExtendedInformation
		{
			set
			{
				_extendedInformation = value;
			}
			get
			{
				return _extendedInformation;
			}
		}

		public string InfoType
		{
			set 
			{
				_infoType = value;
			}
			get
			{
				return _infoType;
			}
		}

		public bool IsRunInfo
		{
			set 
			{
				_isRunInfo = value;
			}
			get
			{
				return _isRunInfo;
			}
		}
		public string MessageString
		{
			set 
			{
				_messageString = value;
			}
			get
			{
				return _messageString;
			}
		}

		/// <summary>
		/// With extended information on, message 12 with text Pump stopped yields the date, a
		/// space, the time in SeriesBase's short time format, then " (12): " and the text;
		/// IncludeNewline adds a line break after the colon and space.
		/// </summary>
		public string ToString(bool IncludeNewline)
		{
			if (_extendedInformation)
			{
				if (IncludeNewline)
				{
					return dt.ToShortDateString() + " " + dt.ToString(SeriesBase.MyCultureInfo.ShortTimeFormat) + " (" + MessageNr.ToString() +"): \n" + _messageString;
				}
				else
				{
					return dt.ToShortDateString() + " " + dt.ToString(SeriesBase.MyCultureInfo.ShortTimeFormat) + " (" + MessageNr.ToString() +"): " + _messageString;
				}
			}
			else
			{
				return _messageString;
			}
		}

		/// <summary>
		/// This is the single-line form, used wherever the item is turned into text without
		/// arguments.
		/// </summary>
		public override string ToString()
		{
			return ToString(false);
		}
	}
}
