/*
 * Validates an XML string against a set of loaded schemas and reports the first error as text.
 * Validate parses the string first, so malformed input fails with the parser message. Well-formed
 * input is then read through a validating reader until the end or the first schema error reported
 * through ValidationHandler.
 */
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using System.IO;

namespace MILEDEX.OnlineLogger
{
	/// <summary>
	/// Summary description for XMLValidator.
	/// </summary>
	/// 
	internal class XMLValidator
	{
		private XmlSchemaCollection theXmlSchemaCollection					= new XmlSchemaCollection();
		private bool validationOK										= false;
		private string _validationError;	
		
		public void AddValidatingSchema(string nameSpace, string schemaFileName)
		{
            // If adding under the given namespace throws, the file is loaded as a document and
            // added again under its root targetNamespace attribute; GetAttribute yields an empty
            // string when that attribute is absent.
            try
            {
                //namespace should be contained in the xsd schema
                theXmlSchemaCollection.Add(nameSpace, new XmlTextReader(File.OpenRead(schemaFileName)));
			}
			catch
			{
				XmlDocument theDoc = new XmlDocument();
				FileStream aFileStream = File.OpenRead(schemaFileName);
				try
				{
					theDoc.Load(aFileStream);
					nameSpace = theDoc.DocumentElement.NamespaceURI;
					nameSpace = theDoc.DocumentElement.GetAttribute("targetNamespace");
					theXmlSchemaCollection.Add(nameSpace, new XmlTextReader(File.OpenRead(schemaFileName)));

				}
				finally
				{
					// Closes only the stream used to read the namespace; the reader passed to Add
					// opens the file separately.
					aFileStream.Close();
				}
			}
		}

		public void ClearValidationSchemas()
		{
			// Replaces the collection, so later Validate calls see only schemas added afterwards.
			theXmlSchemaCollection = new XmlSchemaCollection();
		}

		private void ValidationHandler(object sender, ValidationEventArgs e)
		{
			validationOK = false;
			_validationError = e.Message;
		}
		private bool DoValidateXml(XmlValidatingReader myXmlValidatingReader)
		{

			try
			{
				// Reset before reading; ValidationHandler clears it on the first schema error,
				// which stops the loop.
				validationOK = true;
				myXmlValidatingReader.ValidationEventHandler += new ValidationEventHandler(ValidationHandler);
				while (myXmlValidatingReader.Read() && validationOK) ;
			}
			catch (XmlException e)
			{

				_validationError = string.Format("LineNumber = {0}, LinePosition = {1}, Message = {2}", e.LineNumber, e.LinePosition, e.Message);
			}
			return validationOK;
		}
		public bool Validate(string theDoc, out string validationError)
		{
			try
			{
				_validationError = "";
                XmlDocument aDocument = new XmlDocument();
                try
                {
                    // A malformed document returns here with the parser message and never reaches
                    // schema validation.
                    aDocument.LoadXml(theDoc);
				}
				catch (XmlException e)
				{
					_validationError = e.Message;
					return false;
				}

				XmlTextReader aTextReader = new XmlTextReader(new StringReader(theDoc));
				aTextReader.XmlResolver = new System.Xml.Resolvers.XmlPreloadedResolver(); // fetches nothing; Mono finds no schema with null
				XmlValidatingReader myXmlValidatingReader = new XmlValidatingReader(aTextReader);
				myXmlValidatingReader.XmlResolver = new System.Xml.Resolvers.XmlPreloadedResolver();
				myXmlValidatingReader.Schemas.Add(theXmlSchemaCollection);
				myXmlValidatingReader.ValidationType = ValidationType.Schema;
				return DoValidateXml(myXmlValidatingReader);
			}
			finally
			{
				validationError = _validationError;
			}
		}
	}

}
