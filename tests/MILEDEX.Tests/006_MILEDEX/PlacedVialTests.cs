using System.Drawing;
using MILEDEX.WinCEControls;
using Xunit;

namespace MILEDEX.Tests.WinCEControlsPart
{
    public class PlacedVialTests
    {
        // The bench program and the status bars give every vial indicator the patient colour White;
        // a placed vial must stand out from it.
        [Fact]
        public void PlacedVialIsSeenOnTheWhitePatientColour()
        {
            using (VialStatus vial = new VialStatus { Size = new Size(10, 10), PatientColor = Color.White })
            using (Bitmap bmp = new Bitmap(10, 10))
            {
                vial.Status = VialStatusEnum.Vial;
                vial.DrawToBitmap(bmp, new Rectangle(0, 0, 10, 10));
                Assert.NotEqual(Color.White.ToArgb(), bmp.GetPixel(5, 5).ToArgb());
            }
        }
    }
}
