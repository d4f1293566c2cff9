/*
 * Empties the queues of run information and instrument errors, and routes each item by its
 * run-time type to the status, graph, cassette code, batch, control sample, needle and transport
 * screens. Both queue handlers take one item at a time under the queue's lock and handle it after
 * releasing the lock, so the dispatching side can keep adding while the screens update. Warnings
 * that need the user's attention become numbered entries in the status message list through
 * AddRunInfoMessage, which holds them back when FilterRunInfo refuses them. Errors are written to
 * the service log before they are filtered. RunInfosAreEqual compares two run infos field by
 * field.
 */
using System;
using System.Reflection;
using MILEDEX.Common;
using MILEDEX.Common.GUI;
using MILEDEX.RennodexErrors;
using MILEDEX.RunInformation;
using MILEDEX.ViewLibrary.Enumerations;
using MILEDEX.WinCEControls;

namespace MILEDEX.UserGUI
{
    /// <summary>
    /// The other half of FormInitial: the run information and errors that the core dispatches
    /// (DispatchInfo, Error) reach the screens here, on the UI thread. Warnings go to the status
    /// messages, each at most once within RennodexParameters.SuppressTime (FilterRunInfo,
    /// FilterRennodexError).
    /// </summary>
    public partial class FormInitial
    {
        /// <summary>
        /// Loops until the queue is found empty, so infos queued while an earlier one was being
        /// shown are handled in the same call. The lock covers only the count check and the
        /// dequeue, and the display runs outside it.
        /// </summary>
        private void DisplayRunInfo(object sender, EventArgs e)
        {
            while (true)
            {
                RunInfo ri;
                lock (runInfoQueue)
                {
                    if (runInfoQueue.Count == 0)
                        return;
                    ri = (RunInfo)runInfoQueue.Dequeue();
                }
                DisplayRunInfo(ri);
            }
        }

        /// <summary>
        /// The first branch whose type test matches wins and all later branches are skipped. A run
        /// info of a type not listed is ignored. The numbers passed to AddRunInfoMessage (510 to
        /// 525 here) tell the warnings apart in the status list.
        /// </summary>
        internal void DisplayRunInfo(RunInfo ri)
        {
            if (ri is SimpleStatusRI)
                formStatus.SetCurrentOperation((ri as SimpleStatusRI).Status);
            else if (ri is TemperatureRI)
            {
                // The status screen takes the temperature either way, but warning 520 is added
                // only when HandleTemperature returns true.
                if (formStatus.HandleTemperature(ri as TemperatureRI))
                    AddRunInfoMessage(ri, 520, LocRM.GetString("strTemperatureTooHigh") + " " + formStatus.TemperatureFormatString(ri as TemperatureRI));
            }
            else if (ri is CellTemperatureRI)
            {
                CellTemperatureRI cri = ri as CellTemperatureRI;
                // There are three outcomes: tsOk from HandleCellTemperature clears earlier cell
                // temperature warnings, a CellState of tsNotWarm shows nothing, and any other
                // state adds warning 521 with the formatted temperature.
                if (formStatus.HandleCellTemperature(cri) == CellTemperatureRI.CellTemperatureState.tsOk)
                    ResetCellTemperatureWarnings();
                else if (cri.CellState != CellTemperatureRI.CellTemperatureState.tsNotWarm)
                    AddRunInfoMessage(ri, 521, LocRM.GetString("strCellTemperatureNotOK") + " " + formStatus.CellTemperatureFormatString(cri));
            }
            else if (ri is MDVialPositionRI)
            {
                MDVialPositionRI vri = ri as MDVialPositionRI;
                // A vial position goes to exactly one screen: the vial screen while its rack is
                // out, else the new batch screen while it is shown, else the status screen.
                if (formGraphs.formForscusVials.VialRackIsOut)
                    formGraphs.formForscusVials.SetVial(vri.Position, vri.IsEmpty, true);
                else if (formActions.theNewBatchForm != null && formActions.theNewBatchForm.Visible)
                    formActions.theNewBatchForm.SetVial(vri.Position, vri.IsEmpty, true);
                else
                    formStatus.SetVialInfo(false, vri.Position, vri.IsEmpty);
            }
            else if (ri is BottlePositionRI)
            {
                BottlePositionRI bri = ri as BottlePositionRI;
                // The bottle's position, content and emptiness update the status screen's
                // reagents, and the info is also passed on to the cassette code screen.
                formStatus.SetReagentsInfo(bri.Position, bri.Content, bri.IsEmpty);
                formCassetteCode.DisplayRunInfo(ri);
            }
            else if (ri is AnalyzingSampleRI)
            {
                AnalyzingSampleRI ari = ri as AnalyzingSampleRI;
                formStatus.SetVialInfo(ari.IsAnalyzing, ari.VialPosition, false);
                // The vial is marked by its position and the reagent indicator is found by analyte
                // code. The auto control branch below finds the indicator by bottle position
                // instead.
                formStatus.SetIsAnalyzing(formStatus.FindReagentIndicator(ari.AnalyteCode), ari.IsAnalyzing);
            }
            else if (ri is AnalyzingAutoControlSampleRI)
            {
                AnalyzingAutoControlSampleRI ari = ri as AnalyzingAutoControlSampleRI;
                formStatus.SetIsAnalyzing(formStatus.FindReagentIndicator(ari.BottlePosition), ari.IsAnalyzing);
            }
            else if (ri is CalibratingRI)
            {
                CalibratingRI cri = ri as CalibratingRI;
                // The calibrating reagent's type code is first turned into an analyte code,
                // because the indicator is looked up by analyte.
                formStatus.SetIsAnalyzing(formStatus.FindReagentIndicator(GetAnalyteCodeFromReagentTypeCode(cri.ReagentCode)), cri.IsCalibrating);
            }
            else if (ri is CalibrationChangeRI || ri is CalibrationCompletedRI)
            {
                // A calibration change or completion makes the status screen check the reagents
                // again before the cassette code screen gets the info.
                formStatus.CheckReagents(true);
                formCassetteCode.DisplayRunInfo(ri);
            }
            else if (ri is MeasurementPointAddedRI)
                DisplayMeasurementPoint(ri as MeasurementPointAddedRI);
            else if (ri is ControlSamplePointAddedRI || ri is ControlSampleRI)
                formControlSamples.DisplayRefreshNeeded(true);
            else if (ri is AutoControlSampleRI)
                DisplayAutoControlSample(ri as AutoControlSampleRI);
            else if (ri is RackHolderRI)
            {
                RackHolderRI rhi = ri as RackHolderRI;
                // Holder codes other than the reagent and vial holders are ignored.
                if (rhi.Code == (uint)RackHolders_enum.rackholder_Reagent)
                    formCassetteCode.DisplayRunInfo(ri);
                else if (rhi.Code == (uint)RackHolders_enum.rackholder_Vial)
                {
                    // The rack that the shown batch screen opened is not the vial screen's: that
                    // screen would take the vials' presence and close the rack after 120 s.
                    if (formActions.theNewBatchForm == null || !formActions.theNewBatchForm.Visible)
                        formGraphs.VialRackHolder(rhi.Ejected);
                    // Unlike the vial screen, an existing batch screen hears of the vial holder
                    // even when it is hidden.
                    if (formActions.theNewBatchForm != null)
                        formActions.theNewBatchForm.VialRackHolder(rhi.Ejected);
                }
            }
            else if (ri is RackRI)
            {
                formCassetteCode.DisplayRunInfo(ri);
                // This test is reached only for an info that is also a RackRI. A rack that is not
                // allowed adds warning 514 after the cassette code screen has had the info.
                if (ri is RackInsertedRI && !(ri as RackInsertedRI).RackAllowed)
                    AddRunInfoMessage(ri, 514, LocRM.GetString("strRackNotAllowed"));
            }
            else if (ri is ReagentWarningTimeRI)
            {
                ReagentWarningTimeRI rwi = ri as ReagentWarningTimeRI;
                // The reagent warning is set before the message, so it stays set even when
                // FilterRunInfo holds the message back.
                SetReagentWarning(true);
                // The remaining hours pick the message: 0 or less gives 510 with the reagent code,
                // and under 1 gives 511. Otherwise 512 shows the whole hours plus one, so 2.3 h
                // shows 3 and exactly 1 h shows 2.
                if (rwi.RemainingTime.TotalHours <= 0)
                    AddRunInfoMessage(ri, 510, string.Format(LocRM.GetString("strReagentWarningTime0Hour"), rwi.ReagentCode));
                else if (rwi.RemainingTime.TotalHours < 1)
                    AddRunInfoMessage(ri, 511, LocRM.GetString("strReagentWarningTime1Hour"));
                else
                    AddRunInfoMessage(ri, 512, string.Format(LocRM.GetString("strReagentWarningTime"), (int)rwi.RemainingTime.TotalHours + 1));
            }
            else if (ri is ReagentWarningVolumeRI)
            {
                SetReagentWarning(true);
                AddRunInfoMessage(ri, 513, string.Format(LocRM.GetString("strReagentWarningVolume"), (ri as ReagentWarningVolumeRI).RemainingInjections));
            }
            else if (ri is FluidSetRI)
            {
                // Any fluid other than wash is reported as the waste container being full (523).
                // Only the wash case turns on the wash warning.
                bool wash = (ri as FluidRI).theFluid == FluidRI.Fluid.wash;
                if (wash)
                    formStatus.WashWarning(true);
                AddRunInfoMessage(ri, wash ? 522 : 523, LocRM.GetString(wash ? "strWashContainerLow" : "strWasteContainerFull"));
            }
            else if (ri is FluidResetRI)
            {
                // The wash warning is cleared only for the wash fluid, but the wash and waste
                // errors are reset for either fluid.
                if ((ri as FluidRI).theFluid == FluidRI.Fluid.wash)
                    formStatus.WashWarning(false);
                ResetWashWasteErrors();
            }
            else if (ri is ServiceStatusRI)
                formStatus.SetServiceStatus((ri as ServiceStatusRI).NextServiceDate);
            else if (ri is ChangeNeedleRI)
            {
                FormChangeNeedle needle = formActions.theChangeNeedleForm;
                // With no change needle screen open, the info is dropped. Closing means the racks
                // are in.
                if (needle != null)
                {
                    if ((ri as ChangeNeedleRI).Closing)
                        needle.RacksAreIn();
                    else
                        needle.RacksAreOut();
                }
            }
            else if (ri is TransportModeRI)
            {
                if (formTransportMode != null)
                {
                    // Only suspend, shipping and unshielding act on the open transport mode
                    // screen. Other modes, or no screen, do nothing.
                    switch ((ri as TransportModeRI).transportMode)
                    {
                        case TransportModeEnum.TM_SUSPEND: formTransportMode.RacksAreOut(); break;
                        case TransportModeEnum.TM_SHIPPING: formTransportMode.RacksAreIn(); break;
                        case TransportModeEnum.TM_UNSHIELDING: formTransportMode.DoClose(); break;
                    }
                }
            }
            else if (ri is EmptyVialsWarningRI)
                AddRunInfoMessage(ri, 524, string.Format(LocRM.GetString("strEmptyVials"), (ri as EmptyVialsWarningRI).UnderDetectionCount));
            else if (ri is DoubleAirgapIssueRI)
                AddRunInfoMessage(ri, 525, (ri as DoubleAirgapIssueRI).Message);
        }

        /// <summary>
        /// A new patient point is drawn at once. Outside the catheter's normal interval it is
        /// reported (GetNormalInterval: only with the indicator on and the interval in use).
        /// </summary>
        private void DisplayMeasurementPoint(MeasurementPointAddedRI mri)
        {
            // All graphs are redrawn before the checks below, so bottle points and points without
            // a value also refresh them.
            formGraphs.SetAllGraphs(false, true);
            // Bottle points and a NaN concentration are never compared with a normal interval.
            if (mri.IsBottle || double.IsNaN(mri.MeasuredConcentration))
                return;
            string catheter = formStatus.GetVialCatheterLocation(mri.thePosition);
            // A vial with no catheter location has no interval, so nothing is reported for it.
            NormalInterval ni = catheter == null ? null : GetNormalInterval(catheter, mri.AnalyteCode);
            // Any result other than within the interval, above or below, adds warning 530. The
            // warning carries the localized analyte name, the value in a format chosen for its
            // size, and the catheter.
            if (ni != null && ni.CheckValue(mri.MeasuredConcentration) != NormalIntervalComparisonEnum.PointIsWithinNormalInterval)
                AddRunInfoMessage(mri, 530, string.Format(LocRM.GetString("strOutsideNormalInterval"), LocRM.GetString("str" + mri.AnalyteCode),
                    mri.MeasuredConcentration.ToString(GetReasonableFormatForValue(mri.MeasuredConcentration)), catheter));
        }

        /// <summary>
        /// An auto control's verdict marks its analyte on the control indicators; a value outside the
        /// limits is reported as failing controls (ControlsFailed) for its level.
        /// </summary>
        private void DisplayAutoControlSample(AutoControlSampleRI ari)
        {
            // The control samples screen is refreshed for every auto control result, before the
            // analyte is checked.
            formControlSamples.DisplayRefreshNeeded(true);
            int order = GetReagentOrder(ari.AnalyteCode);
            // An analyte with a negative reagent order leaves the control indicators untouched.
            if (order < 0)
                return;
            switch (ari.AutoControlResult)
            {
                case AutoControlResultEnum.OK:
                    SetAutoControlStatus(ari.AnalyteCode, AutoControlStatusEnum.OK);
                    break;
                case AutoControlResultEnum.TooLow:
                // Too low and too high both mark the analyte bad. The level flags come from the
                // sample type, so exactly one is set for the three known names and none for any
                // other name. The analyte is passed as a bit, 1 << order, so order 3 gives 8.
                case AutoControlResultEnum.TooHigh:
                    SetAutoControlStatus(ari.AnalyteCode, AutoControlStatusEnum.Bad);
                    ControlsFailed(ari.AutoControlSampleType == "AutoControlLow", ari.AutoControlSampleType == "AutoControlMedium",
                        ari.AutoControlSampleType == "AutoControlHigh", 1 << order);
                    break;
                // Any other result marks the analyte's status unknown.
                default:
                    SetAutoControlStatus(ari.AnalyteCode, AutoControlStatusEnum.Unknown);
                    break;
            }
        }

        private void AddRunInfoMessage(RunInfo ri, int messageNr, string text)
        {
            // The entry is added only when FilterRunInfo returns true. It carries the message
            // number, the run info's type name and true, where DisplayError passes false.
            if (FilterRunInfo(ri))
                formStatusMessages.AddToList(new RunInfoListBox(messageNr, ri.GetType().Name, true, text));
        }

        /// <summary>
        /// Two run infos are equal when they are of one type and carry the same values (their time
        /// stamps aside).
        /// </summary>
        private bool RunInfosAreEqual(RunInfo a, RunInfo b)
        {
            // Infos of different run-time types are never equal, even with matching fields.
            if (a.GetType() != b.GetType())
                return false;
            // Only public instance fields are compared, so properties and private fields do not
            // count. Static object.Equals treats two nulls as equal and compares reference fields
            // by their own Equals, which for arrays is reference equality.
            foreach (FieldInfo f in a.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (f.Name != "TimeStamp" && !Equals(f.GetValue(a), f.GetValue(b)))
                    return false;
            return true;
        }

        private void DisplayError(object sender, EventArgs e)
        {
            // This follows the run info handler's pattern. The first list entry is taken and
            // removed under the lock and shown after the lock is released, until the list is
            // empty.
            while (true)
            {
                RennodexError anError;
                lock (errorQueue)
                {
                    if (errorQueue.Count == 0)
                        return;
                    anError = (RennodexError)errorQueue[0];
                    errorQueue.RemoveAt(0);
                }
                DisplayError(anError);
            }
        }

        /// <summary>
        /// Each error goes to the service log; the status messages show it at most once within the
        /// suppress time. A wash or waste error also shows the wash warning.
        /// </summary>
        internal void DisplayError(RennodexError anError)
        {
            string text = anError.DebugString().Trim();
            // Every error is logged before filtering, so the service log also keeps errors that
            // the status list suppresses.
            AppendServiceLogWithTimeStamp(text);
            // The wash warning is shown even when the message itself is suppressed below.
            if (anError is WashWasteError)
                formStatus.WashWarning(true);
            // The suppress check runs under the lock on LastRennodexError, in turn with any other
            // code that locks that object.
            lock (LastRennodexError)
            {
                if (!FilterRennodexError(anError))
                    return;
            }
            // Only an error that passed the filter becomes the status messages' last error. Its
            // error level serves as the entry's number.
            formStatusMessages.LastRennodexError = text;
            formStatusMessages.AddToList(new RunInfoListBox((int)anError.ErrorLevel, anError.GetType().Name, false, text));
        }
    }
}
