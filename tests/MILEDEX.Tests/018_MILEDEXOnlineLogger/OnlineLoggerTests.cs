/*
 * Checks the online logger end to end on the loopback address. LogMaster sends XML log entries
 * over TCP to a MILEDEXListener, the collected text goes through a LogFilterXmlHeader into a
 * RichTextBox with one command skipped, and frmLog's SetLogXML is checked to keep that skip
 * filter. A second test loads the internal XMLValidator by reflection, adds the LogMaster.xsd
 * copied next to the test binaries, and validates one document that conforms and one that does
 * not.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using MILEDEX.Common;
using MILEDEX.OnlineLogger;
using Xunit;

namespace MILEDEX.Tests.OnlineLoggerPart
{
    /// <summary>
    /// The logger's chain: the instrument's LogMaster sends over TCP on 127.0.0.1, MILEDEXListener receives,
    /// a log window's filter shows it; and the validator window's check against the shipped LogMaster.xsd.
    /// </summary>
    public class OnlineLoggerTests
    {
        [Fact]
        public void LogMasterLinesArriveOverTcpAndExcludedCommandsAreNotShown()
        {
            // Binding to port 0 lets the OS pick a free port. The probe releases it at once so the
            // listener can take the same number.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var received = new StringBuilder();
            var listener = new MILEDEXListener();
            // OnData can be raised on another thread, so appends to the shared buffer are locked.
            listener.OnData += (s, ep, referencePort) => { lock (received) received.Append(s); };
            listener.Start(IPAddress.Loopback, port);
            try
            {
                // The last argument passed to SetRemoteLogHost is "T123".
                LogMaster.SetRemoteLogHost("127.0.0.1", port, "T123");
                LogMaster.AddToLogXml(LogMaster.Filter_Echo_Commands, "<Command><name>GetBinaryInCommand</name></Command>");
                LogMaster.AddToLogXml(LogMaster.Filter_Echo_Commands, "<Command><name>MoveRackCommand</name></Command>");
                LogMaster.AddToLog(LogMaster.Filter_Calibration, "calibrated");
                // The loop polls every 50 ms for up to 100 rounds, about 5 s, and stops once the
                // last entry sent, "calibrated", has arrived.
                for (int i = 0; i < 100 && !received.ToString().Contains("calibrated"); i++)
                    Thread.Sleep(50);
            }
            finally
            {
                // The finally block resets the remote host to empty values before stopping the
                // listener, so later logging is not sent to a closed port.
                LogMaster.SetRemoteLogHost("", 0, "");
                listener.Stop();
            }

            var box = new RichTextBox();
            var filter = new LogFilterXmlHeader(box);
            // Only GetBinaryInCommand is skipped, so MoveRackCommand, sent the same way, must
            // still appear.
            filter.AddSkipFilterItem("GetBinaryInCommand");
            filter.Log(received.ToString(), "");
            filter.Log("<?xml version=\"1.0\"?><log/>", ""); // the next header ends the last document
            Assert.Contains("Connection established...", box.Text);
            Assert.Contains("MoveRackCommand", box.Text);
            Assert.Contains("calibrated", box.Text);
            Assert.DoesNotContain("GetBinaryInCommand", box.Text);

            using (var window = new frmLog())
            {
                FieldInfo current = typeof(frmLog).GetField("theLogFilter", BindingFlags.NonPublic | BindingFlags.Instance);
                // The filter is put into the window's private field so SetLogXML(false) works on
                // it. The assertion reads the field back afterwards, so whatever filter the call
                // leaves there is the one checked.
                current.SetValue(window, filter);
                typeof(frmLog).GetMethod("SetLogXML", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, new object[] { false });
                Assert.Contains("GetBinaryInCommand", ((LogFilter)current.GetValue(window)).GetSkipFilters());
            }
        }

        [Fact]
        public void ValidatorAcceptsALogMasterDocumentAndRejectsAnotherAgainstTheSchema()
        {
            Type type = typeof(frmLog).Assembly.GetType("MILEDEX.OnlineLogger.XMLValidator");
            // Passing true lets Activator use a non-public constructor.
            object validator = Activator.CreateInstance(type, true);
            type.GetMethod("AddValidatingSchema").Invoke(validator, new object[] { "",
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LogMaster.xsd") });
            Func<string, object[]> validate = doc =>
            {
                // Validate's second parameter is written back into args by reflection, so args[1]
                // ends up holding the validation message and args[0] is overwritten with the
                // result.
                var args = new object[] { doc, null };
                args[0] = type.GetMethod("Validate").Invoke(validator, args);
                return args;
            };

            Assert.Equal(true, validate("<log><filter>Filter_Calibration</filter><time>2024-05-01T10:00:00.000+02:00</time><message>ok</message></log>")[0]);
            object[] bad = validate("<log><time>yesterday</time><message>x</message></log>");
            // The second document has no filter element and a time that is not a date-time, and
            // the message must name the 'time' element.
            Assert.Equal(false, bad[0]);
            Assert.Contains("'time'", (string)bad[1]);
        }
    }
}
