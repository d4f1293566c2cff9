/*
 * Holds the chart display settings for one catheter: name, an optional normal interval, the y-axis
 * range and the decimal count. Defaults are a 0–100 scale, a 25–75 normal interval and automatic
 * decimals.
 */
using MILEDEX.Common.GUI;
using System;

namespace MILEDEX.UserGUI
{
	/// <summary>
	/// Attribute of a catheter valid in the chemical diagram.
	/// Each catheter must have an attribute.
	/// </summary>
	public class ParameterCatheter
	{
		/// <summary>
		/// Equals the number of backing fields declared below.
		/// </summary>
		internal const UInt32 NR_OF_PARAMETERS = 8;

		private string _name = "";
		private bool _useNormalInterval = false;
		private double _normalIntervalMax = 75;
		private double _normalIntervalMin = 25;
		private double _yScaleMax = 100;
		private double _yScaleMin = 0;
		private int _decimals = 0;
		private bool _automaticDecimals = true;

		public ParameterCatheter()
		{}


		/// <summary>
		/// The name of the analyte.
		/// </summary>
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public bool UseNormalInterval
		{
			get { return _useNormalInterval; }
			set { _useNormalInterval = value; }
		}

		public double NormalIntervalMax
		{
			get { return _normalIntervalMax; }
			set { _normalIntervalMax = value; }
		}

		public double NormalIntervalMin
		{
			get { return _normalIntervalMin; }
			set { _normalIntervalMin = value; }
		}

		public double YScaleMax
		{
			get { return _yScaleMax; }
			set { _yScaleMax = value; }
		}

		public double YScaleMin
		{
			get { return _yScaleMin; }
			set { _yScaleMin = value; }
		}

		/// <summary>
		/// In automatic mode the count comes from YScaleMax: 250 gives 0, 50 gives 1, 5 gives 2,
		/// 0.5 or any value below 1 gives 3.
		/// </summary>
		public int Decimals
		{
			get
			{
				if (_automaticDecimals)
				{
					if (_yScaleMax >= 100)
						return 0;
					if (_yScaleMax >= 10)
						return 1;
					if (_yScaleMax >= 1)
						return 2;
					return 3;
				}
				else
					return _decimals;
			}
			set
			{
				// Storing a value does not turn automatic mode off; it is returned only while
				// AutomaticDecimals is false.
				_decimals = value;
			}
		}

		public bool AutomaticDecimals
		{
			get { return _automaticDecimals; }
			set { _automaticDecimals = value; }
		}
	}
}
