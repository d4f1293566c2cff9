/*
 * Defines an internal enumeration of test composite kinds and a public enumeration of wash valve
 * positions.
 */
using System.Data.SqlServerCe;
using System.Security.Cryptography;
using System.Windows.Forms;

using Microsoft.Win32;
using MILEDEX.Production;

namespace MILEDEX.CoreLibrary
{
    internal enum TestComposite
    {
        /// <summary>
        /// As the first member this is value zero, so an unset TestComposite reads as unknown.
        /// </summary>
        testCompositeUnknown,
        testCompositeAmidoBlack,
        testCompositeNO2,
        testCompositeH2O,
        testCompositeH2O_LimitedVolume,
        testCompositeGlucoseReagent,
        testCompositeCalibrator
    }

    public enum WashValvePosition
    {
        /// <summary>
        /// As the first member this is value zero, so a default WashValvePosition reads as unknown.
        /// </summary>
        unknown,
        OpenToRinseContainer,
        OpenToCannula
    }
}
