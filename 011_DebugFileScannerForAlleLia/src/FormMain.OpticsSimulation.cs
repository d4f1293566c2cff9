/*
 * Enumerates the wavelength settings VIS and UV, plus an Unknown value.
 */
namespace DebugFileScannerForAlleLia
{
    public enum WaveLength
    {
        VIS,
        UV,
        Unknown
    }
}
