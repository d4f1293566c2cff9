using System;
using MILEDEX.CoreLibrary;
using MILEDEX.Common;
using MILEDEX.CannulaStop;
using MILEDEX.RunInformation;

namespace MILEDEX.DeviceProxies
{
    /// <summary>
    /// A reagent rack identified by type code, individual code and expiry date; changes to these
    /// mark the rack status for saving to the database.
    /// </summary>
    internal class ReagentSet : Rack
    {
        public override bool Equals(object obj)
        {
            if (obj is ReagentSet)
            {
                ReagentSet theFE = (obj as ReagentSet);
                // Equality uses type code, individual code and expiry date together, so two racks
                // with the same codes but different expiry dates are different racks.
                return _typeCode.Equals(theFE.TypeCode) && _individualCode.Equals(theFE.IndividualCode) && _expireDate.Equals(theFE.ExpireDate);
            }
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        private System.DateTime _expireDate;
        public System.DateTime ExpireDate
        {
            get { return _expireDate; }
            set
            {
                // rackStatusChanged is set only when the value really changes, so assigning the
                // same date again never causes an extra database write.
                if (_expireDate != value)
                {
                    _expireDate = value;
                    rackStatusChanged = true;
                }
            }
        }
        private uint _individualCode;
        public uint IndividualCode
        {
            get { return _individualCode; }
            set
            {
                if (_individualCode != value)
                {
                    _individualCode = value;
                    rackStatusChanged = true;
                }
            }
        }
        /// <summary>
        /// The rack code string is encoded from type code, expiry date and individual code; reading
        /// it never changes state.
        /// </summary>
        public string RackCode
        {
            get
            {
                System.DateTime aExpireDate;
                string aLongRackCode;

                RackCodeConverter.Encode(_typeCode, _expireDate, _individualCode,
                    out aLongRackCode, out aExpireDate);
                return aLongRackCode;
            }
            set
            {
                uint aTypeCode;
                uint aIndividualCode;
                DateTime aExpireDate;
                // Decoding goes through the property setters, so any field that differs from the
                // decoded value sets rackStatusChanged.
                RackCodeConverter.Decode(value, out aTypeCode, out aIndividualCode, out aExpireDate);
                TypeCode = aTypeCode;
                IndividualCode = aIndividualCode;
                ExpireDate = aExpireDate;
            }
        }
        private DateTime _firstUsage;
        /// <summary>
        /// Used to save when the reagentset, reagentcomposites and calibrators starts to be used and the life time timers are updated.
        /// </summary>
        public DateTime FirstUsage
        {
            get { return _firstUsage; }
            set
            {
                if (_firstUsage != value)
                {
                    _firstUsage = value;
                    rackStatusChanged = true;
                }
            }
        }
        /// <summary>
        /// Gets the life span end date of this rack.
        /// </summary>
        /// <param name="life">The theoretical life-span of this rack.</param>
        /// <returns>The day when the life-span is reached or expired date, whichever comes first.</returns>
        protected override System.DateTime DoGetObtainedExpireDate(TimeSpan life)
        {
            // Returns the earlier of first usage plus life span and the printed expiry date, e.g.
            // first use on day 0 with a 30 day life and expiry on day 20 gives day 20.
            if ((FirstUsage + life) < ExpireDate)
                return FirstUsage + life; //End date if rackset was never to expire during the life-span.
            else
                return ExpireDate; //End date since rackset will expire before reaching potential end date.
        }
        /// <summary>
        /// Updates the RackRI with the info about this ReagentSet.
        /// </summary>
        /// <param name="ri">The RI to be collected by the host.</param>
        internal override void DoUpdateRackRI(RackRI ri)
        {
            base.DoUpdateRackRI(ri);
            ri.ExpireDate = this.ExpireDate;
            ri.FirstUsage = this.FirstUsage;
            ri.IndividualCode = this.IndividualCode;
            ri.TypeCode = this.TypeCode;
        }
        /// <summary>
        /// Saves the RackStatus to database.
        /// </summary>
        internal override void DoSaveStatus()
        {
            base.DoSaveStatus();

            DBController theDB = DBController.GetUniqueInstance();
            // The rack row is written only when a tracked field has changed since the last save,
            // and the flag is cleared afterwards.
            if (rackStatusChanged)
            {
                theDB.SaveRackStatus((int)TypeCode, (int)IndividualCode, ExpireDate, theMachine.SerialNo, FirstUsage, HasBeenMixed, HasBeenPierced);
                rackStatusChanged = false;
            }

            {
                foreach (ReagentCompositeLocation aReagentCompositeLocation in this.fReagentCompositeLocations)
                {
                    // Empty locations are skipped, and each composite is written once until its
                    // DBUpdated flag is cleared again.
                    if (aReagentCompositeLocation.theReagentComposite != null && 
                        !aReagentCompositeLocation.theReagentComposite.DBUpdated)
                    {
                        theDB.UpdateReagentCompositeRemainingVolume((int)TypeCode, (int)IndividualCode, ExpireDate,
                            aReagentCompositeLocation.theReagentComposite.theReagentCompositeType.Code,
                            (int)aReagentCompositeLocation.theReagentComposite.RemainingVolume);
                        aReagentCompositeLocation.theReagentComposite.DBUpdated = true;
                    }
                }
            }

            {
                foreach (CalibratorLocation aCalibratorLocation in this.fCalibratorLocations)
                {
                    // Empty locations are skipped, and each calibrator is written once until its
                    // DBUpdated flag is cleared again.
                    if (aCalibratorLocation.calibrator == null ||
                        aCalibratorLocation.calibrator.DBUpdated)
                    {
                        continue;
                    }
                    theDB.UpdateCalibratorRemainingVolume((int)TypeCode, (int)IndividualCode, ExpireDate,
                        aCalibratorLocation.calibrator.theCalibratorType.Code,
                        (int)aCalibratorLocation.calibrator.RemainingVolume);
                    aCalibratorLocation.calibrator.DBUpdated = true;
                }
            }
        }
    }
}
