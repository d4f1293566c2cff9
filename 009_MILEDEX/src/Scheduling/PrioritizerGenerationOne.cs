/*
 * Orders the scheduler's requested work packages by priority and age and hands them out one at a
 * time. Adding a package or changing a priority only marks the list as unsorted. The next call to
 * Next sorts it and restarts from the front, and Reset also restarts.
 */
using System.Collections.Generic;

using MILEDEX.WorkPackages;
using MILEDEX.Common;

namespace MILEDEX.Scheduling
{
	//This sorting algorithm puts the requested wps in a list. The list is sorted upon request by priority, then by timestamp.
	class PrioritizerGenerationOne : SchedulePrioritizer
	{
		List<WorkPackage> theList = new List<WorkPackage>();
		int currentIndex;
		bool sortNeeded;

		class WPComparer : IComparer<WorkPackage>
		{
			#region IComparer<WorkPackage> Members

			public int Compare(WorkPackage xWP, WorkPackage yWP)
			{
				// Higher priority comes first, and equal priorities go by earlier Timestamp. For
				// example, priorities 7395 and 1275 put 7395 first, and two packages at 1275 go
				// oldest first.
				if (xWP.Priority == yWP.Priority)
				{
					return xWP.Timestamp.CompareTo(yWP.Timestamp);
				}
				else
				{
					return yWP.Priority.CompareTo(xWP.Priority);
				}
			}
			#endregion
		}

		private void SortList()
		{
			theList.Sort(new WPComparer());
			sortNeeded = false;
			Reset();
		}

		internal override void AddWorkPackage(WorkPackage wp)
		{
			if (!theList.Contains(wp))
			{
				theList.Add(wp);
			}
			else
			{
				// A duplicate is logged and not added again, but it still marks the list for
				// resorting.
				LogMaster.AddToLogXml(ulong.MaxValue, string.Format("{0} wp issued by {1} already in queue", wp.ToString(), wp.theIssuer.ToString()));
			}

			sortNeeded = true;
		}

		internal override WorkPackage Next()
		{
			if (sortNeeded)
			{
				SortList();
			}

			currentIndex++;
			
			if (currentIndex < theList.Count)
			{
				return theList[currentIndex];
			}

			return null;
		}

		internal override void PriorityChanged()
		{
			sortNeeded = true;
		}

		internal override void RemoveWorkPackage(WorkPackage wp)
		{
			theList.Remove(wp);
		}

		internal override void Reset()
		{
			currentIndex = -1;
		}
	}
}
