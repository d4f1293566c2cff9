/*
 * Keeps replacement labels for patient and catheter fields in static fields. It saves them to an
 * Aliases.xml file on the SD card, on the USB store or in the default directory, and loads them
 * back from there. It can also reset them from a parallel set of default fields. All state is
 * static, so WriteXML, ReadXML and SetToDefaults act on the same values whichever instance is
 * used. WriteXML writes the Use flag and seven alias strings, while ReadXML overwrites only the
 * fields whose elements it finds.
 */
using System.IO;
using System.Xml;
using System.Text;
using System.Windows.Forms;

namespace MILEDEX.Common.GUI
{
	public class AliasStrings
	{
		private const string AliasesXmlFile = @"Aliases.xml";

		public static string CatheterAliasString = "";
		public static string PatientAliasString = "";
		public static string PatientIDAliasString = "";
		public static string FirstNameAliasString = "";
		public static string LastNameAliasString = "";
		public static string NotesAliasString = "";

		/// <summary>
		/// Saved as the text bool.ToString gives; ReadXML sets it true only for the exact text
		/// "True".
		/// </summary>
		public static bool Use = false;

		public static string PatientDefaultAliasString = "";
		public static string PatientIDDefaultAliasString = "";
		public static string FirstNameDefaultAliasString = "";
		public static string LastNameDefaultAliasString = "";
		public static string CatheterDefaultAliasString = "";
		public static string NotesDefaultAliasString = "";
		public static string PatientListDefaultAliasString = "";
		/// <summary>
		/// Unlike the other fields this one has no initializer, so it is null until something
		/// assigns it.
		/// </summary>
		public static string PatientListString;

		// Singleton pattern
		public AliasStrings() { }
		private static AliasStrings uniqueInstance;
		/// <summary>
		/// Creates the instance on the first call and returns that same one afterwards; every field
		/// is static, so the instance holds no data of its own, and the public constructor still
		/// allows other instances.
		/// </summary>
		public static AliasStrings GetUniqueInstance()
		{
			if (uniqueInstance == null)
			{
				uniqueInstance = new AliasStrings();
			}
			return uniqueInstance;
		}

		public static bool WriteXML(XMLSource xmlTarget)
		{
			bool retVal = false;
			// Determine save directory
			string dir = "";
			// Any XMLSource other than SDCard and USB, SMC included, writes to the default
			// directory.
			switch (xmlTarget)
			{
				case XMLSource.SDCard:
					dir = Path.Combine(@"C:\PELNOVIK\SDMEMORY\", AliasesXmlFile);
					break;
				case XMLSource.USB:
					dir = Path.Combine(CommonConstants.USB_STORE, AliasesXmlFile);
					break;
				default:
					dir = Path.Combine(@"C:\PELNOVIK", AliasesXmlFile);
					break;
			}

			// delete the old one if existing!
			if (File.Exists(dir))
				File.Delete(dir);
			// Pumps the UI message loop until the deleted file no longer exists, and keeps looping
			// for as long as it stays present.
			while(File.Exists(dir))
				Application.DoEvents();

			try
			{
				// Written as UTF-16 (Encoding.Unicode); an exception while creating or writing
				// leaves retVal false, and closing the writer in the finally also closes the still
				// open Aliases element.
				XmlTextWriter textWriter = new XmlTextWriter(dir, System.Text.Encoding.Unicode);
				try
				{
					Application.DoEvents();
					textWriter.WriteStartDocument();
					textWriter.Formatting = Formatting.Indented;
					textWriter.WriteStartElement("Aliases");

					textWriter.WriteElementString("Use", Use.ToString());
					textWriter.WriteElementString("Patient", PatientAliasString);
					textWriter.WriteElementString("PatientID", PatientIDAliasString);
					textWriter.WriteElementString("FirstName", FirstNameAliasString);
					textWriter.WriteElementString("LastName", LastNameAliasString);
					textWriter.WriteElementString("Notes", NotesAliasString);
					textWriter.WriteElementString("Catheter", CatheterAliasString);
					textWriter.WriteElementString("PatientList", PatientListString);
				}
				finally
				{
					textWriter.Close();
				}
				retVal = true;
			}
			catch
			{
				// something wrong
			}
			return retVal;
		}

		public static bool ReadXML(XMLSource xmlSource)
		{
			bool retVal = false;
			// Defaults to the base directory, so a source value not named in the switch still
			// reads from there.
			string dir = Path.Combine(@"C:\PELNOVIK", AliasesXmlFile);

			switch (xmlSource)
			{
				case XMLSource.SDCard:
					dir = Path.Combine(@"C:\PELNOVIK\SDMEMORY\", AliasesXmlFile);
					break;
				case XMLSource.USB:
					dir = Path.Combine(CommonConstants.USB_STORE, AliasesXmlFile);
					break;
				case XMLSource.SMC:
					dir = Path.Combine(@"C:\PELNOVIK", AliasesXmlFile);
					break;
			}

			XmlDocument doc = new XmlDocument();
			try
			{
				// Opened as a file: a string is taken as a URL, which turns the device path into another name under Mono.
				XmlTextReader reader = new XmlTextReader(File.OpenRead(dir));
				// A null resolver keeps the reader from fetching any external DTD or entity that
				// the file refers to.
				reader.XmlResolver = null;
				doc.Load(reader);
				try
				{
					// Elements not matched below are ignored, and an alias with no element keeps
					// the value it had before the call.
					XmlNodeList list = doc.DocumentElement.ChildNodes;
					foreach (XmlNode el in list)
					{
						// An empty element, as WriteXML writes an empty alias, reads as "".
						try
						{
						// An exception on one element is caught by the surrounding try, so the
						// later elements are still read.
						switch (el.Name)
						{
							case "Patient":
								PatientAliasString = el.InnerText;
								break;
							case "PatientID":
								PatientIDAliasString = el.InnerText;
								break;
							case "FirstName":
								FirstNameAliasString = el.InnerText;
								break;
							case "LastName":
								LastNameAliasString = el.InnerText;
								break;
							case "Notes":
								NotesAliasString = el.InnerText;
								break;
							case "Catheter":
								CatheterAliasString = el.InnerText;
								break;
							case "PatientList":
								PatientListString = el.InnerText;
								break;
							case "Use":
								Use = false;
								if (el.InnerText == "True")
									Use = true;
								break;
						}
						}
						catch
						{
						}
					}
				}
				catch
				{
					// Something is wrong in the Xml file
				}
				finally
				{
					if (reader != null)
						reader.Close();
					// retVal is set in this finally, so the method reports true whenever the file
					// opened and loaded as XML, even if reading its elements threw; it stays false
					// if opening or loading fails.
					retVal = true;
				}
			}
			catch
			{
				// File not found maybe
			}
			return retVal;
		}

		/// <summary>
		/// Copies each default field into its alias field; Use is left as it is, and nothing
		/// reaches the file until WriteXML is called.
		/// </summary>
		public static void SetToDefaults()
		{
			PatientAliasString = PatientDefaultAliasString;
			PatientIDAliasString = PatientIDDefaultAliasString;
			FirstNameAliasString = FirstNameDefaultAliasString;
			LastNameAliasString = LastNameDefaultAliasString;
			NotesAliasString = NotesDefaultAliasString; ;
			CatheterAliasString = CatheterDefaultAliasString; ;
			PatientListString = PatientListDefaultAliasString;
		}
	}
}
