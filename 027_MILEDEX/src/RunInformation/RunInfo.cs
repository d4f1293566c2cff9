using System;

namespace MILEDEX.RunInformation
{
    /// <summary>
    /// Base of every message the core sends to the view through IView.DispatchInfo.
    /// </summary>
    public abstract class RunInfo
    {
        /// <summary>
        /// Set when the message is created; the sender may overwrite it.
        /// </summary>
        public DateTime TimeStamp = DateTime.Now;

        public virtual string GetDebugString()
        {
            return string.Format("{0} {1}", GetType().Name, TimeStamp);
        }
    }

    /// <summary>
    /// Base of the messages that tell the view what state the instrument is in.
    /// </summary>
    public abstract class StatusInformationRI : RunInfo
    {
    }

    /// <summary>
    /// Base of the rack messages; the core fills it from the rack (Rack.UpdateRackRI).
    /// </summary>
    public abstract class RackRI : RunInfo
    {
        public uint TypeCode;
        public uint IndividualCode;
        public DateTime ExpireDate;
        public DateTime FirstUsage;
        public bool HasBeenMixed;
        public bool HasBeenPierced;
        public bool IsProductionRack;
    }

    public enum BottlePositionStatus { EmptyNotSure, BottlePresenceUpdate }

    public enum MaintenanceType { ControlSamples }
}
