using MILEDEX.Common.GUI;
using System;

namespace MILEDEX.UserGUI
{
	/// <summary>
	/// Attribute of a analyte valid in the chemical diagram.
	/// Each analyte must have an attribute.
	/// </summary>
	public class ParameterAnalyte
	{
		/// <summary>
		/// The constructor always overwrites these fields, so these initial values are never seen
		/// from outside it.
		/// </summary>
		private string _name = "";
		private string _unit = "";
		private int _defaultMax = 100;
		private int _defaultNormalLevel = 50;


		/// <summary>
		/// Values are stored as given; nothing checks that defaultNormalLevel lies below
		/// defaultMax.
		/// </summary>
		public ParameterAnalyte(string name, string unit, int defaultMax, int defaultNormalLevel)
		{
			_name = name;
			_unit = unit;
			_defaultMax = defaultMax;
			_defaultNormalLevel = defaultNormalLevel;
		}


		/// <summary>
		/// The name of the analyte.
		/// </summary>
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}


		/// <summary>
		/// The unit of measure used to display the analyte.
		/// </summary>
		public string Unit
		{
			get { return _unit; }
			set { _unit = value; }
		}


		/// <summary>
		/// The initial y maximum scale value.
		/// </summary>
		public int DefaultMax
		{
			get { return _defaultMax; }
			set { _defaultMax = value; }
		}


		/// <summary>
		/// The initial y normal level value.
		/// </summary>
		public int DefaultNormalLevel
		{
			get { return _defaultNormalLevel; }
			set { _defaultNormalLevel = value; }
		}
	}
}
