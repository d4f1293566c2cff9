/*
 * Drives the service screens of the GUI on the shared CommonGUI fixture, where the core is
 * replaced by a controller whose answers each test sets by method name. Each test gets its own
 * ServiceGui from ServiceGui.Start, opens pages by index and reaches controls by their designer
 * names. It then checks both the text a control holds and, through DarkPixels, that the control
 * was actually painted.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MILEDEX.Tests.CommonGUI;
using MILEDEX.WinCEControls;
using Xunit;

namespace MILEDEX.Tests.ServiceGUI
{
    [Collection("CommonGUI")]
    public class ServicePageTests
    {
        private readonly ServiceGui gui;
        public ServicePageTests(CommonGuiFixture common) { gui = ServiceGui.Start(common); }

        /// <summary>
        /// Renders the control off-screen and counts the pixels whose HSL brightness is under 0.3,
        /// so a result above zero means dark text was drawn; a control with zero width or height
        /// makes the Bitmap constructor throw.
        /// </summary>
        private static int DarkPixels(Control c)
        {
            using (Bitmap bmp = new Bitmap(c.Width, c.Height))
            {
                c.DrawToBitmap(bmp, new Rectangle(0, 0, c.Width, c.Height));
                int dark = 0;
                for (int x = 0; x < bmp.Width; x++)
                    for (int y = 0; y < bmp.Height; y++)
                        if (bmp.GetPixel(x, y).GetBrightness() < 0.3f) dark++;
                return dark;
            }
        }

        // Start Sensor Check shows the input bits under their numbers; both rows are drawn.
        [Fact]
        public void SensorCheckShowsTheInputBits()
        {
            Form step1 = gui.Page(0);
            ServiceGui.Find<SIPTextBox>(step1, "txtServiceCode").Text = "main";
            ServiceGui.Find<ColoredButton>(step1, "btnServiceCode").DoClick();
            Form service = gui.Page(5);
            // 0x30001 sets bits 0, 16 and 17. In the asserted row, counting characters from the
            // left and skipping spaces, bits 16 and 17 appear at characters 16 and 17, and bit 0
            // appears at character 5.
            gui.Core.Answers["GetSensors"] = a => 0x30001u; // both bottles in; bit 0 is shown as bit 5
            ColoredButton start = ServiceGui.Find<ColoredButton>(service, "btnStartStopSensorCheck");
            start.DoClick();
            try
            {
                // The tick handler is run once by name with a null sender, so the row is filled
                // before the assertions without waiting for the timer.
                ServiceGui.Get(service, "tmrCheck_Tick", null, EventArgs.Empty);
                Label row = ServiceGui.Find<Label>(service, "lblSensorStatus");
                Assert.Equal("0000 0100 0000 0000 1100 0000 0000 0000", row.Text);
                Assert.True(DarkPixels(row) > 0);
                Assert.True(DarkPixels(ServiceGui.Find<Label>(service, "label34")) > 0);
            }
            finally
            {
                // The same button stops the check again; it sits in finally so a failed assertion
                // still stops it before the next test in the collection.
                start.DoClick();
            }
        }

        // The number boxes show their numbers, not the name the designer gave them as Text.
        [Fact]
        public void NumberBoxesShowTheirValues()
        {
            Form service = gui.Page(5);
            Assert.Equal("1", ServiceGui.Find<SIPNumUpDown>(service, "sipNumUpDownSyringeTestIterations").Text);
            Assert.Equal("360", ServiceGui.Find<SIPNumUpDown>(service, "sipNumUpDownCalibrationInterval").Text);
        }
    }
}
