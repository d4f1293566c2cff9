/*
 * Checks each complete XML document against the loaded schemas before the header filter prints it.
 * The text must first parse and then validate; only then is it passed to the base CheckPart,
 * framed by green Validated markers. An invalid document is printed with its error and raw text
 * only when printTextOnException is set. The header filter's end-of-chunk call passes false, so a
 * document that fails there stays buffered and is reported when the next declaration arrives.
 */
using System;

using System.Xml;
using System.Xml.Schema;
using System.IO;
using System.Windows.Forms;

using System.Drawing;

namespace MILEDEX.OnlineLogger
{
	class LogFilterSchemaValidator : LogFilterXmlHeader
	{
		/// <summary>
		/// Every Validate call checks against all schemas added through AddValidatingSchema.
		/// </summary>
		private XmlSchemaCollection theXmlSchemaCollection = new XmlSchemaCollection();
		private bool validationOK = false;
		private string _validationError;

		public void AddValidatingSchema(string nameSpace, string schemaFileName)
		{
			theXmlSchemaCollection.Add(nameSpace, new XmlTextReader(File.OpenRead(schemaFileName)));
		}

		public LogFilterSchemaValidator(RichTextBox theLogTextBox):base(theLogTextBox)
		{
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
				// which stops the loop and keeps that message.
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

		/// <summary>
		/// Both readers get a resolver of preloaded entities only, so no external resources are fetched
		/// during parsing or validation (with a null resolver Mono finds no schema at all).
		/// </summary>
		private bool Validate(string theDoc, out string validationError)
		{
			try
			{
				_validationError = "";
				XmlTextReader aTextReader = new XmlTextReader(new StringReader(theDoc));
				aTextReader.XmlResolver = new System.Xml.Resolvers.XmlPreloadedResolver();
				XmlValidatingReader myXmlValidatingReader = new XmlValidatingReader(aTextReader);
				myXmlValidatingReader.XmlResolver = new System.Xml.Resolvers.XmlPreloadedResolver();
				myXmlValidatingReader.Schemas.Add(theXmlSchemaCollection);
				myXmlValidatingReader.ValidationType = ValidationType.Schema;
				return DoValidateXml(myXmlValidatingReader);
			}
			finally
			{
				// Assigned in finally, so the out value is set whether validation returns or
				// throws.
				validationError = _validationError;
			}
		}

		protected override bool CheckPart(string s, bool printTextOnException)
		{
			s = s.Trim();
			if (s.Length > 0)
			{
				try
				{
					XmlDocument doc = new XmlDocument();
					// Text that is not well-formed throws here and goes to the catch below, which
					// prints it raw instead of validating it.
					doc.LoadXml(s);
					string validationError;
					if (this.Validate(s, out validationError))
					{
						rtxLog.SelectionColor = Color.Green;
						DoAppendText("\r\nValidated:\r\n");
						try
						{
							// The finally block writes the closing marker even if base printing
							// throws.
							return base.CheckPart(s, printTextOnException);
						}
						finally
						{
							rtxLog.SelectionColor = Color.Green;
							DoAppendText(":Validated OK\r\n");
						}
					}
					else
					{
						if (printTextOnException)
						{
							rtxLog.SelectionColor = Color.Fuchsia;
							DoAppendText("\r\nValidated (Failed):\r\n");
							rtxLog.SelectionColor = Color.Red;
							DoAppendText(validationError);
							DoAppendText("\r\n");
							this.rtxLog.SelectionColor = Color.Fuchsia;
							DoAppendText(s);
							DoAppendText("\r\n:Validated (Failed)\r\n");
						}
					}
				}
				catch
				{
					if (printTextOnException)
					{
						this.rtxLog.SelectionColor = Color.Fuchsia;
						DoAppendText(s);
						DoAppendText("\r\n");
					}
				}
			}
			return false;
		}

	}
}
