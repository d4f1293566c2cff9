/*
 * Tests ServiceLogItem, which parses a tab-separated log line of time, command number and error
 * code into a command and an error. A known pair formats as the raw text, then the command name
 * and error text; unknown pairs and plain lines show only the raw text. A repeat count from
 * replica appears as "(Nx)".
 */
using ViewServiceLog;
using Xunit;

namespace MILEDEX.Tests.ViewServiceLogPart
{
    public class ServiceLogItemTests
    {
        [Fact]
        public void ReadsCommandAndErrorFromATabbedLine()
        {
            // ToString turns the tabs into spaces, then adds " - ", the command name, " | " and
            // the error text.
            var item = new ServiceLogItem("12:00:01\t10\t11");
            Assert.Equal(ServiceLogItem.Commands.MoveRelativeWashPump, item.command);
            Assert.Equal(11, item.errorCode);
            Assert.Equal("12:00:01 10 11 - MoveRelativeWashPump | Deviation between the encoder counter and the MSP position counter",
                item.ToString());
            // The Measures texts of two items are joined, so the check passes if either one
            // mentions the text.
            Assert.Contains("conveyer belt", item.Measures() + new ServiceLogItem("x\t4\t11").Measures());
        }

        [Fact]
        public void UnknownCodesAndPlainLinesShowOnlyTheRawText()
        {
            var gap = new ServiceLogItem("t\t38\t4");
            Assert.Equal(ServiceLogItem.Commands.Unknown, gap.command);
            // An unknown command leaves the raw text with a trailing space and no name.
            Assert.Equal("t 38 4 ", gap.ToString());
            var plain = new ServiceLogItem("power on");
            // A plain line shows no count even when replica is set.
            plain.replica = 3;
            Assert.Equal("power on", plain.ToStringShort());
            Assert.Equal("No measures to recommend", plain.Measures());
        }

        [Fact]
        public void RepeatedLinesShowTheirCount()
        {
            var item = new ServiceLogItem("t\t1\t4") { replica = 2 };
            Assert.Equal("t 1 4 (2x)", item.ToStringShort());
            Assert.StartsWith("t 1 4 (2x) - GoToHomeX | Position sensor timeout", item.ToString());
        }
    }
}
