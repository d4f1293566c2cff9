/*
 * Formats each logged chunk as an indented outline of element names and text values. The chunk is
 * wrapped in a root element so that several top-level elements parse as one document. AddNode then
 * walks the tree recursively, colouring names from a small table. If parsing fails, the raw text
 * is printed in fuchsia instead.
 */
using System;

using System.Xml;
using System.Windows.Forms;

using System.Drawing;

namespace MILEDEX.OnlineLogger
{
	public class LogFilterXml : LogFilter
	{
		private System.Collections.Hashtable htColors = new System.Collections.Hashtable();
		
		public LogFilterXml(RichTextBox theLogTextBox):base(theLogTextBox)
		{
			htColors.Add("log",	Color.Aquamarine);
			htColors.Add("Command",	Color.Blue);
			htColors.Add("Filter_COMMAND_ERROR",	Color.Red);
	
		}

		
		private Color GetColor(string nodeName)
		{
			if (nodeName == null)
				return Color.Black;

			object color = htColors[nodeName];
			if (color == null)
				return Color.Black;

			return 	(Color)color;
			
			
		}

		/// <summary>
		/// Starting at indent -2 hides both the wrapper and the logged top-level elements; their
		/// children, at indent 0, are printed. A name is written only when it differs from the
		/// previous element name, so &lt;a&gt;1&lt;/a&gt;&lt;a&gt;2&lt;/a&gt; prints "a:" once,
		/// followed by 1 and 2 on separate lines.
		/// </summary>
		private void AddNode(XmlNode aNode, int indent, ref string lastElementName, ref bool useSameLine)
		{
			string theTab = "";
			for (int i = 0; i < indent; i++)
			{
				theTab += "\t";
			}
			rtxLog.SelectionColor	= Color.Black;
			Font _font = rtxLog.SelectionFont.Clone() as Font;

			if (aNode is XmlElement)
			{
				if (indent >= 0)
				{
					if (!aNode.Name.Equals(lastElementName))
					{
						if (useSameLine)
							DoAppendText("\r\n");

						lastElementName				= aNode.Name;
						rtxLog.SelectionColor		= this.GetColor(lastElementName);
						rtxLog.SelectionFont       = new Font(_font, FontStyle.Bold);
						DoAppendText(theTab + lastElementName + ":");
						// The next text node continues on this line; if another element comes
						// first, a line break is written before it.
						useSameLine					= true;

					}
				}
				foreach(XmlNode node in aNode.ChildNodes)
				{					
					AddNode(node, indent + 1, ref lastElementName, ref useSameLine);
				}
			}
			else
				if (aNode is XmlText)
			{
				rtxLog.SelectionColor 		= this.GetColor(aNode.Value);
				rtxLog.SelectionFont       	= new Font(_font, FontStyle.Regular);
				DoAppendText(string.Format("{0}{1}\r\n", theTab, aNode.Value));
				useSameLine					= false;

			}
		}

		protected override void DoLog(string s)
		{
			// Moving the caret to the end makes the colour and font settings apply to the appended
			// text.
			rtxLog.SelectionStart = rtxLog.TextLength;

			try
			{
				XmlDocument doc = new XmlDocument();
				string xml = string.Format("<root>{0}</root>", s);

				doc.LoadXml(xml);
				string elementName = "";
				bool useSameLine = false;
				AddNode(doc.DocumentElement, -2, ref elementName, ref useSameLine);
				DoAppendText("\r\n");
			}
			catch
			{
				this.rtxLog.SelectionColor = Color.Fuchsia;
				DoAppendText(s);
				DoAppendText("\r\n");
			}
		}
	}
}
