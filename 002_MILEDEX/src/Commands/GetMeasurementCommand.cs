/*
 * Holds a series of readings from one measurement source as parallel Values and Times arrays whose
 * length is set through NoOfReadings. Setting that count reallocates both arrays, and the encode
 * and decode hooks write and read them as repeated V and T elements.
 */
using System;
using System.Xml;

namespace MILEDEX.Commands
{
	/// <summary>
	/// Summary description for GetMeasurementCommand.
	/// </summary>
	/// 
	public class GetMeasurementCommand : Command
    {
		#region Constructor
		public GetMeasurementCommand()
		{}
		#endregion

		#region Command overrides

		/// <summary>
		/// Setting dest's count first sizes its arrays to match before the element copy; if the
		/// counts already matched, dest keeps its arrays.
		/// </summary>
		protected override void AssignTo(Command dest)
		{
			((GetMeasurementCommand)dest).NoOfReadings = this._noOfReadings;
			for(int i=0; i<Values.Length; i++)
			{
				((GetMeasurementCommand)dest).Values[i] = Values[i];
				((GetMeasurementCommand)dest).Times[i] = Times[i];
			}
			((GetMeasurementCommand)dest).theMeasurementSource = this.theMeasurementSource;

			base.AssignTo (dest);
		}
		internal override void DecodeSpecial(string fieldName, string theValue)
		{
			if (fieldName == "Values")
			{
				XmlDocument doc = new XmlDocument();
				// The inner XML is a list of sibling elements, so it is wrapped in a D root to
				// parse; "<V>5</V><V>7</V>" sets NoOfReadings to 2 and Values to {5, 7}.
				doc.LoadXml("<D>" + theValue + "</D>");
				XmlElement root = doc.DocumentElement;
				NoOfReadings = (uint)root.ChildNodes.Count;
				for(uint i=0; i<NoOfReadings; i++)
				{
					XmlNode child = root.ChildNodes[(int)i];
					Values[i] = UInt32.Parse(child.InnerText);
				}
					
				return;
			}
			if (fieldName == "Times")
			{
				XmlDocument doc = new XmlDocument();
				doc.LoadXml("<D>" + theValue + "</D>");
				XmlElement root = doc.DocumentElement;
				// Decoded Values survive this only when Times has the same count, since a
				// different count reallocates both arrays with zeros.
				NoOfReadings = (uint)root.ChildNodes.Count;
				for(uint i=0; i<NoOfReadings; i++)
				{
					XmlNode child = root.ChildNodes[(int)i];
					Times[i] = UInt32.Parse(child.InnerText);
				}
					
				return;
			}
			if (fieldName == "theMeasurementSource")
			{
				theMeasurementSource = MeasurementSourceDecoder.DecodeMeasurementSource(theValue);
				return;
			}
			base.DecodeSpecial (fieldName, theValue);
		}
		
		internal override void EncodeSpecial(XmlTextWriter xWtr, string fieldName)
		{
			if (fieldName == "Values")
			{

				foreach(UInt32 v in Values)
				{
					xWtr.WriteElementString("V", XmlConvert.ToString(v));
				}
				return;
				
			}
			if (fieldName == "Times")
			{
				foreach(UInt32 t in Times)
				{
					xWtr.WriteElementString("T", XmlConvert.ToString(t));
				}
				return;
			}
			base.EncodeSpecial (xWtr, fieldName);
		}
		#endregion

		/// <summary>
		/// Starts at 1 to match the one-element arrays below.
		/// </summary>
		private UInt32 _noOfReadings = 1;
		public UInt32 NoOfReadings
		{
			get { return _noOfReadings;}
			set
			{
				// An equal count returns early so existing readings are kept; zero gives empty
				// arrays.
				if(value == _noOfReadings)
					return;
				Values = new UInt32[value];
				Times = new UInt32[value];
				_noOfReadings = value;
			}
		}

		public MeasurementSource theMeasurementSource;
		public UInt32[] Values = new UInt32[1];
		public UInt32[] Times = new UInt32[1];

	}
}
