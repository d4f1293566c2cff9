/*
 * Patient data device choices with fixed values: USB is 0, SDCard is 1.
 */
namespace MILEDEX.Common.GUI.Enums
{
    public enum PatientDataDeviceEnum { 
        USB = 0, 
        SDCard = 1 }
}
