/*
 * Tests of the view library: the process-wide error handler, run information sent to a view,
 * patient and admission equality, and series sorting, point lookup, unit conversion and identifier
 * matching. RecordingView implements IView and only collects what it receives. The tests wait on
 * its event with a timeout because they allow errors to reach it after the report call has
 * returned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using MILEDEX.Data;
using MILEDEX.RennodexErrors;
using MILEDEX.RunInformation;
using MILEDEX.SeriesBase;
using MILEDEX.ViewLibrary;
using MILEDEX.ViewLibrary.Interfaces;
using Xunit;

namespace MILEDEX.Tests.ViewLibrary027
{
    /// <summary>A view as the GUIs are one: it keeps what the core sends it.</summary>
    class RecordingView : IView
    {
        /// <summary>
        /// Filled by DispatchInfo in call order, so the tests index the entries by position.
        /// </summary>
        public readonly List<RunInfo> Infos = new List<RunInfo>();
        /// <summary>
        /// Error locks this list while adding, so errors from another thread do not corrupt it.
        /// </summary>
        public readonly List<RennodexError> Errors = new List<RennodexError>();
        /// <summary>
        /// Set by the first error and never reset; each test makes its own view.
        /// </summary>
        public readonly ManualResetEvent ErrorArrived = new ManualResetEvent(false);
        public void AttachViewController(IViewController aViewController) { }
        public void DispatchInfo(RunInfo aRunInfo) { Infos.Add(aRunInfo); }
        public void Error(RennodexError anError) { lock (Errors) Errors.Add(anError); ErrorArrived.Set(); }
        public Form GetMainForm() { return null; }
    }

    /// <summary>
    /// Adds nothing, so the shared Series behaviour can be tested on an instance of it.
    /// </summary>
    class TrendSeries : Series { }

    // The error handler is one instance for the process, so its tests do not run in parallel.
    [Collection("ErrorHandler")]
    public class ErrorHandlerTests
    {
        [Fact]
        public void ErrorWithLevelReachesTheViewWithItsHistory()
        {
            var view = new RecordingView();
            // One handler serves the whole process. Each test unhooks its delegate and clears its
            // error so that nothing leaks into the next test.
            ErrorHandler handler = ErrorHandler.GetUniqueInstance();
            handler.OnRennodexError = new RennodexErrorDelegate(view.Error);
            var issuer = new object();
            try
            {
                // A rack move error sets no level: it is kept as the thread's first error, not reported.
                handler.AddErrorReport(new RackMoveError { RackHolderCode = 2 }, issuer, 1);
                Assert.True(handler.InErrorMode());
                // 300 ms with no signal shows that the first error was held back rather than
                // reported.
                Assert.False(view.ErrorArrived.WaitOne(300));

                // The hardware error that follows is reported, as the first error with its history.
                handler.AddErrorReport(new HWCommunicationError { MethodNo = 7, ErrorCode = 3 }, issuer, 2);
                Assert.True(view.ErrorArrived.WaitOne(5000));
                // The reported error is the first one, carrying the hardware error as its only
                // subsequent error; once it is reported, the handler leaves error mode.
                RennodexError reported = view.Errors[0];
                Assert.IsType<RackMoveError>(reported);
                Assert.Single(reported.SubsequentErrors);
                Assert.Equal(ErrorLevelEnumeration.HardwareFailure, ((RennodexError)reported.SubsequentErrors[0]).ErrorLevel);
                Assert.False(handler.InErrorMode());
            }
            finally
            {
                // Clears the first error with the same issuer and number it was added with.
                handler.RecoverFromError(issuer, 1);
                handler.OnRennodexError = null;
            }
        }

        [Fact]
        public void RecoverFromErrorClearsOnlyTheIssuersOwnError()
        {
            ErrorHandler handler = ErrorHandler.GetUniqueInstance();
            // With no delegate, nothing is reported; only the error mode is checked.
            handler.OnRennodexError = null;
            var issuer = new object();
            handler.AddErrorReport(new NoReagentError("GLU"), issuer);
            // A different issuer object gets false and leaves error mode set; only the issuer that
            // added the error can clear it.
            Assert.False(handler.RecoverFromError(new object(), 0));
            Assert.True(handler.InErrorMode());
            Assert.True(handler.RecoverFromError(issuer, 0));
            Assert.False(handler.InErrorMode());
        }
    }

    public class RunInformationTests
    {
        [Fact]
        public void RunInformationCarriesItsDataToTheView()
        {
            IView view = new RecordingView();
            view.DispatchInfo(new TemperatureRI(37, TemperatureRI.TemperatureState.TEMPERATURE_STATE_TOO_HIGH));
            var scheduled = new ProductionTestScheduledRI();
            scheduled.AddTest(1, "Optical", 3);
            view.DispatchInfo(scheduled);

            var infos = ((RecordingView)view).Infos;
            var temperature = Assert.IsType<TemperatureRI>(infos[0]);
            // 37 °C is 37 × 9 / 5 + 32 = 98.6 °F, compared to 6 decimal places.
            Assert.Equal(98.6, temperature.TemperatureInFahrenheit, 6);
            // The added test is stored in theParts as a ProductionTestScheduledRI.Test.
            Assert.Equal("Optical", ((ProductionTestScheduledRI.Test)((ProductionTestScheduledRI)infos[1]).theParts[0]).Name);
            Assert.Contains("TemperatureRI", infos[0].GetDebugString());
        }
    }

    public class PatientDataTests
    {
        [Fact]
        public void PatientsEqualByIdIgnoringCaseAndHashAlike()
        {
            // Hashtable looks up keys with GetHashCode and Equals, so the upper-case ID finds the
            // entry only if both ignore case; the names given play no part.
            var patients = new Hashtable();
            patients[new Patient("ab12", "Eva", "Berg")] = 1;
            Assert.True(patients.ContainsKey(new Patient("AB12")));
            Assert.False(patients.ContainsKey(new Patient("AB13")));
        }

        [Fact]
        public void AdmissionCopyIsFoundAsTheSameAdmission()
        {
            var admission = new PatientAdmission { UniqueID = Guid.NewGuid(), PatientID = "ab12" };
            var set = new HashSet<PatientAdmission> { admission };
            // HashSet lookup needs the copy to hash and compare like the original.
            Assert.Contains(admission.Copy(), set);
            Assert.False(admission.Closed);
        }
    }

    public class SeriesTests
    {
        [Fact]
        public void SeriesSortsItsPointsAndFindsACopiedPoint()
        {
            var series = new TrendSeries { thePatientIdentifier = new PatientIdentifier("ab12") };
            DateTime t0 = new DateTime(2024, 5, 1, 8, 0, 0);
            // The points are added out of time order; Sort must put the earlier one first.
            series.theXYPoints.Add(new XYPointMD(t0.AddHours(2), 4.0, "mM", 1, SampleStatusCode.measurement_OK, 7, "V2"));
            series.theXYPoints.Add(new XYPointMD(t0, 2.0, "mM", 1, SampleStatusCode.measurement_OK, 7, "V1"));
            series.Sort();
            Assert.Equal(t0, ((XYPoint)series.theXYPoints[0]).Time);

            // A copy of a point (as the point list screen makes) is found again; the hidden flag does not matter.
            var copy = new XYPointMD(t0.AddHours(2), 4.0, "mM", 1, SampleStatusCode.measurement_OK, 7, "V2") { Hidden = true };
            Assert.Equal(1, series.theXYPoints.IndexOf(copy));
            Assert.Equal(-1, series.theXYPoints.IndexOf(new XYPointMD(t0, 2.0, "mM", 1, SampleStatusCode.measurement_OK, 8, "V1")));

            // The factor multiplies each concentration: the first point's 2.0 becomes 2.0 × 18.0 =
            // 36.0.
            series.UpdateDisplayUnit("mg/dl", 18.0);
            Assert.Equal(36.0, ((XYPoint)series.theXYPoints[0]).Concentration, 6);
            Assert.Equal("mg/dl", series.DisplayUnit);
        }

        [Fact]
        public void PatientIdentifierMatchesPatientIdOrAdmissionGuid()
        {
            Guid admission = Guid.NewGuid();
            // A patient-ID identifier matches a string ignoring case but never a Guid; a Guid
            // identifier matches only its Guid, not an empty string.
            Assert.True(new PatientIdentifier("ab12").Equals("AB12"));
            Assert.False(new PatientIdentifier("ab12").Equals(admission));
            Assert.True(new PatientIdentifier(admission).Equals(admission));
            Assert.False(new PatientIdentifier(admission).Equals(""));
        }

        [Fact]
        public void EventSeriesFindsAnEqualEvent()
        {
            var events = new EventSeries();
            DateTime t = new DateTime(2024, 5, 1, 9, 30, 0);
            events.theEventPoints.Add(new EventPoint(t.AddMinutes(5), "Insulin"));
            events.theEventPoints.Add(new EventPoint(t, "Meal"));
            events.Sort();
            Assert.Equal("Meal", ((EventPoint)events.theEventPoints[0]).EventText);
            // The import skips an event that equals a stored one (RemovableMediaHandler).
            Assert.True(events.theEventPoints[0].Equals(new EventPoint(t, "Meal")));
            // Equality needs both time and text: the same time with other text is not found.
            Assert.Equal(-1, events.theEventPoints.IndexOf(new EventPoint(t, "Insulin")));
        }
    }
}
