/*
 * Unit tests of the CommonTools byte and bit extensions and of the time-tag format.
 */
using System;
using CommonTools;
using Xunit;

namespace MILEDEX.Tests.CommonToolsPart
{
    public class CommonToolsTests
    {
        // The board protocol (015) packs motor steps little-endian and reads replies big-endian.
        [Fact]
        public void IntegerBytesRoundTripInBothByteOrders()
        {
            // false gives little-endian: 0x11223344 becomes 44 33 22 11. true gives big-endian,
            // which ToInteger reads back to the same value.
            byte[] little = 0x11223344.ToBytes(4, false);
            Assert.Equal(new byte[] { 0x44, 0x33, 0x22, 0x11 }, little);
            byte[] big = 0x11223344.ToBytes(4, true);
            Assert.Equal(0x11223344, ByteTools.ToInteger(big, 0, 4));
            // -1 asked for in 5 bytes fills all five with 0xFF, including the byte beyond the
            // int's four.
            Assert.Equal(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF }, (-1).ToBytes(5, false));
        }

        [Fact]
        public void ToIntegerClipsAtArrayEndAndDoesNotSignExtend()
        {
            // Starting at index 1 with length 8, only the bytes 01 02 remain. They are read
            // big-endian as 0x0102 = 258.
            Assert.Equal(0x0102, ByteTools.ToInteger(new byte[] { 9, 1, 2 }, 1, 8));
            // A single 0xFF gives 255, not -1.
            Assert.Equal(255, ByteTools.ToInteger(new byte[] { 0xFF }, 0, 1));
        }

        [Fact]
        public void BitsAreSetClearedAndTested()
        {
            // Setting bit 3 on 0 gives 8; clearing it gives 0 again.
            int v = 0.SetBitValue(3, true);
            Assert.Equal(8, v);
            Assert.True(v.TestBit(3));
            Assert.Equal(0, v.SetBitValue(3, false));
        }

        [Fact]
        public void TimeTagRoundTrips()
        {
            var t = new DateTime(2024, 2, 29, 13, 5, 9);
            // The tag is yyMMdd.HHmmss, so 2024-02-29 13:05:09 becomes "240229.130509". A tag that
            // is too short throws FormatException.
            Assert.Equal("240229.130509", t.ToTimeTag());
            Assert.Equal(t, "240229.130509".FromTimeTag());
            Assert.Throws<FormatException>(() => "2402".FromTimeTag());
        }
    }
}
