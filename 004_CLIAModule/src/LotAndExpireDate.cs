using System;

namespace CLIAModule
{
    /// <summary>
    /// This class represents a pair of Lot and ExpireDate.
    /// An expire date that is not in the future is ignored.
    /// </summary>

    public class LotAndExpireDate
    {
        public string Lot;
        private DateTime _expireDate;
        /// <summary>
        /// A set is ignored unless the date is later than the current time.
        /// </summary>
        public DateTime ExpireDate
        {
            get { return _expireDate; }
            // An unset or rejected date keeps the DateTime default value.
            set { if (value.CompareTo(DateTime.Now)>0) _expireDate = value; }
        }
        public LotAndExpireDate(string aLot, DateTime anExpireDate)
        {
            this.Lot = aLot;
            this.ExpireDate = anExpireDate;
        }
    }
}
