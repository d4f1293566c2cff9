using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using MILEDEX.OSAccess;

namespace CLIAModule
{
    /// <summary>
    /// The registered lots of the reagents, the calibrator and the control samples with their
    /// expire dates. They live in the CLIA folder's LotsAndExpireDates.ini as "Name=Lot" (where
    /// CLIA.GetCLIALot reads the lot) and "NameExpireDate=yyyy-MM-dd". A date that has passed is
    /// ignored as LotAndExpireDate ignores it.
    /// </summary>
    public class LotsAndExpireDates
    {
        public const string FileName = ConstantsAndDirectives.cliaDirectory + @"\LotsAndExpireDates.ini";
        /// <summary>The names the user GUI asks CLIA.GetCLIALot for.</summary>
        public static readonly string[] Names = { "Glucose", "Lactate", "Pyruvate", "Glycerol", "Glutamate", "CalibratorA", "ControlSamples" };
        public readonly Dictionary<string, LotAndExpireDate> Lots = new Dictionary<string, LotAndExpireDate>();

        public void GetLotsAndExpireDates()
        {
            IniFile ini = File.Exists(FileName) ? new IniFile(FileName) : null;
            foreach (string name in Names)
            {
                DateTime date;
                DateTime.TryParseExact(ini?.GetValue(name + "ExpireDate"), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
                Lots[name] = new LotAndExpireDate(ini?.GetValue(name) ?? "", date);
            }
        }

        public void SaveLotsAndExpireDates()
        {
            File.WriteAllLines(FileName, Names.SelectMany(n => new[] { n + "=" + Lots[n].Lot,
                n + "ExpireDate=" + Lots[n].ExpireDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) }));
        }
    }
}
