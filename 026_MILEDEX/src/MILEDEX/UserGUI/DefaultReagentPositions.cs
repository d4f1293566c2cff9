/*
 * Keeps one shared table of default contents for numbered reagent bottle positions, held as
 * strings in the static Content array. It converts between those strings and bottle-info objects.
 * Positions are 1-based, and the methods that touch Content by position check it against
 * Content.Length, ignoring or returning null when it is out of range. WriteXML and ReadXML save
 * and load the array as a fixed-name XML file in a given folder. The constructor loads it from a
 * fixed folder only when outsideUSA is true.
 */
using System.IO;
using System.Xml;
using System.Text;
using System.Windows.Forms;
using MILEDEX.WinCEControls;
using MILEDEX.ViewLibrary.DataClasses;

namespace MILEDEX.UserGUI
{
	public class DefaultReagentPositions
	{
		/// <summary>
		/// File name that is joined to the folder passed to WriteXML and ReadXML.
		/// </summary>
		private const string XmlFile = "DefaultReagentPositions.xml";
		private static DefaultReagentPositions uniqueInstance;
		
		
		/// <summary>
		/// Creates the instance on the first call only, so outsideUSA matters just then and is
		/// ignored on later calls; the check-then-create has no lock.
		/// </summary>
		public static DefaultReagentPositions GetUniqueInstance(bool outsideUSA)
		{
			if(uniqueInstance == null)
			{
				uniqueInstance = new DefaultReagentPositions(outsideUSA);
			}
			return uniqueInstance;
		}

		/// <summary>
		/// Loading overwrites entries of the static Content, so any instance built with outsideUSA
		/// true reloads defaults from disk; if the file cannot be read, ReadXML returns false and
		/// the built-in defaults stay.
		/// </summary>
		public DefaultReagentPositions(bool outsideUSA)
		{
			if( outsideUSA )
				ReadXML("C:\\PELNOVIK");
		}

		

		/// <summary>
		/// Records the default for a position from the bottle's type and SolutionIDCode. A null
		/// bottle clears the slot to an empty string, and an unmatched code or type leaves the slot
		/// unchanged. Example: a BottleInfo_ReagentComposite with code "UreaReagentComposite" at
		/// position 3 sets Content[2] to "Urea".
		/// </summary>
		public static void UpdateAbstractBottleInfo(
			AbstractBottleInfo abi, 
			int position)
		{
			if( position > 0 && position <= Content.Length )
			{
				if( abi == null )
					Content[position - 1] = "";
				else if( abi is BottleInfo_ReagentComposite )
				{
					switch(abi.SolutionIDCode)
					{
						case "GlucoseReagentComposite":
							Content[position - 1] = "Glucose";
							break;
						case "LactateReagentComposite":
							Content[position - 1] = "Lactate";
							break;
						case "PyruvateReagentComposite":
							Content[position - 1] = "Pyruvate";
							break;
						case "GlycerolReagentComposite":
							Content[position - 1] = "Glycerol";
							break;
						case "GlutamateReagentComposite":
							Content[position - 1] = "Glutamate";
							break;
						case "UreaReagentComposite":
							Content[position - 1] = "Urea";
							break;
					}
				}
				else if( abi is BottleInfo_AutoControl )
				{
					switch(abi.SolutionIDCode)
					{
						case "AutoControlLow":
							Content[position - 1] = "AutoControlLow";
							break;
						case "AutoControlHigh":
							Content[position - 1] = "AutoControlHigh";
							break;
						case "AutoControlMedium":
							Content[position - 1] = "AutoControlMedium";
							break;
						}
				}
				else if( abi is BottleInfo_Calibrator )
					Content[position - 1] = "Calibrator1";
			}
		}

		/// <summary>
		/// Reverses UpdateAbstractBottleInfo by building a new object for each call from the stored
		/// string, and it sets analyteCode for reagent composites. Empty, unknown or out-of-range
		/// entries give null.
		/// </summary>
		public static AbstractBottleInfo GetDefaultAbstractBottleInfo(int position)
		{
			if( position > 0 && position <= Content.Length )
			{
				switch(Content[position - 1])
				{
					case "Glucose": 
						AbstractBottleInfo abi1 = new BottleInfo_ReagentComposite();
						abi1.SolutionIDCode = "GlucoseReagentComposite";
						((BottleInfo_ReagentComposite)abi1).analyteCode = "Glucose"; 
						return abi1; 
					case "Lactate": 
						AbstractBottleInfo abi2 = new BottleInfo_ReagentComposite();
						abi2.SolutionIDCode = "LactateReagentComposite"; 
						((BottleInfo_ReagentComposite)abi2).analyteCode = "Lactate"; 
						return abi2; 
					case "Pyruvate": 
						AbstractBottleInfo abi3 = new BottleInfo_ReagentComposite();
						abi3.SolutionIDCode = "PyruvateReagentComposite"; 
						((BottleInfo_ReagentComposite)abi3).analyteCode = "Pyruvate"; 
						return abi3; 
					case "Glycerol": 
						AbstractBottleInfo abi4 = new BottleInfo_ReagentComposite();
						abi4.SolutionIDCode = "GlycerolReagentComposite"; 
						((BottleInfo_ReagentComposite)abi4).analyteCode = "Glycerol"; 
						return abi4; 
					case "Glutamate": 
						AbstractBottleInfo abi5 = new BottleInfo_ReagentComposite();
						abi5.SolutionIDCode = "GlutamateReagentComposite"; 
						((BottleInfo_ReagentComposite)abi5).analyteCode = "Glutamate"; 
						return abi5; 
					case "Calibrator1": 
						AbstractBottleInfo abi6 = new BottleInfo_Calibrator();
						abi6.SolutionIDCode = "Calibrator1"; 
						return abi6; 
					case "AutoControlLow": 
						AbstractBottleInfo abi7 = new BottleInfo_AutoControl();
						abi7.SolutionIDCode = "AutoControlLow"; 
						return abi7; 
					case "AutoControlMedium": 
						AbstractBottleInfo abi8 = new BottleInfo_AutoControl();
						abi8.SolutionIDCode = "AutoControlMedium"; 
						return abi8; 
					case "AutoControlHigh": 
						AbstractBottleInfo abi9 = new BottleInfo_AutoControl();
						abi9.SolutionIDCode = "AutoControlHigh"; 
						return abi9; 
					case "Urea":
						AbstractBottleInfo abi10 = new BottleInfo_ReagentComposite();
						abi10.SolutionIDCode = "UreaReagentComposite"; 
						((BottleInfo_ReagentComposite)abi10).analyteCode = "Urea"; 
						return abi10; 
					default: 
						return null; 
				}
			}
			return null;
		}

		/// <summary>
		/// Returns null for positions outside 1..Content.Length.
		/// </summary>
		public static string GetDefaultContent(int position)
		{
			if( position > 0 && position <= Content.Length )
				return Content[position-1];
			else return null;
		}

		public static void SetDefaultContent(
			int position, 
			EnumReagentType ert)
		{
			// Maps the enum to the names GetDefaultAbstractBottleInfo recognises, so ControlNormal
			// becomes "AutoControlMedium" and ControlElevated becomes "AutoControlHigh". Enum
			// values not listed leave the slot unchanged.
			switch(ert)
			{ 
				case EnumReagentType.Glucose: 
					SetDefaultContent(position, "Glucose"); 
					break; 
				case EnumReagentType.Lactate: 
					SetDefaultContent(position, "Lactate"); 
					break; 
				case EnumReagentType.Pyruvate:
					SetDefaultContent(position, "Pyruvate"); 
					break; 
				case EnumReagentType.Glycerol:
					SetDefaultContent(position, "Glycerol"); 
					break; 
				case EnumReagentType.Glutamate:
					SetDefaultContent(position, "Glutamate"); 
					break; 
				case EnumReagentType.Urea:
					SetDefaultContent(position, "Urea"); 
					break; 
				case EnumReagentType.ControlLow:
					SetDefaultContent(position, "AutoControlLow"); 
					break; 
				case EnumReagentType.ControlNormal: 
					SetDefaultContent(position, "AutoControlMedium"); 
					break;
				case EnumReagentType.ControlElevated: 
					SetDefaultContent(position, "AutoControlHigh"); 
					break;
				case EnumReagentType.Calibrator:
					SetDefaultContent(position, "Calibrator1"); 
					break; 
			} 
		}

		/// <summary>
		/// Stores any string without checking it, but only the known names produce a bottle from
		/// GetDefaultAbstractBottleInfo.
		/// </summary>
		public static void SetDefaultContent(int position, string content)
		{
			if( position > 0 && position <= Content.Length )
				Content[position-1] = content;
		}

		public static bool WriteXML(string thePath)
		{
			// returns true on success, false otherwise

			bool retVal = false;

			string Path = System.IO.Path.Combine(thePath, XmlFile);

			// Removes the old file and then processes UI messages until it no longer exists, so
			// the writer starts on a fresh file.
			if(System.IO.File.Exists(Path))
			{
				System.IO.File.Delete(Path);
			}

			while(System.IO.File.Exists(Path))
			{
				Application.DoEvents();
			}

			try
			{
				// Writes in UTF-16, with one Position element per array entry in index order.
				XmlTextWriter tw = new XmlTextWriter(Path, System.Text.Encoding.Unicode);

				try
				{
					Application.DoEvents();

					tw.WriteStartDocument();
					tw.Formatting = System.Xml.Formatting.Indented;

					tw.WriteStartElement("DefaultReagentPositions");

					for(int i=0; i<Content.Length; i++)
					{
						tw.WriteStartElement("Position");
						// Numbers are written 1-based, so Content[0] is saved with thePosition 1.
						tw.WriteElementString("thePosition", (i+1).ToString());
						tw.WriteElementString("Content", Content[i]);						
						tw.WriteEndElement();
					}

					tw.WriteEndElement();

					tw.WriteEndDocument();
				}
				finally
				{
					tw.Close();
				}
				// Reached only when writing and closing succeed; any exception leaves the result
				// false.
				retVal = true;
			}
			catch
			{
			}

			return retVal;
		}

		public static bool ReadXML(string thePath)
		{
			// returns true on success, false otherwise

			bool retVal = false;

			string Path = System.IO.Path.Combine(thePath, XmlFile);
			
			XmlDocument myXML = new XmlDocument();

			try
			{
				// Setting XmlResolver to null stops the reader from fetching external resources
				// such as DTDs.
				XmlTextReader tr = new XmlTextReader(File.OpenRead(Path));
				tr.XmlResolver = null;
				myXML.Load(tr);

				try
				{
					int thePosition = 0;
					string theContent;

					// Inside a Position, thePosition must come before Content. Content is applied
					// to the last parsed number, and then the number is reset to 0, so a Content
					// without a fresh valid number is dropped. Example: thePosition 2 followed by
					// Content "Urea" sets Content[1] to "Urea".
					foreach(XmlNode theNode in myXML.DocumentElement.ChildNodes)
					{
						if(theNode.Name == "Position")
						{
							foreach(XmlNode posLabel in theNode.ChildNodes)
							{
								switch(posLabel.Name)
								{
									case "thePosition":
										try
										{
											// An unparsable number keeps the previous value, which
											// is 0 after a reset, so the following Content is
											// skipped.
											thePosition = int.Parse(posLabel.FirstChild.Value);
										}
										catch
										{
										}
										break;
									case "Content":
										theContent = posLabel.InnerText;										
										if(thePosition > 0 && thePosition <= Content.Length)
										{
											Content[thePosition-1] = theContent;
											thePosition = 0;
										}
										break;
								}
							}
						}
					}
				}
				catch
				{
				}
				finally
				{
					if(tr != null)
					{
						tr.Close();
					}
					// Set in finally, so once the file has loaded, errors while walking the nodes
					// still return true. Only open or load failures return false.
					retVal = true;
				}
			}
			catch
			{
			}

			return retVal;
		}

		/// <summary>
		/// Has an empty body, so calling it changes nothing.
		/// </summary>
		public static void SetToDefaults()
		{
		}

		/// <summary>
		/// Built-in defaults for eight positions, with index 0 as position 1. The array length sets
		/// how many positions every method accepts and WriteXML saves, and ReadXML cannot add more.
		/// </summary>
		public static string[] Content = {"Glucose",
											 "Lactate",
											"Pyruvate",
											"Glycerol",
											"Glutamate",
											"Calibrator1",
											"AutoControlLow",											
											"AutoControlHigh"
										  };
	}
	
	
}
