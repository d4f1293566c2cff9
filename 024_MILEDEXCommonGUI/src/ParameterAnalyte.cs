namespace MILEDEX.Common.GUI
{
	/// <summary>
	/// This class holds information about one analyte. It is used to decide how test mode and 24 hour tests should be
	/// done. 
	/// </summary>
	public class ParameterAnalyte
	{
		/// <summary>
		/// Name of analyte without unit.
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
		/// Unit for analyte.
		/// </summary>
		public string Unit
		{
			get
			{
				return _unit;
			}
			set
			{
				_unit = value;
			}
		}

		/// <summary>
		/// Default max value for graph when special does not exist.
		/// </summary>
		public int DefaultMax
		{
			get
			{
				return _defaultMax;
			}
			set
			{
				_defaultMax = value;
			}
		}

		/// <summary>
		/// Default normal level for graph when special does not exist.
		/// </summary>
		public int DefaultNormalLevel
		{
			get
			{
				return _defaultNormalLevel;
			}
			set
			{
				_defaultNormalLevel = value;
			}
		}

		private string		_name					= "";
		private string 		_unit					= "";
		/// <summary>
		/// These defaults only apply to an instance whose fields are never assigned; the only
		/// constructor shown overwrites all four.
		/// </summary>
		private int			_defaultMax				= 100;
		private int			_defaultNormalLevel		= 50;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="name">Name of analyte without unit.</param>
		/// <param name="unit">Unit for analyte.</param>
		/// <param name="defaultMax">Default max value for graph when special does not exist.</param>
		/// <param name="defaultNormalLevel">Default normal level for graph when special does not exist.</param>
		public ParameterAnalyte(string name, string unit, int defaultMax, int defaultNormalLevel)
		{
			// Arguments are stored as given, with no null or range check, so a null name or unit
			// replaces the empty-string defaults.
			_name				= name;
			_unit				= unit;
			_defaultMax			= defaultMax;
			_defaultNormalLevel	= defaultNormalLevel;
		}
	}
}
