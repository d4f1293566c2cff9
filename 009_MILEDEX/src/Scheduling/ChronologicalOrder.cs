/*
 * Hands out work packages in the order they were added and ignores priority changes. Next walks an
 * enumerator over the list. Every add or remove replaces that enumerator, so iteration restarts
 * from the first package after any change.
 */
using System.Collections;
using System.Collections.Generic;

using MILEDEX.WorkPackages;

namespace MILEDEX.Scheduling
{
	class ChronologicalOrder : SchedulePrioritizer
	{
		IEnumerator theEnumerator;
		List<WorkPackage> theList = new List<WorkPackage>();

		internal ChronologicalOrder()
		{
			theEnumerator = theList.GetEnumerator() as IEnumerator;
		}

		internal override void Reset()
		{
			theEnumerator.Reset();
		}

		internal override void PriorityChanged()
		{ } //Priorities are resolved at Insert, priorities ar insignificant beyond that point

		/// <summary>
		/// Returns null once the list is exhausted, until Reset or a change restarts the
		/// enumeration.
		/// </summary>
		internal override WorkPackage Next()
		{
			if (theEnumerator.MoveNext())
			{
				return theEnumerator.Current as WorkPackage;
			}
			else
			{
				return null;
			}
		}

		internal override void AddWorkPackage(WorkPackage wp)
		{
			theList.Add(wp);
			theEnumerator = theList.GetEnumerator() as IEnumerator;
			theEnumerator.Reset();
		}

		internal override void RemoveWorkPackage(WorkPackage wp)
		{
			if (theList.Contains(wp))
			{
				theList.Remove(wp);
				theEnumerator = theList.GetEnumerator() as IEnumerator;
				theEnumerator.Reset();
			}
		}
	}
}
