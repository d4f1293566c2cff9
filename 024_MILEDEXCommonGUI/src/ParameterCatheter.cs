namespace MILEDEX.Common.GUI
{
	/// <summary>
	/// Includes information about the different catheter parameters, for example used in 24 hour.
	/// </summary>
	public class ParameterCatheter 
	{
		/// <summary>
		/// This constant is not used anywhere in this class.
		/// </summary>
		internal const uint NR_OF_PARAMETERS	= 8;

		/// <summary>
		/// Name of catheter parameter.
		/// </summary>
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
			}
		}

		/// <summary>
		/// True if normalinterval should be showed.
		/// </summary>
		public bool UseNormalInterval
		{
			get
			{
				return _useNormalInterval;
			}
			set
			{
				_useNormalInterval = value;
			}
		}

		/// <summary>
		/// The max value in normal interval.
		/// </summary>
		public double NormalIntervalMax
		{
			get
			{
				return _normalIntervalMax;
			}
			set
			{
				_normalIntervalMax = value;
			}
		}

		/// <summary>
		/// The minimum value in normal interval.
		/// </summary>
		public double NormalIntervalMin
		{
			get
			{
				return _normalIntervalMin;
			}
			set
			{
				_normalIntervalMin = value;
			}
		}

		/// <summary>
		/// Maximum value on the scale.
		/// </summary>
		public double YScaleMax
		{
			get
			{
				return _yScaleMax;
			}
			set
			{
				_yScaleMax = value;
			}
		}

		/// <summary>
		/// Minimum value on the scale. Normaly 0
		/// </summary>
		public double YScaleMin
		{
			get
			{
				return _yScaleMin;
			}
			set
			{
				_yScaleMin = value;
			}
		}

		/// <summary>
		/// Displayed number of decimals for results.
		/// </summary>
		public int Decimals
		{
			get
			{
				// The automatic result depends only on YScaleMax, so changing the scale changes
				// the displayed decimals. For example, a maximum of 100.0 gives 0, 25.0 gives 1,
				// 5.0 gives 2, and 0.5 or any negative maximum gives 3.
				if (_automaticDecimals)
				{
					// Calculate automatically
					if (_yScaleMax >= 100.0)
					{
						return 0;
					}
					else if (_yScaleMax >= 10.0)
					{
						return 1;
					}
					else if (_yScaleMax >= 1.0)
					{
						return 2;
					}
					else
					{
						return 3;
					}
				}
				else
				{
					// A value written to Decimals is kept but only returned once AutomaticDecimals
					// is false. While automatic mode is on, a read returns the computed value, not
					// the stored one.
					return _decimals;
				}
			}
			set
			{
				_decimals = value;
			}
		}

		/// <summary>
		/// Use automatically calculated number of decimals.
		/// </summary>
		public bool AutomaticDecimals
		{
			get
			{
				return _automaticDecimals;
			}
			set
			{
				_automaticDecimals = value;
			}
		}

		private string	_name						= "";
		private bool	_useNormalInterval			= false;
		/// <summary>
		/// The normal interval defaults of 25 to 75 sit inside the default scale of 0 to 100.
		/// </summary>
		private double	_normalIntervalMax			= 75.0;
		private double	_normalIntervalMin			= 25.0;
		private double	_yScaleMax					= 100.0;
		private double	_yScaleMin					= 0;
		private int		_decimals					= 0;
		private bool	_automaticDecimals			= true;
	}
}
