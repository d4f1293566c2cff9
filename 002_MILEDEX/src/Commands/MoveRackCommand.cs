/*
 * Motor command that moves a rack, numbered by RackNo, to a RackPosition_enum value decoded from
 * its name. It also decides which failures reach the service log.
 */
using System;
using System.Xml.Serialization;
using MILEDEX.Common;

namespace MILEDEX.Commands
{
	/// <summary>
	/// Summary description for MoveRackCommand.
	/// </summary>
	public class MoveRackCommand : RunMotorCommand
	{
		public UInt32 ChangeNotificationPattern;

		public RackPosition_enum theRackPosition; 
		public UInt32 RackNo;

		protected override void AssignTo( Command dest )
		{
			((MoveRackCommand)dest).ChangeNotificationPattern = this.ChangeNotificationPattern;
			((MoveRackCommand)dest).theRackPosition = this.theRackPosition;
			((MoveRackCommand)dest).RackNo = this.RackNo;
		
			base.AssignTo( dest );
		}
		/// <summary>
		/// Error codes 7 and 9 are never logged here; any other code is logged only if the base
		/// class also agrees.
		/// </summary>
		protected override bool DoAddErrorToServiceLog()
		{
			return (errorcode != 7u &&
                    errorcode != 9u &&
                    errorcode != 7u &&
                    base.DoAddErrorToServiceLog()
                    );
		}

		internal override void DecodeSpecial( String fieldName, String theValue )
		{
			if( fieldName == "theRackPosition" )
			{
				// Only theRackPosition is decoded by name here; every other field name goes to the
				// base class.
				this.theRackPosition = Common.RackPositionDecoder.DecodeRackPosition( theValue );
			}
			else
			{
				base.DecodeSpecial( fieldName, theValue );
			}
		}

	}
}
