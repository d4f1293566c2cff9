/*
 * Defines the base for servers that push data to a remote client. DataServer only fixes the
 * contract for sending and closing, and because its finalizer calls Close, Close must cope with
 * being called more than once. DataServerTcp keeps the client name and port and sends text through
 * a TcpDataDispatchCentral. Its constructor starts a timer that calls the subclass's SendLifeTick
 * one second later and then every ten seconds, until Close disposes the timer. Concrete subclasses
 * supply the export protocol and every message type, and AppendEventXML gives them a shared way to
 * write one event as XML.
 */
using System;
using System.Data.Common;
using System.Threading;
using System.Xml;
using MILEDEX.Common;
using MILEDEX.Data;
using MILEDEX.SeriesBase;
using MILEDEX.ViewLibrary.Enumerations;

namespace MILEDEX.CoreLibrary
{
    internal abstract class DataServer
    {
        /// <summary>
        /// Runs Close when the object is finalized without an explicit Close, so every override
        /// must tolerate a second call.
        /// </summary>
        ~DataServer()
        {
            Close();
        }

        protected abstract void DoSendText(String text, int timeout);
        protected abstract void DoSendText(String text);
        public abstract void Close();
    }

    internal abstract class DataServerTcp : DataServer, IDataServerTCP
    {
        const int LIFETICK_TRIGGER_START_DELAY_IN_ms = 1000;
        const int LIFETICK_TRIGGER_INTERVAL_IN_ms = 10000;

        /// <summary>
        /// Calls TimerSendLifeTick on a thread-pool thread, so SendLifeTick can run at the same
        /// time as other sends.
        /// </summary>
        private System.Threading.Timer _timer;                              // timer to send lifeTick
        private String _remoteClient;
        private int _port;

        /// <summary>
        /// Every DoSendText call goes through this sender; Close closes it and sets it to null.
        /// </summary>
        protected MILEDEX.Common.TcpDataDispatchCentral theSender = new MILEDEX.Common.TcpDataDispatchCentral();

        public abstract MILEDEX.ViewLibrary.Enumerations.ExportProtocolEnum GetExportProtocol();

        public abstract void SendNewAdmission(MILEDEX.Data.Patient pat, MILEDEX.Data.PatientAdmission patAdm);
        public abstract void SendMDMeasurement(MILEDEX.Data.Patient pat, MILEDEX.Data.PatientAdmission patAdm, String analyte, String analyteUnit, String displayUnit, String catheterLocation, DateTime measurementTime, UInt32 attempt, Boolean hidden, string vialID, int vialNr, string operatorIdentity, double theConcentration, SampleStatusCode measurementStatus, UInt32 waterValue, UInt32 offset, UInt32[] theSamples);
        public abstract void SendControlSample(String rackCode, String analyte, String analyteUnit, String displayUnit, DateTime controlSampleTime, String operatorIdentity, double concentration, UInt32 waterLevel, UInt32 offset, UInt32 attempt, SampleStatusCode measurementStatus, UInt32[] points);
        public abstract void AppendEvent(StringWriterWithEncoding sWrt, MILEDEX.Data.Patient pat, DateTime eventTime, String eventText);
        public abstract void SendAllEvents(MILEDEX.Data.Patient pat, MILEDEX.Data.PatientAdmission patAdm, String totalText);
        public abstract void SendEvent(MILEDEX.Data.Patient pat, MILEDEX.Data.PatientAdmission patAdm, DateTime eventTime, String eventText);
        public abstract void SendEventDelete(MILEDEX.Data.Patient pat, MILEDEX.Data.PatientAdmission patAdm, DateTime eventTime, String eventText);
        public abstract void SendEventModify(MILEDEX.Data.Patient pat, MILEDEX.Data.PatientAdmission patAdm, DateTime eventTime, String eventTextOld, String eventTextNew);
        public abstract void SendTextToRemote(String totalMessage, int timeout);

        public abstract void SendLifeTick();
        public abstract void SendAutoControlSample(String analyte, String analyteUnit, String displayUnit, DateTime controlSampleTime, String operatorIdentity, double concentration, UInt32 waterLevel, UInt32 offset, UInt32 attempt, SampleStatusCode measurementStatus, UInt32[] points, CalibratorType theCalibratorType, AutoControlResultEnum autoControlResult, string LotNumber);
        public abstract void SendCalibration(String analyte, String displayUnit, DateTime calibrationTime, String operatorIdentity, double calibrationFactor, Boolean valid, String linearityInterval, CalibrationOutcome calibrationOutcome, string LotNumber);

        /// <summary>
        /// Matches the TimerCallback signature; state is always null because the constructor passes
        /// null.
        /// </summary>
        private void TimerSendLifeTick(Object state)
        {
            SendLifeTick();
        }

        public String RemoteClient()
        {
            return _remoteClient;
        }

        public int Port()
        {
            return _port;
        }

        // constructor
        internal DataServerTcp(String remoteClient, int port)
        {
            _remoteClient = remoteClient;
            _port = port;

            TimerCallback timerCallback = new TimerCallback(TimerSendLifeTick);
            // The first tick comes after 1000 ms and then one every 10000 ms, so every instance
            // starts sending life ticks as soon as it is built.
            _timer = new Timer(timerCallback, null, LIFETICK_TRIGGER_START_DELAY_IN_ms, LIFETICK_TRIGGER_INTERVAL_IN_ms);
        }

        protected override void DoSendText(String text, int timeout)
        {
            theSender.SendText(text, timeout);
        }

        protected override void DoSendText(String text)
        {
            // Passes 0 as the timeout to the same SendText call that the two-argument overload
            // uses.
            theSender.SendText(text, 0);
        }

        public override void Close()
        {
            // The timer is disposed and cleared first so that no further life ticks fire; the null
            // checks make a repeated Close, such as the finalizer's, do nothing.
            if (_timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }

            if (theSender != null)
            {
                theSender.Close();
                theSender = null;
            }
        }


        //========================================================
        //
        //         XML
        //
        //========================================================

        public void AppendEventXML(StringWriterWithEncoding sWrt, MILEDEX.Data.Patient pat, DateTime eventTime, String eventText)
        {
            // The writer wraps the caller's StringWriterWithEncoding, so several events can be
            // appended to the same buffer.
            XmlTextWriter writer = new XmlTextWriter(sWrt);

            writer.WriteStartElement("Event");
                // Time is written to whole seconds, with no fractional part and no zone.
                writer.WriteElementString("Time", XmlConvert.ToString(eventTime, "yyyy-MM-ddTHH:mm:ss"));
                writer.WriteElementString("EventText", eventText);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Does nothing unless a subclass overrides it.
        /// </summary>
        public virtual void SendMDDocument(XmlDocument xmlDoc)
        {
        }
    }
}
