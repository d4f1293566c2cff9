/*
 * Keeps the alias texts shown for patient fields in static fields, with a default for each alias
 * and a Use flag, and stores them in an Aliases.xml file under the folder that
 * FormInitial.GetStoragePath returns for a given XMLSource. WriteXML deletes that file and writes
 * a new one: an Aliases element with one child element per alias plus Use. ReadXML first resets
 * every alias to its default and Use to false, then overrides them from whichever child elements
 * the file holds. SetToDefaults restores the defaults without touching any file. All data lives in
 * static fields, so the singleton instance carries none of it.
 */
using MILEDEX.Common.GUI;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using System.IO;

namespace MILEDEX.UserGUI
{
    /// <summary>
    /// Alias strings for the patient fields.
    /// </summary>
    public class AliasStrings
    {
        // filename for Aliases.xml file:
        private const string AliasesXmlFile = "Aliases.xml";

        //*  Static fields for all alias-presets

        public static string CatheterAliasString = "";
        /// <summary>
        /// These current alias fields, together with CatheterAliasString above, are what WriteXML
        /// saves; ReadXML and SetToDefaults overwrite them from the matching *Default* fields
        /// below.
        /// </summary>
        public static string PatientAliasString = "";
        public static string PatientIDAliasString = "";
        public static string FirstNameAliasString = "";
        public static string LastNameAliasString = "";
        public static string NotesAliasString = "";
        /// <summary>
        /// WriteXML saves it as "True" or "False". ReadXML sets it to false before reading, and
        /// only an element text of exactly "True" turns it on. SetToDefaults leaves it unchanged.
        /// </summary>
        public static bool Use = false;

        /// <summary>
        /// Fallback values copied into the current aliases by ReadXML and SetToDefaults; none of
        /// them is ever written to the file.
        /// </summary>
        public static string PatientDefaultAliasString = "";
        public static string PatientIDDefaultAliasString = "";
        public static string FirstNameDefaultAliasString = "";
        public static string LastNameDefaultAliasString = "";
        public static string CatheterDefaultAliasString = "";
        public static string NotesDefaultAliasString = "";
        public static string PatientListDefaultAliasString = "";
        /// <summary>
        /// Unlike the other aliases it starts as null rather than "", and it stays null until
        /// ReadXML or SetToDefaults assigns it.
        /// </summary>
        public static string PatientListString;

        #region Constructor

        public AliasStrings()
        {
        }

        /// <summary>
        /// Created lazily by GetUniqueInstance; the class keeps all of its data in static fields,
        /// so this instance holds no state of its own.
        /// </summary>
        private static AliasStrings uniqueInstance;

        /// <summary>
        /// Returns the same instance on every call after the first, and creates it only when none
        /// exists yet.
        /// </summary>
        public static AliasStrings GetUniqueInstance()
        {
            if (uniqueInstance == null)
            {
                uniqueInstance = new AliasStrings(); //create a new one
            }
            return uniqueInstance;
        }

        #endregion

        #region Methods

        #region Static methods

        #region Write Xml
        /// <summary>
        /// Writes data to Aliases.xml
        /// </summary>
        public static bool WriteXML(XMLSource xmlTarget)
        {
            bool ret = false;   // assume it failed until we succeed.

            // The folder depends on xmlTarget, so writing and reading with the same XMLSource
            // value address the same Aliases.xml.
            string filename = Path.Combine(FormInitial.GetStoragePath(xmlTarget), AliasesXmlFile);

            // Any existing file is removed before the writer opens, so the result holds only what
            // this call writes. File.Delete sits outside the try, so an error there is not turned
            // into a false return.
            if (File.Exists(filename))
            {
                File.Delete(filename);
            }

            try
            {
                // Encoding.Unicode makes the file UTF-16, and WriteStartDocument writes a matching
                // XML declaration.
                XmlTextWriter fileOut = new System.Xml.XmlTextWriter(filename, Encoding.Unicode);
                try
                {
                    Application.DoEvents(); // to allow the user doesn't think the program has crashed

                    // writes the item
                    fileOut.Formatting = Formatting.Indented;
                    fileOut.WriteStartDocument();

                    // writes settings
                    fileOut.WriteStartElement("Aliases");

                    // bool.ToString gives "True" or "False", which is the exact spelling ReadXML
                    // compares against.
                    fileOut.WriteElementString("Use", Use.ToString());

                    // These element names must match the case labels in ReadXML; otherwise the
                    // value is ignored on load and the default is used instead.
                    fileOut.WriteElementString("Patient", PatientAliasString);
                    fileOut.WriteElementString("PatientID", PatientIDAliasString);
                    fileOut.WriteElementString("FirstName", FirstNameAliasString);
                    fileOut.WriteElementString("LastName", LastNameAliasString);

                    fileOut.WriteElementString("Notes", NotesAliasString);
                    fileOut.WriteElementString("Catheter", CatheterAliasString);
                    fileOut.WriteElementString("PatientList", PatientListString);

                    // finish the document
                    fileOut.WriteEndDocument();
                }
                finally
                {
                    // Runs even when a write throws, so the file handle is released before the
                    // outer catch turns the failure into a false return.
                    fileOut.Flush();
                    fileOut.Close();
                }
                // Reached only if every write, the flush and the close all succeeded.
                ret = true;
            }
            catch
            {
            }
            return ret;
        }

        #endregion //Write XML

        #region Read Xml
        /// <summary>
        /// Reads Aliases.xml
        /// </summary>
        public static bool ReadXML(XMLSource xmlSource)
        {
            // Stays false when the file is missing or cannot be parsed; in that case the current
            // aliases are left exactly as they were.
            bool ret = false;

            string filename = Path.Combine(FormInitial.GetStoragePath(xmlSource), AliasesXmlFile);

            XmlDocument doc = new XmlDocument();
            // With no resolver, DTDs or external entities referenced by the file are not fetched
            // while loading.
            doc.XmlResolver = null;
            XmlTextReader reader = new XmlTextReader(filename);
            reader.XmlResolver = null;
            // first, open provided file.

            try
            {
                // Any failure here, such as no saved file yet or malformed XML, jumps to the outer
                // catch and so skips the reset to defaults below.
                doc.Load(reader);
                try
                {
                    // loads the first node <Aliases>
                    XmlNodeList settingList = doc.DocumentElement.ChildNodes; //Header & Alias-Header

                    #region Loading Header & Alias-Header

                    // Resetting before the loop makes any element absent from the file fall back
                    // to its default. For example, a file holding only <Patient>X</Patient> yields
                    // Patient "X", every other alias at its default, and Use false.
                    PatientAliasString = PatientDefaultAliasString;
                    PatientIDAliasString = PatientIDDefaultAliasString;
                    FirstNameAliasString = FirstNameDefaultAliasString;
                    LastNameAliasString = LastNameDefaultAliasString;
                    NotesAliasString = NotesDefaultAliasString;
                    CatheterAliasString = CatheterDefaultAliasString;
                    PatientListString = PatientListDefaultAliasString;
                    Use = false;

                    foreach (XmlNode xmlNode in settingList)
                    {
                        // An empty element such as <Notes/>, as WriteXML writes an empty alias,
                        // reads as "".
                        try
                        {
                            // Element names that match no case are skipped; if a name repeats, the
                            // last occurrence wins.
                            switch (xmlNode.Name)
                            {
                                case "Patient":
                                    PatientAliasString = xmlNode.InnerText;
                                    break;
                                case "PatientID":
                                    PatientIDAliasString = xmlNode.InnerText;
                                    break;
                                case "FirstName":
                                    FirstNameAliasString = xmlNode.InnerText;
                                    break;
                                case "LastName":
                                    LastNameAliasString = xmlNode.InnerText;
                                    break;
                                case "Notes":
                                    NotesAliasString = xmlNode.InnerText;
                                    break;
                                case "Catheter":
                                    CatheterAliasString = xmlNode.InnerText;
                                    break;
                                case "PatientList":
                                    PatientListString = xmlNode.InnerText;
                                    break;

                                case "Use":
                                    // Only an exact "True" turns it on; "true" or "1" leave Use
                                    // false from the reset above.
                                    if (xmlNode.InnerText == "True") Use = true;
                                    break;
                            }
                        }
                        catch
                        {
                        }
                    }
                    #endregion // Loading Header & Alias-Header
                }
                catch
                {
                }
                finally
                {
                    if (reader != null) reader.Close();
                    // This is set in finally, so the method reports success once the document has
                    // loaded, even if walking its children threw.
                    ret = true;
                }
            }
            catch
            {
                // We have no saved aliases, then use the default instead
                if (reader != null) reader.Close();
            }
            return ret;
        }
        #endregion //Read Xml

        #region SetToDefaults
        /// <summary>
        /// Clears alias-settings.
        /// </summary>
        public static void SetToDefaults()
        {
            // Matches the reset at the start of ReadXML, except that Use keeps its current value.
            PatientAliasString = PatientDefaultAliasString;
            PatientIDAliasString = PatientIDDefaultAliasString;
            FirstNameAliasString = FirstNameDefaultAliasString;
            LastNameAliasString = LastNameDefaultAliasString;
            NotesAliasString = NotesDefaultAliasString;
            CatheterAliasString = CatheterDefaultAliasString;
            PatientListString = PatientListDefaultAliasString;
        }
        #endregion // SetToDefaults

        #endregion //Static Methods

        #endregion //Methods
    }
}
