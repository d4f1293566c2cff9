/*
 * Pairs a reagent composite found in a custom bottle with its reagent and the bottle's start of
 * use, so that stored calibrations can be restored for it. Two entries count as equal when their
 * composites share a type code.
 */
using System;
using System.Data.SqlServerCe;
using MILEDEX.Chemistry;
using MILEDEX.DeviceProxies;
using MILEDEX.Database;
using MILEDEX.Scheduling;
using MILEDEX.RennodexErrors;

namespace MILEDEX.CoreLibrary
{
	internal partial class DBController
	{
		private class InternalCustomReagentObject
		{
			internal CannulaStop.ReagentComposite theReagentComposite = null;
			internal Reagent theReagent = null;
			internal DateTime startUsage;
			
			internal InternalCustomReagentObject(CannulaStop.ReagentComposite aReagentComposite, Reagent aReagent, DateTime aStartUsage)
			{
				this.theReagentComposite = aReagentComposite;
				this.theReagent = aReagent;
				this.startUsage = aStartUsage;
			}

			/// <summary>
			/// LoadMachineSetup counts matches against the whole list, so an entry always matches
			/// itself.
			/// </summary>
			public override bool Equals(object obj)
			{
				return obj is InternalCustomReagentObject && (obj as InternalCustomReagentObject).theReagentComposite.theReagentCompositeType.Code.Equals(this.theReagentComposite.theReagentCompositeType.Code);
			}

			public override int GetHashCode()
			{
				return base.GetHashCode();
			}
		}
	}
}
