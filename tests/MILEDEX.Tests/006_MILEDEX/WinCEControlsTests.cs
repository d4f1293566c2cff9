using System;
using System.Drawing;
using System.Windows.Forms;
using MILEDEX.WinCEControls;
using MILEDEX.WinCEControls.SIP;
using Xunit;

namespace MILEDEX.Tests.WinCEControlsPart
{
    public class WinCEControlsTests
    {
        private static Bitmap Draw(Control c)
        {
            Bitmap bmp = new Bitmap(c.Width, c.Height);
            c.DrawToBitmap(bmp, new Rectangle(0, 0, c.Width, c.Height));
            return bmp;
        }

        // The status bar shows each vial's state as a coloured mark on the patient colour.
        [Fact]
        public void VialStatusDrawsItsStatus()
        {
            using (VialStatus vial = new VialStatus { Size = new Size(20, 20), PatientColor = Color.White })
            {
                vial.Status = VialStatusEnum.Ready;
                Assert.Equal(Color.Yellow.ToArgb(), Draw(vial).GetPixel(10, 10).ToArgb());
                vial.Status = VialStatusEnum.Empty;
                Assert.Equal(Color.White.ToArgb(), Draw(vial).GetPixel(10, 10).ToArgb());
            }
        }

        private class TouchSip : SipControl
        {
            public void Tap(int x, int y)
            {
                OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
                OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
            }
        }

        // The on-screen keyboard types into its SIPTextBox; Shift gives upper case for one key,
        // and characters the text box must not take ('!') are refused.
        [Fact]
        public void SipKeyboardTypesIntoTextBox()
        {
            using (Form form = new Form())
            {
                SIPTextBox box = new SIPTextBox();
                TouchSip sip = new TouchSip { TargetTextBox = box };
                sip.SetLayout(KeyLayout.ButtonLayout.layoutUSInternational);
                form.Controls.Add(box);
                form.Controls.Add(sip);
                form.CreateControl();
                sip.Tap(72, 25);
                sip.Tap(20, 200);
                sip.Tap(72, 25);
                sip.Tap(35, 70);
                sip.Tap(20, 200);
                sip.Tap(35, 70);
                sip.Tap(35, 70);
                Assert.Equal("1qQq", box.Text);
                // a refused key typed over a selection leaves the selected text in place
                box.SelectAll();
                sip.Tap(20, 200);
                sip.Tap(72, 25);
                Assert.Equal("1qQq", box.Text);
            }
        }

        private class KeyedBox : SIPNumericBox
        {
            public void Press(Keys k) { OnKeyDown(new KeyEventArgs(k)); }
        }

        // An hour field steps within 0..23, wrapping round only with RollOver.
        [Fact]
        public void NumericBoxStepsWithinItsLimits()
        {
            using (KeyedBox hours = new KeyedBox { Minimum = 0, Maximum = 23, RollOver = true })
            {
                hours.Value = 30;
                Assert.Equal(23, hours.Value);
                hours.Press(Keys.Up);
                Assert.Equal(0, hours.Value);
                hours.Press(Keys.Down);
                Assert.Equal(23, hours.Value);
                hours.RollOver = false;
                hours.Press(Keys.Up);
                Assert.Equal(23, hours.Value);
                // a typed hour above the limit is shown as the limit it is taken as
                hours.Text = "30";
                hours.SetValue();
                Assert.Equal("23", hours.Text);
            }
        }

        // The last-value text of a low graph shrinks to fit, but never to a size of zero.
        [Fact]
        public void LastValueFontOfALowGraphStaysUsable()
        {
            using (XYSeries series = new XYSeries((MILEDEX.SeriesBase.Series)null, Color.Blue) { Height = 10 })
            using (Bitmap bmp = new Bitmap(10, 10))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                series.StringWidth(g, ">999.9", 300, false);
                Assert.True(series.LastValueFont.Size > 0);
            }
        }

        private class KeyedButton : ColoredButton
        {
            public void Press(Keys k) { OnKeyDown(new KeyEventArgs(k)); }
        }

        // A key typed on a dialog's button goes to the dialog: Enter clicks its OK button,
        // Escape its Cancel button; Space clicks the button itself. None clicks a disabled button.
        [Fact]
        public void ColoredButtonClicksByTapAndByKey()
        {
            using (FormWithTryAction form = new FormWithTryAction())
            {
                KeyedButton ok = new KeyedButton { Text = "OK", Type = KeyType.OK };
                KeyedButton cancel = new KeyedButton { Text = "Cancel", Type = KeyType.Cancel };
                form.Controls.Add(ok);
                form.Controls.Add(cancel);
                form.Show();
                string clicked = "";
                ok.Click += delegate { clicked += "ok "; };
                cancel.Click += delegate { clicked += "cancel "; };
                cancel.Press(Keys.Enter);
                ok.Press(Keys.Escape);
                cancel.Press(Keys.Space);
                Assert.Equal("ok cancel cancel ", clicked);
                ok.Enabled = false;
                cancel.Enabled = false;
                cancel.Press(Keys.Enter);
                ok.Press(Keys.Escape);
                cancel.Press(Keys.Space);
                Assert.Equal("ok cancel cancel ", clicked);
            }
        }

        // A missing click sound is traced, never shown or thrown.
        [Fact]
        public void MissingSoundDoesNotStopTheProgram()
        {
            Sound.Play("no-such-file.wav", true);
        }
    }
}
