/*
 * Converts commands to and from a small XML document in which a Command root holds Name, ItemId
 * and Data, and Data holds one element per public instance field. DeSerialize creates the instance
 * from the Name text with GetInstance and then sets each field by reflection, parsing numbers,
 * booleans and strings itself and handing every other type to the command's DecodeSpecial.
 * Serialize writes fields with ToString, except uint and ushort arrays, which go through
 * EncodeSpecial. It writes Name before Data, the order DeSerialize needs, because the field lookup
 * uses the type taken from Name.
 */
using System;
using System.IO;
using System.Xml;
using System.Reflection;

namespace MILEDEX.Commands
{
	/// <summary>
	/// Create command objects from text (xml)
	/// Also generates xml for the objects if needed called seralize
	/// the command objects got many public fields, these are then serialized and deserialized by this fileter
	/// Supports: Strings, int, uint, arrays of byte, bool and various self definfed types (enums) special treated are the directions 
	/// and colors
	/// </summary>
	public class CommandFactory
	{
		const string XML_ROOT = "Command";
		const string XML_COMMAND_NAME = "Name";
		const string XML_COMMAND_ITEM_ID = "ItemId";
		const string XML_DATA = "Data";


		/// <summary>
		/// Get the different commands from string ClassName.
		/// </summary>
		/// <param name="className">their class name as string</param>
        /// <returns>the object instance</returns>
		public static Command GetInstance(string className)
		{
			// Only names listed here can be deserialized; any other name returns null.
			switch(className)
			{
			case "AbortCommand": 					return new AbortCommand();
			case "AspirateCommand": 				return new AspirateCommand();
			case "CalibrateCommand": 				return new CalibrateCommand();
            case "ConfigMeasureCommand":            return new ConfigMeasureCommand();
			case "DispenseCommand": 				return new DispenseCommand();
            case "GetBinaryInCommand": return new GetBinaryInCommand();
			case "GetMeasurementCommand": 			return new GetMeasurementCommand();
			case "GetMotorPositionCommand": return new GetMotorPositionCommand();
			case "GetVersionCommand": 				return new GetVersionCommand();
			case "GetVialStatusCommand": 			return new GetVialStatusCommand();
			case "GoToHomeCannulaCommand": return new GoToHomeCannulaCommand();
			case "GoToHomeSyringeCommand": 			return new GoToHomeSyringeCommand();
			case "InitializeCommand": 				return new InitializeCommand();
			case "InitializeCommandRackStepper":		return new InitializeCommandRackStepper();
			case "MixReagentCommand": 				return new MixReagentCommand();
			case "MotorSetIdleCommand": return new MotorSetIdleCommand();
			case "MoveCannulaRelativeCommand": 		return new MoveCannulaRelativeCommand();
			case "MoveCannulaToCannulaSensorCommand": return new MoveCannulaToCannulaSensorCommand();
			case "MoveRackCommand": 				return new MoveRackCommand();
			case "ResetCommand": 					return new ResetCommand();
			case "RunWastePumpCommand": 			return new RunWastePumpCommand();
			case "RunWastePumpCommandWithoutCheck":	return new RunWastePumpCommandWithoutCheck();
			case "SetFanCommand": 					return new SetFanCommand();
			case "SetWashValveCommand": 			return new SetWashValveCommand();
			case "SetWavelengthCommand": 			return new SetWavelengthCommand();
			case "UpdateStepperMotorPositionCommand":	return new UpdateStepperMotorPositionCommand();
			}
			return null;
		}

		/// <summary>
		/// Deserialize and create the objecta actual command class
		/// The command class are found by name in the structure
		/// the fields in each command class must match the xml names
		/// </summary>
		/// <param name="xmlCommandDocument"></param>
		/// <param name="itemId"></param>
		/// <returns></returns>
		public static Command DeSerialize(string xmlCommandDocument, out int itemId)
		{ 
			// Stays 0 when the document has no ItemId element.
			itemId = 0;

			XmlTextReader xReader = new XmlTextReader(new StringReader(xmlCommandDocument));
			// A document containing a DTD makes the reader throw XmlException.
			xReader.DtdProcessing = DtdProcessing.Prohibit;
			xReader.MoveToContent();

			bool gatherData = false;
			Command newCommand = null;
			Type t = null;
			
			// ReadElementContentAsString and ReadInnerXml leave the reader on the node after the
			// element, so notRead makes the next pass inspect that node instead of calling Read
			// and skipping it.
			bool notRead = false;
			while(notRead || xReader.Read())
			{
				notRead = false;
				if(xReader.NodeType == XmlNodeType.Element)
				{
					if(gatherData)
					{
						string fieldName = xReader.Name;
						// GetField finds only public fields, so the element name must match a
						// public field name exactly.
						FieldInfo fi = t.GetField(fieldName);


						switch(fi.FieldType.Name)
						{
						case "UInt32":
							// Read moves onto the text node; an empty element has no text, so
							// Parse receives an empty value and throws FormatException.
							xReader.Read();
							fi.SetValue(newCommand, UInt32.Parse(xReader.Value ));
							break;
						case "Int32":
							xReader.Read();
							fi.SetValue(newCommand, Int32.Parse(xReader.Value ));
							break;
						case "Boolean":
							xReader.Read();
							fi.SetValue(newCommand, Boolean.Parse(xReader.Value ));
							break;
						case "String":
							fi.SetValue(newCommand, xReader.ReadElementContentAsString());
							notRead = true;
							break;
						default:
							// Enums and arrays arrive as their raw inner XML, for example
							// "<V>5</V><V>7</V>" for a measurement's Values.
							newCommand.DecodeSpecial(fieldName, xReader.ReadInnerXml());
							notRead = true;
							break;
						}
						continue;
					}
					// Outside Data only Name, ItemId and Data are recognised; other elements,
					// including the root, are passed over.
					switch(xReader.Name)
					{
					case XML_COMMAND_NAME:
						if(xReader.Read() && xReader.NodeType == XmlNodeType.Text)
						{
							newCommand = CommandFactory.GetInstance(xReader.Value );
							t = newCommand.GetType() ;
							continue;
						}
						else
							throw new ApplicationException("Bad xml format (Command Name)");

					case XML_COMMAND_ITEM_ID:
						if(xReader.Read() && xReader.NodeType == XmlNodeType.Text)
						{
							itemId = Int32.Parse(xReader.Value );
							continue;
						}
						else
							throw new ApplicationException("Bad xml format (ItemId)");

					case XML_DATA:
						gatherData = true;
						continue;
					}
					continue;
				}
				// Data sits at depth 1 under the root, so its end tag stops field gathering, while
				// end tags nested inside a field are deeper and ignored.
				if(xReader.NodeType == XmlNodeType.EndElement)
					if(xReader.Depth == 1)
						if(xReader.Name == XML_DATA)
							gatherData = false;
			}
			// Null when no Name element was read.
			return newCommand;
		}

		/// <summary>
		/// The document with item id 0, as a macro records it.
		/// </summary>
		public static string Serialize(Command aCommand)
		{
			return Serialize(aCommand, 0);
		}

		public static string Serialize(Command aCommand, int itemId)
		{
			using(StringWriter theWriter = new StringWriter())
			using(XmlTextWriter xWtr = new XmlTextWriter(theWriter))				
			{
				Type t = aCommand.GetType();
				xWtr.WriteStartDocument();
				xWtr.WriteStartElement(XML_ROOT);
				xWtr.WriteElementString(XML_COMMAND_NAME, t.Name );
				xWtr.WriteElementString(XML_COMMAND_ITEM_ID, XmlConvert.ToString( itemId));
				xWtr.WriteStartElement(XML_DATA);

				// Only public instance fields are written, so properties and non-public fields
				// such as _noOfReadings or _allowErrorCheck are not sent.
				FieldInfo[] fi = t.GetFields(BindingFlags.Public | BindingFlags.Instance );
				foreach(FieldInfo f in fi)
				{

					string valueAsString;

					switch(f.FieldType.Name)
					{
					// Arrays cannot be written with ToString, so the command writes their content
					// inside the wrapper element.
					case "UInt32[]":
					case "UInt16[]":
						xWtr.WriteStartElement(XmlConvert.EncodeName(f.Name));
						aCommand.EncodeSpecial(xWtr, f.Name);
						xWtr.WriteEndElement();
						break;
					default:
						object theObj = f.GetValue(aCommand);
						// A null field becomes an empty element; enum fields are written as member
						// names, which the decoder classes map back.
						if(theObj == null)
							valueAsString = string.Empty;
						else
							valueAsString = theObj.ToString();
						xWtr.WriteElementString(XmlConvert.EncodeName(f.Name), valueAsString );
						break;
					}


				}


				// WriteEndDocument closes the Data and Command elements that are still open.
				xWtr.WriteEndDocument();

				return theWriter.ToString();
			}

		}
	}
}
