/*
 * Writes log text into a rich text box and, when the current Log call supplied a file name,
 * appends the same text to that file, so screen and file receive identical text in the same order.
 * Subclasses override DoLog to format text before it reaches DoAppendText, and consult the skip
 * list kept here.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;

namespace MILEDEX.OnlineLogger
{
	/// <summary>
	/// Summary description for LogFilter.
	/// </summary>
	public class LogFilter
	{
		protected System.Windows.Forms.RichTextBox rtxLog;
		/// <summary>
		/// Replaced on every Log call; an empty name turns file output off.
		/// </summary>
		protected string StreamFileName = "";
		
		protected ArrayList _skipFilter = new ArrayList();

		public LogFilter(RichTextBox theLogTextBox)
		{
			
			rtxLog = theLogTextBox;
		}

		protected virtual void DoAppendToStreamFile(string textToAppend)
		{
			if (StreamFileName.Length> 0)
			{
				// The file is opened and closed around each write, so it is not held open between
				// calls.
				StreamWriter theStreamWriter;
				
				if (File.Exists(StreamFileName))
				{
					theStreamWriter = File.AppendText(StreamFileName);
				}else
				{
					theStreamWriter = File.CreateText(StreamFileName);
				}
				try
				{
					theStreamWriter.Write(textToAppend);
				}
				finally
				{
					theStreamWriter.Close();
				}
			}
		}
		protected void DoAppendText(string textToAdd)
		{
			rtxLog.AppendText(textToAdd);
			DoAppendToStreamFile(textToAdd);
		}

		protected virtual void DoLog(string s)
		{
			DoAppendText(s);

		}

		public void Log(string s, string fileName)
		{
			// Set before DoLog because every DoAppendText reads it.
			StreamFileName = fileName;
			DoLog(s);
		}
		
		public string[] GetSkipFilters()
		{
			return _skipFilter.ToArray(typeof(string)) as string[];
		}
		
		public void AddSkipFilterItem(string filterItem)
		{
			// Duplicates are refused, so RemoveSkipFilterItem only needs to delete the first
			// match.
			if (!_skipFilter.Contains(filterItem))
			{
				_skipFilter.Add(filterItem);
			}
		}
		
		public void RemoveSkipFilterItem(string filterItem)
		{
			for(int i = 0; i < _skipFilter.Count; i++)
			{
				if ((_skipFilter[i] as string).Equals(filterItem))
				{
					_skipFilter.RemoveAt(i);
					break;
				}
			}
		}
	}
}
