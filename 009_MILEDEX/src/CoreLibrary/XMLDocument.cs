/*
 * Declares a callback that sends one whole message string together with an integer timeout.
 */
using MILEDEX.Data;

namespace MILEDEX.CoreLibrary
{
    internal delegate void SendMDVialMeasurements(string totalMessage, int timeout);
}
