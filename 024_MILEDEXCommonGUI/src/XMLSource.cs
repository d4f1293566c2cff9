/*
 * XML sources with fixed values; unlike PatientDataDeviceEnum, SDCard is 0 and USB is 1.
 */
namespace MILEDEX.Common.GUI
{
    public enum XMLSource { 
        SDCard = 0, 
        USB = 1, 
        SMC = 2, 
        NetworkStore = 3 }
}
