using System;

namespace MILEDEX.RunInformation
{
    /// <summary>A rack was inserted; RackAllowed is false when the rack is refused.</summary>
    public class RackInsertedRI : RackRI
    {
        public bool RackAllowed;
        public RackInsertedRI(bool rackAllowed)
        {
            RackAllowed = rackAllowed;
        }
    }

    /// <summary>A rack was ejected; the core fills in the rack's data.</summary>
    public class RackEjectedRI : RackRI
    {
    }

    /// <summary>A rack holder (Code = its code and shell order) was ejected or taken in.</summary>
    public class RackHolderRI : RunInfo
    {
        public uint Code;
        public bool Ejected;
    }

    /// <summary>Base of the reagent warnings.</summary>
    public abstract class ReagentWarningRI : RunInfo
    {
        public string ReagentCode;
    }

    /// <summary>A reagent expires within RemainingTime.</summary>
    public class ReagentWarningTimeRI : ReagentWarningRI
    {
        public TimeSpan RemainingTime;
    }

    /// <summary>A reagent (or auto control) bottle is running low.</summary>
    public class ReagentWarningVolumeRI : ReagentWarningRI
    {
        public string ReagentCompositeCode;
        public uint RemainingVolume;
        public uint RemainingInjections;
    }
}
