/*
 * Describes a reagent composite type, with a static registry of known types looked up by exact
 * code and per-linearity-interval settings that give the volume per injection. Interval lookups
 * compare with LinearityInterval.Equals and throw if no setting matches.
 */
using System;
using System.Collections.Generic;

namespace MILEDEX.CoreLibrary
{
    /// <summary>
    /// Represents specifics about a reagent composite type (liquid) in Rennodex. Holds reagents
    /// </summary>
    class ReagentCompositeType : MILEDEXChemistrySolution
    {
        public static List<ReagentCompositeType> availableReagentCompositeTypes = new List<ReagentCompositeType>();
        public ReagentType theReagentType;
        public List<ReagentCompositeTypeLinearityIntervalSetting> theReagentCompositeTypeLinearityIntervalSettings = new List<ReagentCompositeTypeLinearityIntervalSetting>();

        /// <summary>
        /// A linear search returns the first registered type whose Code equals the argument
        /// exactly, or null; with duplicate codes, list order decides which one wins.
        /// </summary>
        public static ReagentCompositeType GetReagentCompositeTypeFromCode(String reagentCompositeTypeCode)
        {
            foreach (ReagentCompositeType rct in availableReagentCompositeTypes)
                if (rct.Code.Equals(reagentCompositeTypeCode)) return rct;
            return null;
        }

        private ReagentCompositeTypeLinearityIntervalSetting GetReagentCompositeTypeLinearityIntervalSetting(LinearityInterval linearityInterval)
        {
            foreach (ReagentCompositeTypeLinearityIntervalSetting rcts in theReagentCompositeTypeLinearityIntervalSettings)
            {
                if (rcts.theLinearityInterval.Equals(linearityInterval))
                    return rcts;
            }
            // Throwing here means GetVolumePerInjection never returns a default volume for an
            // unconfigured interval; callers get an ApplicationException instead.
            throw new ApplicationException("Linearity interval unknown for reagent composite type. Error code: ars9238");
        }

        public uint GetVolumePerInjection(LinearityInterval linearityInterval)
        {
            return GetReagentCompositeTypeLinearityIntervalSetting(linearityInterval).VolumePerInjection;
        }
    }

    /// <summary>
    /// Pairs one linearity interval with the volume used per injection for that interval.
    /// </summary>
    public class ReagentCompositeTypeLinearityIntervalSetting
    {
        public LinearityInterval theLinearityInterval;

        public uint VolumePerInjection;
    }
}
