/*
 * Splits the incoming log stream on XML declarations and prints each complete document as a
 * coloured outline. Text is buffered across calls until it parses. DoLog keeps the unfinished
 * document in waitingLogParts; a new declaration flushes the buffered text through CheckPart. At
 * the end of a chunk, the buffer is cleared only if it already parses. Documents whose filter
 * value or command name is in the skip list are parsed but not printed, and all instances share
 * one colour table.
 */
using System;

using System.Xml;
using System.Windows.Forms;

using System.Drawing;
using System.Text.RegularExpressions;

namespace MILEDEX.OnlineLogger
{
	public class LogFilterXmlHeader : LogFilter
	{
		private const string XML_START_HEADER = "<?xml";
		private const string XML_START_HEADER_REGULAR_EXPRESSION = @"(<\?xml)";
		/// <summary>
		/// Holds the text from the last declaration seen that has not yet parsed as a complete
		/// document.
		/// </summary>
		private string waitingLogParts = "";

		private static System.Collections.Hashtable htColors = new System.Collections.Hashtable();

		public LogFilterXmlHeader(RichTextBox theLogTextBox)
			: base(theLogTextBox)
		{
			// Defaults are added only while the shared table is empty; Hashtable.Add throws on a
			// key already present, so AddColorCoding cannot add an existing key.
			if (htColors.Count == 0)
			{
				htColors.Add("log", Color.Aquamarine);
				htColors.Add("Command", Color.Blue);
				htColors.Add("Filter_COMMAND_ERROR", Color.Red);
				htColors.Add("AspirateCommand", Color.Aquamarine);
				htColors.Add("SetWashValveCommand", Color.Aquamarine);
				htColors.Add("GoToHomeSyringeCommand", Color.Aquamarine);
				htColors.Add("DispenseCommand", Color.Aquamarine);
				htColors.Add("GetBinaryInCommand", Color.DarkKhaki);
				htColors.Add("ConfigMeasureCommand", Color.DarkKhaki);
				htColors.Add("GetMeasurementCommand", Color.DarkKhaki);
				htColors.Add("MoveRackCommand", Color.Silver);
				htColors.Add("MoveCannulaRelativeCommand", Color.Silver);
				htColors.Add("MoveCannulaToCannulaSensorCommand", Color.Silver);
				htColors.Add("GetMotorPositionCommand", Color.Silver);
			}
		}

		public static void AddColorCoding(string aText, Color aColor)
		{
			htColors.Add(aText, aColor);
		}

		private Color GetColor(string nodeName)
		{
			if (nodeName == null)
				return Color.Black;

			object color = htColors[nodeName];
			if (color == null)
				return Color.Black;

			return (Color)color;
		}

		private bool SkipNode(XmlNode aNode)
		{
			try
			{
				string nodeValue		= "";

				try
				{
					// If an element is missing, the indexer yields null and the access throws; the
					// catch leaves the value empty.
					nodeValue = aNode["filter"].InnerText;
				}
				catch
				{
					
				}

				string commandName = "";
				try
				{
					commandName = aNode["message"]["Command"]["name"].InnerText;
				}
				catch
				{

				}

				return _skipFilter.Contains(nodeValue) || _skipFilter.Contains(commandName);
			}
			catch
			{
			}
			return false;
		}
			
		
		private void AddNode(XmlNode aNode, int indent, ref string lastElementName, ref bool useSameLine)
		{
			string theTab = "";
			for (int i = 0; i < indent; i++)
			{
				theTab += "\t";
			}
			rtxLog.SelectionColor = Color.Black;
			Font _font = rtxLog.SelectionFont.Clone() as Font;

			if (aNode is XmlElement)
			{
				if (indent >= 0)
				{
					if (!aNode.Name.Equals(lastElementName))
					{
						if (useSameLine)
							DoAppendText("\r\n");

						lastElementName = aNode.Name;
						rtxLog.SelectionColor = this.GetColor(lastElementName);
						rtxLog.SelectionFont = new Font(_font, FontStyle.Bold);
						DoAppendText(theTab + lastElementName + ":");
						useSameLine = true;

					}
				}
				foreach (XmlNode node in aNode.ChildNodes)
				{
					AddNode(node, indent + 1, ref lastElementName, ref useSameLine);
				}
			}
			else if (aNode is XmlText)
			{
				rtxLog.SelectionColor = this.GetColor(aNode.Value);
				rtxLog.SelectionFont = new Font(_font, FontStyle.Regular);
				DoAppendText(string.Format("{0}{1}\r\n", theTab, aNode.Value));
				useSameLine = false;

			}
		}

		private void DoPrint(XmlDocument theDoc)
		{
			rtxLog.SelectionStart = rtxLog.TextLength;
			string elementName = "";
			bool useSameLine = false;
			AddNode(theDoc.DocumentElement, -1, ref elementName, ref useSameLine);
			DoAppendText("\r\n");
		}

		private void DoPrint(string s)
		{
			rtxLog.SelectionStart = rtxLog.TextLength;

			this.rtxLog.SelectionColor = Color.Fuchsia;
			DoAppendText(s);
			DoAppendText("\r\n");
		}


		/// <summary>
		/// Returns true whenever the text parses, whether it was printed or skipped; on a parse
		/// failure the raw text is printed in fuchsia only if asked.
		/// </summary>
		protected virtual bool CheckPart(string s, bool printTextOnException)
		{
			if (s.Length > 0)
			{
				try
				{
					XmlDocument doc = new XmlDocument();
					string xml = s;

					doc.LoadXml(xml);

					if (!SkipNode(doc.DocumentElement))
					{
						string elementName = "";
						bool useSameLine = false;
						AddNode(doc.DocumentElement, -2, ref elementName, ref useSameLine);
						DoAppendText("\r\n");
					}
						
					return true;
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

		protected override void DoLog(string s)
		{
			// The capturing group keeps each declaration as its own entry: "x<?xml v?><a/>" gives
			// "x", "<?xml", " v?><a/>", so the rest of a document is appended after its
			// declaration.
			string[] parts = Regex.Split(s, XML_START_HEADER_REGULAR_EXPRESSION);

			for (int i = 0; i < parts.Length; i++)
			{
				if (parts[i].StartsWith(XML_START_HEADER))
				{
					// A new declaration means the previous document is complete, so it is printed
					// now, raw if it does not parse.
					CheckPart(waitingLogParts, true);

					waitingLogParts = parts[i];

				}
				else
				{
					waitingLogParts += parts[i];
				}
			}

			// Passes false because the document may still be cut off; it stays buffered until the
			// next call.
			if (waitingLogParts.StartsWith(XML_START_HEADER) && CheckPart(waitingLogParts, false))
			{
				waitingLogParts = "";
			}
		}
	}
}
