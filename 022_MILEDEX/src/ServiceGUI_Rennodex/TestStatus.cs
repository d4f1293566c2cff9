/*
 * Tracks test status records and draws them as rows of a Windows Forms ListView. Records are added
 * by queue number, name and batch size. UpdateTestStatus swaps in a record with the same queue
 * number and redraws the list, while Clear empties the records but not the view.
 */
using System;
using System.Windows.Forms;
using System.Collections;

namespace MILEDEX.ServiceGUI_Rennodex
{
	class TestStatus
	{
		internal string Name;
		internal int QueueNumber;
		internal DateTime Time = DateTime.MinValue;
		internal int BatchSize;
		internal int Iteration;
		internal string Value="";
		internal string Result="";
		
		public override bool Equals(object obj)
		{
			return obj is TestStatus && ((TestStatus)obj).QueueNumber.Equals(QueueNumber);
		}
		internal ListViewItem GetListItem()
		{
			string timeString = Time.ToString();
			// DateTime.MinValue marks a time that was never set, and it shows as a dash.
			if (Time==DateTime.MinValue)
			{
				timeString = "-"; 
			}
			// Iteration 3 with BatchSize 10 shows as 3(10) in the third column.
			return new ListViewItem(new String[] {Name,timeString,String.Format("{0}({1})",Iteration,BatchSize),Value,Result});
		}
	}
	class ProductionTestTracker
	{
		private System.Windows.Forms.ListView theListView;
		private ArrayList currentTestStatus = new ArrayList();
		internal ProductionTestTracker(System.Windows.Forms.ListView aListView)
		{
			theListView = aListView;
		}
		internal void Clear()
		{
			currentTestStatus.Clear();
		}
		internal void AddTest(int queueNumber,string name,int batchSize)
		{
			TestStatus testStatus = new TestStatus();
			testStatus.QueueNumber = queueNumber;
			testStatus.Name = name;
			testStatus.BatchSize = batchSize;
			currentTestStatus.Add(testStatus);
		}
		internal void UpdateListView()
		{
			theListView.BeginUpdate();
			try
			{
				theListView.Items.Clear();
				foreach(TestStatus testStatus in currentTestStatus)
				{
					theListView.Items.Add(testStatus.GetListItem());
				}
			}
			finally
			{
				theListView.EndUpdate();
			}
		}
		internal void UpdateTestStatus(TestStatus newTestStatus)
		{
			// The search runs from the end, so if queue numbers repeat, the record added last is
			// the one replaced; when nothing matches, the list and the view stay unchanged.
			for (int i=currentTestStatus.Count-1;i>=0;i--)
			{
				if (((TestStatus)currentTestStatus[i]).Equals(newTestStatus))
				{
					currentTestStatus[i] = newTestStatus;
					UpdateListView();
					return;
				}
			}
		}

	}
}
