/*
 * Extends the initialize command with six rack stepper positions for the reagent and vial holders,
 * copied by AssignTo and sent as plain uint fields.
 */
using System;

namespace MILEDEX.Commands
{
	/// <summary>
	/// Summary description for InitializeCommandRackStepper.
	/// </summary>
	/// 
	public class InitializeCommandRackStepper : InitializeCommand
	{
		#region Constructor
		public InitializeCommandRackStepper()
		{}
		#endregion


		#region Command overrides
		protected override void AssignTo(Command dest)
		{
			((InitializeCommandRackStepper)dest).reagentMixPosition = reagentMixPosition;
			((InitializeCommandRackStepper)dest).reagentAnalysisPosition = reagentAnalysisPosition;
			((InitializeCommandRackStepper)dest).reagentLoadPosition = reagentLoadPosition;
			((InitializeCommandRackStepper)dest).vialAnalysisPosition = vialAnalysisPosition;
			((InitializeCommandRackStepper)dest).vialLoadPosition = vialLoadPosition;
			((InitializeCommandRackStepper)dest).vialLockPosition = vialLockPosition;
			// InitializeCommand does not override AssignTo, so this reaches Command's copy of
			// MethodNo and errorcode.
			base.AssignTo (dest);
		}
#endregion
		/// <summary>
		/// All six stay 0 when they are not set or not present in the received XML.
		/// </summary>
		public UInt32 reagentMixPosition;
		public UInt32 reagentAnalysisPosition;
		public UInt32 reagentLoadPosition;
		public UInt32 vialAnalysisPosition;
		public UInt32 vialLoadPosition;
		public UInt32 vialLockPosition;
	}
}
