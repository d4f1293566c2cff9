/*
 * Calibration-history reset policies with fixed values: Always 0, Ask 1, Never 2.
 */
namespace MILEDEX.Common.GUI
{
    public enum ResetCalibrationHistoryEnum { 
        Always = 0, 
        Ask = 1, 
        Never = 2 }
}
