/*
 * Base class for controller commands: it defines the numeric error codes, holds the method number
 * and error code every command carries, and provides copying and reflection-based logging. Copying
 * is split so that Assign on the destination calls the source's AssignTo, letting the source's
 * runtime type decide which fields are copied; each override copies its own fields and then calls
 * the base. Both numbers start at 99999999, so a new command reports failure until a result sets
 * errorcode to NO_ERROR.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;
using System.Reflection;

namespace MILEDEX.Commands
{
	public abstract class Command
    {

#region errorcodes 1 - 27
        public const uint NO_ERROR = 0;

        public const uint PARAMETERS_OUT_OF_RANGE = 1;
        public const uint HOME_SWITCH_ACTIVATED = 2;
        public const uint POSITION_ERROR_A_POSITION_ERROR_IS_UNEXPECTED_ACTIVE = 3;
        public const uint POSITION_SENSOR_TIMEOUT_POSSIBLY_FPGA_ERROR = 4;
        public const uint CANNULA_SENSOR_UNEXPECTED_ACTIVE = 5;
        public const uint REAGENT_DOOR_OPEN = 6;

        /// <summary>
        /// RACK_NOT_OK and REAGENT_NOT_OK share the value 7, so an error code of 7 cannot tell them
        /// apart.
        /// </summary>
        public const uint RACK_NOT_OK = 7;
        public const uint REAGENT_NOT_OK = 7;
        public const uint VIAL_DOOR_OPEN = 8;
        public const uint VIAL_NOT_OK = 9;
        public const uint ENCODER_TIMEOUT = 10;
        public const uint DEVIATION_ENCODER_FPGA_POSITION_COUNTER = 11;
        public const uint X_AXIS_STEP_MOTOR_ACTIVE = 12;
        public const uint Z_AXIS_STEP_MOTOR_ACTIVE = 13;
        public const uint SYRINGE_STEP_MOTOR_ACTIVE = 14;
        public const uint VIALS_IN_LOAD_POSITION = 15;
		public const uint REAGENT_RACK_IN_LOAD_POSITION = 16;
		public const uint APPLICATION_ERROR = 17;
       
		public const uint Z_AXIS_HOME_SENSOR_NOT_ACTIVATED = 18;
		public const uint RENNODEX_CONFIGURATION_FILE_ERROR_BAD_FORMAT = 19;
		public const uint RENNODEX_CONFIGURATION_FILE_ERROR_NOT_FOUND_OR_OPENED = 20;
		public const uint HOME_SENSOR_NOT_ACTIVATED = 21;
		public const uint WASH_PUMP_IS_ACTIVE = 22;
		public const uint DC_MOTOR_IS_ALREADY_ACTIVE = 23;
		public const uint UNDEFINED_COMBINATION_OF_SENSOR_STATES_OCCURRED = 24;
		public const uint ONLY_ONE_ANALOG_INPUT_AT_THE_TIME_IS_ALLOWED = 25;
		public const uint THE_MCUConiguration_FILE_CONTAINS_ERRORS = 26;
        public const uint ANALOG_SAMPLE_RATE_TO_HIGH_FOR_TIMESLOT = 27;
         
#endregion erroscodes


        //special errors
        public const uint MOVERELATIVE_DEVIATION_BUG					= 1001;

        public bool success
		{
			get {return errorcode == NO_ERROR;}
		}
		
		public uint MethodNo = 99999999;		//Number of method carried out in controller, values of actual command will be stored here.
		public uint errorcode = 99999999;

		virtual protected void AssignTo(Command dest)
		{
				dest.MethodNo = this.MethodNo;
				dest.errorcode = this.errorcode;
		}

		/// <summary>
		/// The destination must be the source's type or derived from it, because each override
		/// casts dest to its own class.
		/// </summary>
		public void Assign(Command source)
		{
			source.AssignTo(this);
		}

		/// <summary>
		/// Serialize calls this for UInt32[] and UInt16[] fields; the base throws
		/// ApplicationException, so a subclass with such a field must override it and write the
		/// element content.
		/// </summary>
		internal virtual void EncodeSpecial(XmlTextWriter xWtr, string fieldName)
		{
			throw new ApplicationException(string.Format("EncodeSpecial not implemented in {0} for {1}", this.GetType().Name, fieldName));
		}

		/// <summary>
		/// CommandFactory.DeSerialize calls this for field types it cannot parse itself; overrides
		/// handle their own names and pass the rest here, where an unhandled name throws
		/// ApplicationException.
		/// </summary>
		internal virtual void DecodeSpecial(string fieldName, string theValue)
		{
			throw new ApplicationException(string.Format("DecodeSpecial not implemented in {0} for {1}", this.GetType().Name, fieldName));
		}

		/// <summary>
		/// return true to record some special error conditions 
		/// </summary>
		/// <returns></returns>
		protected virtual bool DoAddErrorToServiceLog()
		{
			return true;
		}
		
		/// <summary>
		/// True only for a failed command whose subclass hook agrees, so a successful command is
		/// never logged.
		/// </summary>
		public bool AddErrorToServiceLog()
		{
			return !success && DoAddErrorToServiceLog();
		}

        public string CreateLogEntryXml()
		{
			using(StringWriter theWriter = new StringWriter())
			using(XmlTextWriter xWtr = new XmlTextWriter(theWriter))
			{
				xWtr.WriteStartElement("Command");
				Type t = this.GetType();
				xWtr.WriteElementString("name", t.Name);

				// Includes private fields such as backing fields; a null value is written as the
				// FieldInfo text (type and name) instead of an empty element, and names go through
				// XmlConvert.EncodeName so characters not allowed in XML names are escaped.
				FieldInfo[] fi = t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
				foreach(FieldInfo f in fi)
				{
					object theObj = f.GetValue(this);
					
					string valueAsString;
					if(theObj == null)
						valueAsString = f.ToString();
					else
						valueAsString = theObj.ToString();

					xWtr.WriteElementString(XmlConvert.EncodeName(f.Name),
						valueAsString);

				}
				// Properties are read as well, so computed values such as success and Debug_uL
				// appear in the entry.
				PropertyInfo[] pi = t.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
				foreach(PropertyInfo p in pi)
				{
					object theObj = p.GetValue(this, null);
					string valueAsString;
					if(theObj == null)
						valueAsString = p.ToString();
					else
						valueAsString = theObj.ToString();

					xWtr.WriteElementString(XmlConvert.EncodeName(p.Name),
						valueAsString );

				}
				xWtr.WriteEndElement();

				// No XML declaration is written, only the Command element.
				return theWriter.ToString();
			}
		}

		/// <summary>
		/// Plain-text variant listing fields only, each on its own line after a tab, without
		/// properties.
		/// </summary>
		public string CreateLogEntry()
        {
        	StringBuilder sb = new StringBuilder();

        	Type t = this.GetType();
        	
			sb.Append(string.Format("Class {0}", t.Name));

			FieldInfo[] fi = t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			foreach(FieldInfo f in fi)
			{
				object theObj = f.GetValue(this);
				
				string valueAsString;
				if(theObj == null)
					valueAsString = f.ToString();
				else
					valueAsString = theObj.ToString();

				sb.Append(string.Format("\n\t {0}\t{1}", f.Name, valueAsString ));

         	}
        
			return sb.ToString();

        }
		/// <summary>
		/// Builds one tab-separated line: the type name, then the MethodNo, errorcode and success
		/// values without labels, then every other field and property as name and value pairs.
		/// </summary>
		public string CreateLogEntryCmd()
		{
			Dictionary<string, string> nameValueString = new Dictionary<string, string>();
			
			StringBuilder sb = new StringBuilder();

			Type t = this.GetType();
			
			sb.Append(string.Format("{0}", t.Name));

			FieldInfo[] fi = t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			foreach(FieldInfo f in fi)
			{
				object theObj = f.GetValue(this);
				
				string valueAsString;
				if(theObj == null)
					valueAsString = f.ToString();
				else
					valueAsString = theObj.ToString();

				// Dictionary.Add throws ArgumentException if the same name is collected twice.
				nameValueString.Add(f.Name, valueAsString);
			}
         
			PropertyInfo[] pi = t.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			foreach(PropertyInfo p in pi)
			{
				object theObj = p.GetValue(this, null);
				string valueAsString;
				if(theObj == null)
					valueAsString = p.ToString();
				else
					valueAsString = theObj.ToString();

				nameValueString.Add(p.Name, valueAsString);
			}

			if(nameValueString.ContainsKey("MethodNo"))
				sb.Append(string.Format("\t {0}", nameValueString["MethodNo"]));
			if(nameValueString.ContainsKey("errorcode"))
				sb.Append(string.Format("\t {0}", nameValueString["errorcode"]));
			if(nameValueString.ContainsKey("success"))
				sb.Append(string.Format("\t {0}", nameValueString["success"]));

			foreach(KeyValuePair<string,string> kv in nameValueString)
			{
				if(kv.Key == "MethodNo" ||
					kv.Key == "errorcode" ||
					kv.Key == "success"
				)
					continue;
				sb.Append(string.Format("\t {0}\t{1}", kv.Key, kv.Value ));
			}

			return sb.ToString();

		}

	}
}
