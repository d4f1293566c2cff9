using System;

namespace TalnoVex
{
    public partial class ThreadRS232
    {
        /// <summary>
        /// Parses the last input line from the controller, "RE: pppppppp vvvvvvvvvvvvvvvv bbbbbbbb ttt":
        /// the binary inputs as 8 hex digits (the Parameters bit masks), 16 vial and 8 bottle
        /// presence characters ('1' present, position 1 first) and the temperature in tenths of a degree.
        /// Vials, bottles and temperature keep their last value while their inhibit flag is set.
        /// </summary>
        private static void ParseRS232GPIOReadString()
        {
            string[] fields = (RS232GPIORead ?? "").Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (fields.Length < 5)
                return;
            BitPattern = Convert.ToUInt32(fields[1], 16);
            if (!inhibitVials)
                _Vials = fields[2];
            if (!inhibitBottles)
                _Bottles = fields[3];
            if (!inhibitTemp)
                _Temp = fields[4];
        }
    }
}
