using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using MILEDEX.AdapterLibrary;
using MILEDEX.Commands;
using RennodexAdapter;
using RennodexTest;
using TalnoVex;
using Xunit;

namespace MILEDEX.Tests.RennodexTestTests
{
    /// <summary>
    /// The bench program's motor, pump and input functions (Form1.Semko, as its test loop runs them) against the
    /// controller-board stand-in; the serial link is 015's BoardFixture, the form is built as Main builds it.
    /// </summary>
    [Collection("InstrumentBoard")]
    public class RennodexTestTests : IDisposable
    {
        private readonly Form1 form = new Form1(new string[0]);

        public void Dispose() => form.Dispose();

        private static uint Read(Command command, Func<uint> value)
        {
            new CoreAdapter().RunCommand(command);
            return value();
        }

        private static bool WashBinEmpty()
        {
            GetBinaryInCommand inputs = new GetBinaryInCommand();
            return (Read(inputs, () => inputs.ValuePattern) & Parameters.WASHBIN_EMPTY_PATTERN) != 0;
        }

        /// <summary>Runs a step on its own thread, closing the message boxes it shows; returns their count.</summary>
        private static int ClosingMessageBoxes(Action step)
        {
            HashSet<Form> seen = new HashSet<Form>();
            Thread thread = new Thread(() => step()) { IsBackground = true };
            thread.Start();
            while (!thread.Join(100) && seen.Count < 5)
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToArray())
                    if (seen.Add(box))
                        box.BeginInvoke(new Action(box.Close));
            return seen.Count;
        }

        [Fact]
        public void GoingToAVialPositionBringsXThere()
        {
            Assert.Equal(ReturnCode.NO_ERROR, Form1.Semko.GoToHomeZ());
            Assert.Equal(ReturnCode.NO_ERROR, Form1.Semko.GoToHomeX());
            Assert.Equal(ReturnCode.NO_ERROR, Form1.Semko.GoToX(1475840)); // vial 1
            GetMotorPositionCommand x = new GetMotorPositionCommand { motor = Motors.DirectionXMotor };
            Assert.InRange(Read(x, () => x.Position), 1475840u - 255, 1475840u); // whole steps of 256
        }

        [Fact]
        public void TheWastePumpEmptiesWhatTheWashSyringePutInTheWashBin()
        {
            Assert.Equal(ReturnCode.NO_ERROR, Form1.Semko.WashValve(true));
            Assert.Equal(ReturnCode.NO_ERROR, Form1.Semko.AspirateWash(25600));
            Assert.Equal(ReturnCode.NO_ERROR, Form1.Semko.WashValve(false));
            Assert.Equal(ReturnCode.NO_ERROR, Form1.Semko.DispenseWash(25600));
            Thread.Sleep(300); // the board reports its inputs every 100 ms
            Assert.False(WashBinEmpty());
            ReturnCode result = ReturnCode.NO_ERROR; // an error (83: not empty within 500 ms) shows a message box
            Assert.Equal(0, ClosingMessageBoxes(() => result = Form1.Semko.RunWastePump()));
            Assert.Equal(ReturnCode.NO_ERROR, result);
            Thread.Sleep(300);
            Assert.True(WashBinEmpty());
        }

        [Fact]
        public void AMovePastTheEndOfTheCannulaTravelFailsAndIsShown()
        {
            Assert.Equal(ReturnCode.NO_ERROR, Form1.Semko.GoToHomeZ());
            ReturnCode result = ReturnCode.NO_ERROR;
            Assert.Equal(1, ClosingMessageBoxes(() => result = Form1.Semko.MoveZ(2100000))); // travel is 2000000
            Assert.NotEqual(ReturnCode.NO_ERROR, result);
            Assert.Equal(ReturnCode.NO_ERROR, Form1.Semko.GoToHomeZ());
        }

        private static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);

        [Fact]
        public void StopDuringTheVisNoiseMeasurementEndsTheRun()
        {
            IntPtr handle = form.Handle; // the run turns logging off through the form's Invoke
            typeof(Form1).GetMethod("btnNoise_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
            using (FormR2S noise = Field<FormR2S>(form, "formR2S"))
            using (var stopper = new System.Windows.Forms.Timer { Interval = 50 })
            {
                Field<RadioButton>(noise, "rb630").Checked = true;
                Field<CheckBox>(noise, "cbBattery").Checked = false;
                Button start = Field<Button>(noise, "btnStart");
                bool stopped = false;
                stopper.Tick += (s, e) =>
                {
                    if (stopped)
                        typeof(Form1).GetField("IsLogging", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, false); // ends at once any sampling after Stop
                    else if (Field<Label>(noise, "lblProgress").Text.StartsWith("Index"))
                    {
                        stopped = true;
                        start.PerformClick();
                    }
                };
                stopper.Start();
                start.PerformClick(); // returns when the run has ended; Stop is clicked while VIS is sampled
                Assert.Equal(WavelengthNames.WavelengthVIS, Form1.currentFilter); // UV and black were not measured
                Assert.Equal("Start", start.Text);
                Assert.False(Field<bool>(form, "IsLogging"));
            }
        }
    }
}
