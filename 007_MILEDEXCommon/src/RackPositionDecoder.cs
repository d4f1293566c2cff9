/*
 * Turns an exact, case-sensitive position name into a RackPosition_enum value. Any other string,
 * including null, throws ApplicationException.
 */
using System;

namespace MILEDEX.Common
{
    public class RackPositionDecoder
    {
        public static RackPosition_enum DecodeRackPosition(string rackPosition)
        {
            switch (rackPosition)
            {
                case "unknown_position":
                    return RackPosition_enum.unknown_position;
                case "mix_position":
                    return RackPosition_enum.mix_position;
                case "analysis_position":
                    return RackPosition_enum.analysis_position;
                case "load_position":
                    return RackPosition_enum.load_position;
                case "lock_position":
                    return RackPosition_enum.lock_position;
                default:
                    throw new ApplicationException("Unknown rack position");
            }
        }
    }
}
