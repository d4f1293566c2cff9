/*
 * Partial Form1 holding a bench tool's handlers for an instrument driven through MILEDEX commands:
 * a looping mechanical test, speed and ramp dialogs, a printer test, a polling timer, LCD
 * backlight steps, motor status readouts, detector noise logging with a sliding curve fit, and
 * macro record and replay. Hardware commands go through DoRunCommand, which calls RunCommand,
 * which appends the serialized command to MacroString while recording and then hands it to
 * CA.RunCommand. Static flags (recordingMacro, runningMacro) and form flags (isTesting,
 * tryingToBreak, IsLogging) are shared between handlers. Long-running loops keep the UI alive with
 * Application.DoEvents, so a second click on the same button runs inside the first and is what
 * stops the loop.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Text;
using System.Threading;

using MILEDEX;
using MILEDEX.Commands;
using MILEDEX.OSAccess;
using MILEDEX.Calculations;
using MILEDEX.Common;
using TalnoVex;

namespace RennodexTest
{
    /// <summary>
    /// Summary description for Form1.
    /// </summary>
    public partial class Form1 : System.Windows.Forms.Form
    {
        

        #region Test

        /// <summary>
        /// Runs the mechanical endurance test on the calling thread: a one-time homing and setup
        /// sequence, then nested loops of 10 middle by 10 inner iterations repeated until a break
        /// is requested. Each step writes its name to labelTestStatus, and any step whose DoBreak
        /// check returns true ends the test at once with a plain return.
        /// </summary>
        private void DoTest()
        {
            // Changing the text to "Stop" makes the next click take the isTesting branch of
            // buttonSemkoTest_Click. Refresh repaints it now, because the test blocks the UI
            // thread.
            buttonSemkoTest.Text = "Stop";
            buttonSemkoTest.Refresh();

            AddToLog("");
            AddToLog("Mechanical test started");

            labelTestStatus.Text = "Starting test loops: GoToHomeZ";
            if (DoBreak("GoToHomeZ", Semko.GoToHomeZ()))
            {
                return;
            }
            labelTestStatus.Text = "Move vial rack to load position";
            if (DoBreak("Move vial rack to load position", Semko.VialMotor(RackPosition_enum.load_position)))
            {
                return;
            }
            labelTestStatus.Text = "GoToHomeX";
            if (DoBreak("GoToHomeX", Semko.GoToHomeX()))
            {
                return;
            }
            labelTestStatus.Text = "GoToWashBin";
            if (!GoToWashBin())
            {
                return;
            }
            labelTestStatus.Text = "GoToHomeSyr";
            if (DoBreak("GoToHomeSyr", Semko.GoToHomeSyr()))
            {
                return;
            }
            labelTestStatus.Text = "Empty wash syringe";
            if (DoBreak("Empty wash syringe", Semko.GoToHomeWash()))
            {
                return;
            }
            labelTestStatus.Text = "Wash valve to load position";
            if (DoBreak("Wash valve to load position", Semko.WashValve(true)))
            {
                return;
            }

            // isTesting is set only after setup succeeds, so a click during setup still counts as
            // a fresh start rather than a stop request.
            isTesting = true;
            // Counts completed outer iterations. It is logged before the increment, so the log
            // starts at 0 while labelTestIteration, written after the increment, starts at 1.
            int outterLoop = 0;
            do
            {
                AddToLog(string.Format("---------------------- Outer loop, iteration {0} ----------------------", outterLoop));
                outterLoop++;
                // A new background thread is started for each outer iteration, and one for the
                // vial motor on each middle iteration. None of them is joined, so they run
                // alongside the synchronous Semko steps below.
                threadReagentRackMotor = new Thread(new ThreadStart(RackMotor.MoveToLoadPosition));
                threadReagentRackMotor.Start();
                for (int middleLoop = 0; middleLoop < 10; middleLoop++)
                {
                    AddToLog(string.Format(" Middle loop, iteration {0}", middleLoop + 1));
                    threadVialsMotor = new Thread(new ThreadStart(VialMotor.MoveToLoadPosition));
                    threadVialsMotor.Start();
                    for (int innerLoop = 0; innerLoop < 10; innerLoop++)
                    {
                        labelTestIteration.Text = string.Format("Loops: Outer: {0} Middle: {1} Inner: {2}", outterLoop, middleLoop + 1, innerLoop + 1);
                        AddToLog(string.Format("  Inner loop, iteration {0}", innerLoop + 1));
                        labelTestStatus.Text = "Reagent rack to load position";
                        if (DoBreak(labelTestStatus.Text, Semko.RackMotor(RackPosition_enum.load_position)))
                        {
                            return;
                        }
                        labelTestStatus.Text = "Wavelength=VIS";
                        if (DoBreak(labelTestStatus.Text, Semko.SetWaveLength(WavelengthNames.WavelengthVIS)))
                        {
                            return;
                        }

                        labelTestStatus.Text = "Wash valve to load position";
                        if (DoBreak(labelTestStatus.Text, Semko.WashValve(true)))
                        {
                            return;
                        }

                        labelTestStatus.Text = "Move vial rack to load position";
                        if (DoBreak(labelTestStatus.Text, Semko.VialMotor(RackPosition_enum.load_position)))
                        {
                            return;
                        }

                        labelTestStatus.Text = "Move vial rack to analysis position";
                        if (DoBreak(labelTestStatus.Text, Semko.VialMotor(RackPosition_enum.analysis_position)))
                        {
                            return;
                        }
                        labelTestStatus.Text = "GotoVial(1)";
                        if (!GoToVial(1))
                        {
                            return;
                        }
                        labelTestStatus.Text = "GoToReagent(1)";
                        if (!GoToReagent(1))
                        {
                            return;
                        }
                        labelTestStatus.Text = "Aspirate 50 ul";
                        // The argument is ten times the microlitre figure in the label: 1*10*50 =
                        // 500 for "Aspirate 50 ul", just as 3*10*100 = 3000 goes with "Aspirate
                        // 300 ul wash" below.
                        if (DoBreak(labelTestStatus.Text, Semko.Aspirate(1*10*50)))
                        {
                            return;
                        }
                        if (DoBreak("GoToHomeZ", Semko.GoToHomeZ()))
                        {
                            return;
                        }
                        labelTestStatus.Text = "GoToHomeX";
                        if (DoBreak("GoToHomeX", Semko.GoToHomeX()))
                        {
                            return;
                        }

                        labelTestStatus.Text = "GoToWashBin";
                        if (!GoToWashBin())
                        {
                            return;
                        }

                        labelTestStatus.Text = "Wavelength=Black";
                        if (DoBreak(labelTestStatus.Text, Semko.SetWaveLength(WavelengthNames.WavelengthBlack)))
                        {
                            return;
                        }
                        labelTestStatus.Text = "GoToHomeSyr";
                        if (DoBreak(labelTestStatus.Text, Semko.GoToHomeSyr()))
                        {
                            return;
                        }

                        labelTestStatus.Text = "Aspirate 300 ul wash";
                        if (DoBreak(labelTestStatus.Text, Semko.AspirateWash(3 * 10 * 100)))
                        {
                            return;
                        }

                        labelTestStatus.Text = "Wash valve to wash";
                        if (DoBreak(labelTestStatus.Text, Semko.WashValve(false)))
                        {
                            return;
                        }

                        labelTestStatus.Text = "Empty wash syringe";
                        if (DoBreak(labelTestStatus.Text, Semko.GoToHomeWash()))
                        {
                            return;
                        }
                        labelTestStatus.Text = "Waste pump";
                        if (DoBreak(labelTestStatus.Text, Semko.RunWastePump()))
                        {
                            return;
                        }

                    }
                    // Passing NO_ERROR asks DoBreak only whether to stop, giving a break point
                    // after every 10 inner iterations. The same check in the do-while condition
                    // below decides whether another outer iteration starts.
                    if (DoBreak("", ReturnCode.NO_ERROR))
                    {
                        return;
                    }

                }

            } while (!DoBreak("", ReturnCode.NO_ERROR));
        }

        /// <summary>
        /// Wraps DoTest and resets the test state on whatever return path DoTest took, so the "Test
        /// aborted by user" line is logged even when a failing step ended the test.
        /// </summary>
        private void Test(object sender, System.EventArgs e)
        {
            DoTest();
            // Both flags must be cleared together. If tryingToBreak stayed set,
            // buttonSemkoTest_Click would ignore every later click.
            tryingToBreak = false;
            isTesting = false;
            buttonSemkoTest.Text = "Test";
            AddToLog("Test aborted by user");
            labelTestStatus.Text = "";
            labelTestIteration.Text = "";
            labelTestError.Text = "";
        }

        /// <summary>
        /// The button acts as a toggle. The first click starts the test, a click during the test
        /// only raises tryingToBreak, and clicks after that are ignored until Test resets the
        /// flags. Each click appends "!" to the button text before any of these checks.
        /// </summary>
        private void buttonSemkoTest_Click(object sender, System.EventArgs e)
        {
            buttonSemkoTest.Text = buttonSemkoTest.Text + "!";

            if (tryingToBreak)
                return;

            if (isTesting)
            {
                tryingToBreak = true;
                return;
            }

            labelTestError.Visible = true;
            labelTestIteration.Visible = true;
            labelTestStatus.Visible = true;
            EventHandler TestHandler = new EventHandler(this.Test);
            GC.KeepAlive(TestHandler);
            // Invoke on the form's own handle runs Test synchronously, so this handler does not
            // return until the test loop ends.
            Invoke(TestHandler);
        }

        #endregion Test

        #region SpeedRamp

        /// <summary>
        /// Loads the shared formSpeedRamp dialog for one motor before it is shown. A defRamp of 0
        /// means the motor has no ramp: the ramp controls are hidden, and their range and value are
        /// left as the previous caller set them.
        /// </summary>
        private void SetSpeedRampControls(string motorDescription, int minSpeed, int maxSpeed, int minRamp, int maxRamp, uint defSpeed, uint defRamp)
        {
            formSpeedRamp.sipNumericUpDownSpeed.Minimum = minSpeed;
            formSpeedRamp.sipNumericUpDownSpeed.Maximum = maxSpeed;
            // The unsigned default is cast to int for the control. Callers cast the chosen value
            // back to uint after the dialog closes.
            formSpeedRamp.sipNumericUpDownSpeed.Value = (int)defSpeed;
            if (defRamp == 0)
            {
                formSpeedRamp.Text = "Speed for " + motorDescription;
                formSpeedRamp.sipNumericUpDownRamp.Visible = false;
                formSpeedRamp.transparentLabelRamp.Visible = false;
            }
            else
            {
                formSpeedRamp.Text = "Speed and Ramp for " + motorDescription;
                formSpeedRamp.sipNumericUpDownRamp.Visible = true;
                formSpeedRamp.transparentLabelRamp.Visible = true;
                formSpeedRamp.sipNumericUpDownRamp.Minimum = minRamp;
                formSpeedRamp.sipNumericUpDownRamp.Maximum = maxRamp;
                formSpeedRamp.sipNumericUpDownRamp.Value = (int)defRamp;
            }
        }

        private void buttonZSpeedRamp_Click(object sender, System.EventArgs e)
        {
            // Z uses a speed range of 50..2000 and a ramp range of 100..30000. The stored values
            // change only when the dialog returns OK, so Cancel keeps speedZ and rampZ.
            SetSpeedRampControls("Z", 50, 2000, 100, 30000, speedZ, rampZ);
            if (formSpeedRamp.ShowDialog() == DialogResult.OK)
            {
                speedZ = (uint)formSpeedRamp.sipNumericUpDownSpeed.Value;
                rampZ = (uint)formSpeedRamp.sipNumericUpDownRamp.Value;
            }
        }

        private void buttonXSpeedRamp_Click(object sender, System.EventArgs e)
        {
            SetSpeedRampControls("X", 50, 2000, 100, 30000, speedX, rampX);
            if (formSpeedRamp.ShowDialog() == DialogResult.OK)
            {
                speedX = (uint)formSpeedRamp.sipNumericUpDownSpeed.Value;
                rampX = (uint)formSpeedRamp.sipNumericUpDownRamp.Value;
            }
        }

        private void buttonSyrSpeedRamp_Click(object sender, System.EventArgs e)
        {
            // The syringe allows the widest speed range of these dialogs, 1..6000.
            SetSpeedRampControls("Syringe", 1, 6000, 100, 30000, speedSyr, rampSyr);
            if (formSpeedRamp.ShowDialog() == DialogResult.OK)
            {
                speedSyr = (uint)formSpeedRamp.sipNumericUpDownSpeed.Value;
                rampSyr = (uint)formSpeedRamp.sipNumericUpDownRamp.Value;
            }
        }

        private void buttonWashSpeedRamp_Click(object sender, System.EventArgs e)
        {
            SetSpeedRampControls("Wash", 50, 2400, 100, 30000, speedWash, rampWash);
            if (formSpeedRamp.ShowDialog() == DialogResult.OK)
            {
                speedWash = (uint)formSpeedRamp.sipNumericUpDownSpeed.Value;
                rampWash = (uint)formSpeedRamp.sipNumericUpDownRamp.Value;
            }
        }

        private void buttonVialRackSpeed_Click(object sender, System.EventArgs e)
        {
            // One dialog sets both racks. On OK the reagent rack speed and ramp are copied from
            // the vial rack values, so the two always leave here equal.
            SetSpeedRampControls("Vial/Reagent rack", 10, 2000, 100, 30000, speedVialRack, rampVialRack);
            if (formSpeedRamp.ShowDialog() == DialogResult.OK)
            {
                speedVialRack = (uint)formSpeedRamp.sipNumericUpDownSpeed.Value;
                speedReagentRack = speedVialRack;
                rampVialRack = (uint)formSpeedRamp.sipNumericUpDownRamp.Value;
                rampReagentRack = rampVialRack;
            }
        }

        private void buttonWasteSpeed_Click(object sender, System.EventArgs e)
        {
            // A ramp of 0 hides the ramp controls, and only speedWaste is read back on OK.
            SetSpeedRampControls("Waste pump", 0, 100, 100, 30000, speedWaste, 0);
            if (formSpeedRamp.ShowDialog() == DialogResult.OK)
            {
                speedWaste = (uint)formSpeedRamp.sipNumericUpDownSpeed.Value;
            }
        }

        #endregion SpeedRamp

        #region Printer

        /// <summary>
        /// Sends a fixed test page: a title line, the byte run 'A'..'z' five times, the current
        /// time and three line feeds. A null printer gives a message instead, and any exception is
        /// reported in a message box.
        /// </summary>
        private void buttonPrint_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (printer != null)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    printer.PrintLine("Rennodex Printer Test");
                    // Bytes run from 65 ('A') to 122 ('z'), 58 per pass and so 290 in all,
                    // including the six ASCII symbols between 'Z' and 'a'. The loop exits when c
                    // reaches 123.
                    for (byte c = (byte)'A'; c <= 'z'; c++)
                    {
                        printer.PutByte(c);
                    }
                    for (byte c = (byte)'A'; c <= 'z'; c++)
                    {
                        printer.PutByte(c);
                    }
                    for (byte c = (byte)'A'; c <= 'z'; c++)
                    {
                        printer.PutByte(c);
                    }
                    for (byte c = (byte)'A'; c <= 'z'; c++)
                    {
                        printer.PutByte(c);
                    }
                    for (byte c = (byte)'A'; c <= 'z'; c++)
                    {
                        printer.PutByte(c);
                    }
                    printer.PrintLine(DateTime.Now.ToString());
                    printer.LineFeed();
                    printer.LineFeed();
                    printer.LineFeed();
                }
                else
                {
                    MessageBox.Show("Printer not activated");
                }
            }
            catch (Exception ex)
            {
                // The cursor is reset here before the modal box, so the wait cursor is not shown
                // over it. The finally block resets it on every other path.
                Cursor.Current = Cursors.Default;
                MessageBox.Show("Printer error: " + ex.Message);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
        #endregion Printer

        /// <summary>
        /// Polls several optional readings once per timer tick. It also adopts an edited remote
        /// host string, fires the automated test once, drops a silent RS232 link, and may hand off
        /// to the noise or test-picture routines.
        /// </summary>
        private void timer1_Tick(object sender, System.EventArgs e)
        {
            // While the stored host string matches the text box, the last-good time keeps moving
            // forward. After an edit it stays at the last tick that matched.
            if (RemoteHostString != "" & RemoteHostString == tboxRemoteHost.Text)
            { LastTimeForGoodRemoteHostString = DateTime.Now; }
            // An edit is adopted only once the box has differed from the stored value for over 10
            // seconds since the last match. For example, if the last match was at 12:00:00, new
            // text is taken at the first tick after 12:00:10 and the box turns green.
            if (RemoteHostString != tboxRemoteHost.Text && DateTime.Now > LastTimeForGoodRemoteHostString.AddSeconds(10))
            {
                RemoteHostString = tboxRemoteHost.Text;
                tboxRemoteHost.BackColor = Color.LightGreen;
            }

            // Fires once, on the first tick more than 5 seconds after program start. The flag is
            // cleared first so the click is never repeated.
            if (automatedTest && programStartTime.AddSeconds(5) < DateTime.Now)
            {
                automatedTest = false;
                buttonSemkoTest_Click(sender, e);
            }

            // If RS232DateTime has not been renewed for 5 seconds, the link is disposed and set to
            // null, so this check stays quiet until a new comm exists.
            if (comm != null && RS232DateTime.AddSeconds(5) < DateTime.Now)
            {
                comm.Dispose();
                comm = null;
                MessageBox.Show("RS232 timeout, please check adapter");
            }


            if (checkBoxAutoreadTemperature.Checked)
            {
                GetMeasurementCommand getMeasurementCommand = new GetMeasurementCommand();
                getMeasurementCommand.Values = new uint[1];
                getMeasurementCommand.Times = new uint[1];
                getMeasurementCommand.theMeasurementSource = MeasurementSource.chassis_temperature_sensor;
                DoRunCommand(getMeasurementCommand);
                if (getMeasurementCommand.errorcode == 0)
                {
                    // The raw value is in hundredths of a degree: 2534 becomes 25.34 and shows as
                    // 25.3 with F1. Other error codes leave the old text, and DoRunCommand has
                    // already shown a box for them.
                    checkBoxAutoreadTemperature.Text = "Measurement Cell Temperature = " + ((double)(getMeasurementCommand.Values[0] / 100.0)).ToString("F1") + " °C";
                }
                else if (getMeasurementCommand.errorcode == (uint)ReturnCode.API_ADC_THREAD_IS_BUSY)
                {
                    checkBoxAutoreadTemperature.Text = "Measurement Cell Temperature reading is busy ";
                }
            }

            if (cbTemperatureSerial.Checked)
            {
                // A new serial temperature request goes out at most every 2 seconds. The text
                // updates on every tick from whatever Temperature last held, in tenths of a
                // degree, so 253 shows as 25.3.
                if (DateTime.Now > LastTemperatureRequest.AddSeconds(2))
                {
                    theVialDetector.AskForTemperature();
                    LastTemperatureRequest = DateTime.Now;
                }
                cbTemperatureSerial.Text = "Temperature = " + ((double)(theVialDetector.Temperature / 10.0)).ToString() + " °C";
            }

            if (checkBoxBinaryIn.Checked)
            {
                GetBinaryInCommand theBinaryInCommand = new GetBinaryInCommand();
                DoRunCommand(theBinaryInCommand);
                if (theBinaryInCommand.errorcode != 0)
                {
                    // An error ends the tick here, so the autoStart and autoTestPicture checks
                    // below are skipped on that tick.
                    return;
                }
                uint tempUInt = theBinaryInCommand.ValuePattern;
                StringBuilder sb = new StringBuilder();
                // Prints the 32 input bits least significant first, with a space after every
                // fourth bit. A pattern of 5 starts "1010 0000".
                for (int i = 0; i < 32; i++)
                {
                    if ((tempUInt & (1 << i)) > 0)
                    {
                        sb.Append("1");
                    }
                    else
                    {
                        sb.Append("0");
                    }
                    if (i % 4 == 3)
                    {
                        sb.Append(" ");
                    }
                }
                labelSensorStatus.Text = sb.ToString();
            }

            if (autoStart)
            {
                // The timer is disabled before the hand-off, so the noise routine runs once and no
                // further ticks occur unless something re-enables timer1.
                timer1.Enabled = false;
                btnNoise_Click(sender, e);

            }
            if (autoTestPicture)
            {
                timer1.Enabled = false;
                btnShowTestImage_Click(sender, e);
            }
        }

        private void buttonRennodexMix_Click(object sender, System.EventArgs e)
        {
            MixReagentCommand theMixReagentCommand = new MixReagentCommand();
            // Mixing uses twice the configured reagent rack speed, 3 tilts and a timeout of 5*1000
            // = 5000. CheckError shows encoder details if the reagent holder motor reports a
            // position deviation.
            theMixReagentCommand.Speed = speedReagentRack * 2;
            theMixReagentCommand.Tilts = 3;
            theMixReagentCommand.Timeout = 5 * 1000;
            DoRunCommand(theMixReagentCommand);
            CheckError(Motors.ReagentHolderMotor, (ReturnCode)theMixReagentCommand.errorcode, "Mix error");
        }

        private void numericUpDownLCDBacklight_ValueChanged(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Enables the darker and lighter buttons except at the 0 and 100 limits, applies the
        /// brightness, and then stores and shows the percentage even when setting it was not
        /// supported.
        /// </summary>
        private void DoSetLCDBacklight(uint percentage)
        {
            buttonLCDDarker.Enabled = (percentage == 0 ? false : true);
            buttonLCDLighter.Enabled = (percentage == 100 ? false : true);

            try { WindowsSettingsBrightnessController.Set((int)percentage); } catch (NotImplementedException) { } // no WMI under Mono
            LCDBacklight = percentage;
            labelLCDBacklight.Text = string.Format("LCDBacklight = {0}%", percentage);
        }

        private void buttonLCDDarker_Click(object sender, System.EventArgs e)
        {
            // Steps of 10 with a floor at 0 keep the unsigned value from wrapping: 35 becomes 25,
            // and 5 becomes 0.
            if (LCDBacklight >= 10)
            {
                LCDBacklight = LCDBacklight - 10;
            }
            else
            {
                LCDBacklight = 0;
            }
            DoSetLCDBacklight(LCDBacklight);
        }

        private void buttonLCDLighter_Click(object sender, System.EventArgs e)
        {
            // Steps of 10 capped at 100: 85 becomes 95, and 95 becomes 100.
            if (LCDBacklight <= 90)
            {
                LCDBacklight = LCDBacklight + 10;
            }
            else
            {
                LCDBacklight = 100;
            }
            DoSetLCDBacklight(LCDBacklight);
        }

        /// <summary>
        /// Stores the new factor in CA and reapplies the source selection, choosing index 4 first
        /// when nothing is selected, so the selection handler always has an item. NoiseRes2Sums
        /// also reads this control: a value above 999 sets its minimum milliseconds per sample.
        /// </summary>
        private void numericUpDownSampleFactor_ValueChanged(object sender, System.EventArgs e)
        {
            CA.sampleFactor = (uint)numericUpDownSampleFactor.Value;
            if (comboBoxSource.SelectedIndex < 0)
            {
                comboBoxSource.SelectedIndex = 4;
            }
            comboBoxSource_SelectedIndexChanged(sender, e);
        }



        private void buttonStatusSyringePump_Click(object sender, System.EventArgs e)
        {
            GetMotorPositionCommand theGetMotorPositionCommand = new GetMotorPositionCommand();
            theGetMotorPositionCommand.motor = Motors.PipettingSyringeMotor;
            DoRunCommand(theGetMotorPositionCommand);
            // Deviation is the motor position minus 38.4 times the encoder count. For example,
            // position 3900 with encoder 100 gives 3900 - 3840 = 60.0.
            double stepDiff = theGetMotorPositionCommand.Position - ((double)(theGetMotorPositionCommand.Encoder * 38.4));

            MessageBox.Show("Syringe-position = " + theGetMotorPositionCommand.Position.ToString() +
                "\nSyringe-encoder = " + theGetMotorPositionCommand.Encoder.ToString() +
                "\nDeviation = " + stepDiff.ToString("F1")
                , "Syringe-motor");

        }

        private void buttonWashPumpStatus_Click(object sender, System.EventArgs e)
        {
            GetMotorPositionCommand theGetMotorPositionCommand = new GetMotorPositionCommand();
            theGetMotorPositionCommand.motor = Motors.WashSyringeMotor;
            DoRunCommand(theGetMotorPositionCommand);
            double stepDiff = theGetMotorPositionCommand.Position - ((double)(theGetMotorPositionCommand.Encoder * 38.4));

            MessageBox.Show("Wash Pump-position = " + theGetMotorPositionCommand.Position.ToString() +
                "\nWash Pump-encoder = " + theGetMotorPositionCommand.Encoder.ToString() +
                "\nDeviation = " + stepDiff.ToString("F1")
                , "Wash Pump-motor");
        }

        private void checkBoxAutoreadTemperature_CheckStateChanged(object sender, System.EventArgs e)
        {
            // Unchecking restores the short caption, because the timer no longer overwrites it
            // with readings.
            if (checkBoxAutoreadTemperature.Checked == false)
            {
                checkBoxAutoreadTemperature.Text = "Temp";
            }
        }

        /// <summary>
        /// Returns errorCode unchanged and shows a box only for a non-zero code. For an
        /// encoder-versus-position deviation it first reads the motor's position and encoder and
        /// appends them to the message, and that read can raise its own box through DoRunCommand.
        /// </summary>
        private static ReturnCode CheckError(Motors motor, ReturnCode errorCode, string text)
        {
            string errStr = errorCode.ToString();
            if (errorCode == ReturnCode.DEVIATION_ENCODER_FPGA_POSITION_COUNTER)
            {
                GetMotorPositionCommand theGetMotorPositionCommand = new GetMotorPositionCommand();
                theGetMotorPositionCommand.motor = motor;
                DoRunCommand(theGetMotorPositionCommand);
                double stepDiff = theGetMotorPositionCommand.Position - ((double)(theGetMotorPositionCommand.Encoder * 38.4));
                errStr += "\nMotor-position = " + theGetMotorPositionCommand.Position.ToString() +
                    "\nEncoder = " + theGetMotorPositionCommand.Encoder.ToString() +
                    "\nDeviation = " + stepDiff.ToString("F1");

            }


            if (errorCode != ReturnCode.NO_ERROR)
            {
                MessageBox.Show(errStr, text);
            }
            return errorCode;
        }

        private void Form1_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Stopping the timer first keeps a tick from using the printer or dc while they are
            // being closed.
            timer1.Enabled = false;
            if (printer != null)
            {
                printer.Close();
            }

            if (dc != null)
            {
                dc.Close();
            }
        }

        private void buttonReset_Click(object sender, System.EventArgs e)
        {
            System.Diagnostics.Process.Start("C:\\PELNOVIK\\MCU\\Loader_Rennodex.exe");
            // This kills every process named RennodexTest, which can include this one, right after
            // the loader is started.
            KillProcessByName("RennodexTest");

        }

        /// <summary>
        /// Kills the first process GetProcessesByName returns for the name and returns true at
        /// once. It returns false when no process matches or when any exception occurs, and the
        /// exception is swallowed.
        /// </summary>
        public Boolean KillProcessByName(string moduleName)
        {
            try
            {
                System.Diagnostics.Process[] proc = System.Diagnostics.Process.GetProcessesByName(moduleName);
                for (int i = 0; i < proc.Length; i++)
                {
                    proc[i].Kill();
                    return true;
                }
            }
            catch
            {
                //Any exception occured through process of process kill is to be handled here.
            }

            return false;
        }

        /// <summary>
        /// Checks the radio button that matches the filter. Any other value leaves the buttons
        /// unchanged.
        /// </summary>
        public void SetFilter(WavelengthNames theFilter)
        {
            switch (theFilter)
            {
                case WavelengthNames.WavelengthBlack: rbBlack.Checked = true; break;
                case WavelengthNames.WavelengthVIS: rbVIS.Checked = true; break;
                case WavelengthNames.WavelengthUV: rbUV.Checked = true; break;
                default: break;
            }
        }

        public void ToggleLog(bool on)
        {
            // NoiseRes2Sums loops while IsLogging is true, so ToggleLog(false) ends a running log
            // on its next pass.
            IsLogging = on;
        }

        /// <summary>
        /// Samples measurementSource until IsLogging turns false, or after measurementCycles passes
        /// when that is above 0, and returns one Res2SumObject per good reading. Readings become
        /// absorbance-like values against the first one and fill a 30-slot window. Once full, the
        /// window slides and each new sample gets a Res2Sum from PolynomialFit.FindABCD.
        /// </summary>
        public List<Res2SumObject> NoiseRes2Sums(int measurementCycles, MeasurementSource measurementSource)
        {
            uint fillLengthCurveFit = 0;
            // X holds 1000*log10(reading/blank), msec holds the reading times, and differenceMsec
            // holds times relative to the oldest slot, which is the x axis passed to the fit.
            double[] X = new double[30];
            uint[] msec = new uint[30];
            uint[] differenceMsec = new uint[30];
            List<Res2SumObject> outputRes2Sum = new List<Res2SumObject>();

            buttonLogAD.Text = "Stop Log";

            PolynomialFit tempFit = new PolynomialFit();

            GetMeasurementCommand getMeasurementCommand = new GetMeasurementCommand();
            getMeasurementCommand.Values = new uint[1];
            getMeasurementCommand.Times = new uint[1];
            getMeasurementCommand.theMeasurementSource = measurementSource;

            double ADTransmission = 0;
            uint firstMSec = 0;
            double blank = 1;
            uint msecTime = 0;
            // Following for prognosis
            int numberOfLowRes2Sum = 0;
            int numberOfMediumRes2Sum = 0;
            int numberOfHighRes2Sum = 0;
            // Sliding-phase fits are sorted by Res2Sum: up to 0.010 is low, up to 0.020 is medium,
            // and the rest is high.
            double limitLow = 0.010;
            double limitMedium = 0.020;

            if (dc != null)
            {
                dc.SendText("msec\tVolt\tCounts\r\n", 0);
            }

            uint logCounter = 0;
            DateTime startTime = DateTime.Now;
            while (IsLogging)
            {
                Application.DoEvents();
                startTime = DateTime.Now;
                DoRunCommand(getMeasurementCommand);
                if (getMeasurementCommand.errorcode == (uint)ReturnCode.NO_ERROR)
                {
                    ADTransmission = CA.DoubleFromDetector(getMeasurementCommand.Values[0]);
                    // The first good reading's device time becomes zero for msecTime. If that time
                    // is itself 0, the next reading sets it again.
                    if (firstMSec == 0)
                    {
                        firstMSec = getMeasurementCommand.Times[0];
                    }

                    msecTime = getMeasurementCommand.Times[0] - firstMSec;

                    // The sliding phase begins after 30 entries exist. Samples 1 to 29 fill slots
                    // 0 to 28 with NaN Res2Sum, sample 30 fills slot 29 and gets the first fit,
                    // and from sample 31 on every sample shifts the window.
                    if (fillLengthCurveFit == 29 && outputRes2Sum.Count > 29)	// Array filled, then simulate First-In, First-Out
                    {
                        differenceMsec[0] = 0;
                        // Shifts every slot one place toward 0 and rebases differenceMsec on the
                        // new oldest time, which is why slot 0 always ends at 0.
                        for (int i = 0; i < 29; i++)
                        {
                            X[i] = X[i + 1];
                            msec[i] = msec[i + 1];
                            differenceMsec[i] = msec[i] - msec[0];
                        }
                        if ((ADTransmission / blank) > 0)						// For avoiding reading errors when dark
                        {
                            // Relative to blank: a reading of half the blank gives
                            // 1000*log10(0.5), about -301.0. A ratio of 0 or below, such as a dark
                            // reading, is stored as 1000 instead.
                            X[fillLengthCurveFit] = 1000 * Math.Log10(ADTransmission / blank);
                        }
                        else
                        {
                            X[fillLengthCurveFit] = 1000;
                        }
                        msec[fillLengthCurveFit] = msecTime;
                        differenceMsec[fillLengthCurveFit] = msecTime - msec[0];
                        tempFit.FindABCD(X, differenceMsec);

                        Res2SumObject r2s = new Res2SumObject(msecTime, ADTransmission, getMeasurementCommand.Values[0], tempFit.Res2Sum);
                        outputRes2Sum.Add(r2s);

                        if (tempFit.Res2Sum <= limitLow)
                        {
                            numberOfLowRes2Sum++;
                        }
                        else if (tempFit.Res2Sum <= limitMedium)
                        {
                            numberOfMediumRes2Sum++;
                        }
                        else
                        {
                            numberOfHighRes2Sum++;
                        }

                        // The prognosis counters and the form are updated only in the sliding
                        // phase, so the first fit, for sample 30, is not counted.
                        formR2S.UpdateCounter(logCounter);
                        formR2S.SetPrognosisFields(numberOfLowRes2Sum, numberOfMediumRes2Sum, numberOfHighRes2Sum);

                        if (dc != null)
                        {
                            dc.SendText(string.Format("{0}\t{1:F4}\t{2}\t{3}\r\n", msecTime.ToString(), ADTransmission.ToString(), getMeasurementCommand.Values[0].ToString(), tempFit.Res2Sum.ToString("F4")), 0);
                        }

                    }
                    else
                    {
                        if (fillLengthCurveFit == 0)
                        {
                            // The first reading of the run is the blank, so it maps to X = 0.
                            blank = ADTransmission;
                        }
                        if ((ADTransmission / blank) > 0)						// For avoiding reading errors when dark
                        {
                            X[fillLengthCurveFit] = 1000 * Math.Log10(ADTransmission / blank);
                        }
                        else
                        {
                            X[fillLengthCurveFit] = 1000;
                        }
                        msec[fillLengthCurveFit] = msecTime;
                        differenceMsec[fillLengthCurveFit] = msecTime - msec[0];
                        // While filling, the counter runs 0 to 29, and the entry gets NaN because
                        // no fit exists yet. At 29 the window is full, so the fit runs here once.
                        if (fillLengthCurveFit < 29)
                        {
                            fillLengthCurveFit++;
                            Res2SumObject r2s = new Res2SumObject(msecTime, ADTransmission, getMeasurementCommand.Values[0], double.NaN);
                            outputRes2Sum.Add(r2s);
                            if (dc != null)
                            {
                                dc.SendText(string.Format("{0}\t{1:F4}\t{2}\r\n", msecTime.ToString(), ADTransmission.ToString(), getMeasurementCommand.Values[0].ToString()), 0);
                            }
                        }
                        else
                        {
                            fillLengthCurveFit = 29;
                            tempFit.FindABCD(X, differenceMsec);

                            Res2SumObject r2s = new Res2SumObject(msecTime, ADTransmission, getMeasurementCommand.Values[0], tempFit.Res2Sum);
                            outputRes2Sum.Add(r2s);
                            if (dc != null)
                            {
                                dc.SendText(string.Format("{0}\t{1:F4}\t{2}\t{3}\r\n", msecTime.ToString(), ADTransmission.ToString(), getMeasurementCommand.Values[0].ToString(), tempFit.Res2Sum.ToString("F4")), 0);
                            }
                        }
                    }
                }
                else
                {
                    // A failed reading adds no entry and leaves the window unchanged, but
                    // logCounter below still counts it as a cycle.
                    if (dc != null)
                    {
                        dc.SendText("Error:" + getMeasurementCommand.errorcode.ToString() + "\r\n", 0);
                    }
                }
                logCounter++;
                if (logCounter >= measurementCycles && measurementCycles > 0)
                {
                    IsLogging = false;
                }
                // A factor above 999 is used as the minimum milliseconds per sample, measured from
                // startTime just before the command. With 1500 each pass waits about 1.5 s,
                // handling UI events while it waits.
                if (numericUpDownSampleFactor.Value > 999)
                {
                    while (DateTime.Now < startTime.AddMilliseconds((uint)(numericUpDownSampleFactor.Value)))
                    {
                        Application.DoEvents();
                    }
                }
                else
                {
                    Application.DoEvents();
                }
            }
            if (dc != null)
            {
                dc.SendText(string.Format("Logging stopped {0}\r\n", DateTime.Now.ToString()), 0);
            }
            if (formR2S != null)
            {
                formR2S.ActivateForm();
            }
            return outputRes2Sum;
        }

        /// <summary>
        /// The button toggles logging. A second click while logging runs inside the first click's
        /// DoEvents: it clears IsLogging, which ends NoiseRes2Sums, and resets the text. The first
        /// click then continues and reports the mean and max Res2Sum.
        /// </summary>
        private void buttonLogAD_Click(object sender, System.EventArgs e)
        {
            IsLogging = !IsLogging;
            if (IsLogging)
            {
                if (comboBoxSource.SelectedIndex < 0)
                {
                    comboBoxSource.SelectedIndex = 4;
                }
                // Text that matches no case keeps the detector signal source.
                MeasurementSource ms = MeasurementSource.detector_signal_sensor;
                switch (comboBoxSource.SelectedItem.ToString())
                {
                    case "Detector Signal":
                        ms = MeasurementSource.detector_signal_sensor;
                        break;
                    case "Detector Temperature":
                        ms = MeasurementSource.detector_temperature_sensor;
                        break;
                    case "0 Volt":
                        ms = MeasurementSource.voltage_0;
                        break;
                    case "5 Volt":
                        ms = MeasurementSource.voltage_5;
                        break;
                    case "24 Volt":
                        ms = MeasurementSource.voltage_24;
                        break;
                    case "Reference Voltage":
                        ms = MeasurementSource.voltage_reference;
                        break;
                    case "Chassies Temperature":
                        ms = MeasurementSource.chassis_temperature_sensor;
                        break;
                }
                // A cycle count of 0 means the log runs until IsLogging is cleared, such as by the
                // next click or ToggleLog(false).
                List<Res2SumObject> l = NoiseRes2Sums(0, ms);
                string msgString = "";
                double mean = 0;
                double max = double.MinValue;
                int validCount = 0;
                // The first 29 entries carry Res2Sum = NaN, and NaN is never greater than max, so
                // they leave max alone, and they are left out of the mean.
                for (int i = 0; i < l.Count; i++)
                {
                    if (l[i].Res2Sum > max)
                    {
                        max = l[i].Res2Sum;
                    }
                    if (!double.IsNaN(l[i].Res2Sum))
                    {
                        mean = mean + l[i].Res2Sum;
                        validCount++;
                    }
                }
                // If no entry has a fitted Res2Sum, validCount is 0 and the division gives NaN,
                // and max stays double.MinValue.
                mean = mean / validCount;
                msgString += string.Format("Mean = {0}\r\nMax = {1}\r\n", mean.ToString("F4"), max.ToString("F4"));
                if (dc != null)
                {
                    dc.SendText(msgString, 0);
                    dc.SendText("\r\n", 0);
                }

                // The summary box appears only when at least one reading was recorded, though the
                // summary always goes to dc.
                if (l.Count > 0)
                {
                    MessageBox.Show(msgString);
                }
            }
            else
            {
                buttonLogAD.Text = "Start Log";
            }
        }

        /// <summary>
        /// Turning recording on clears MacroString so a new recording starts empty. Turning it off
        /// keeps the text for PlayMacro.
        /// </summary>
        internal static bool RecordingMacro { get => recordingMacro; set { if (value) { MacroString = ""; } recordingMacro = value; } }

        /// <summary>
        /// Returns false for an empty string, for text that is not well-formed XML, and for any
        /// exception during deserializing or running. True means the command was run, not that it
        /// succeeded, because DoRunCommand reports its own errors.
        /// </summary>
        private static bool CheckAndRun(string s)
        {
            if (s.Length <= 0)
            {
                return false;
            }
            try
            {
                // Only test for XML syntax
                new XmlDocument().LoadXml(s);
                int charsProcessedWhileDeSerializing;
                Command theCommand = CommandFactory.DeSerialize(s, out charsProcessedWhileDeSerializing);
                DoRunCommand(theCommand);
                return true;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Acts as a toggle. While a macro is running, the call only clears runningMacro, which the
        /// loop below checks after each full pass. Otherwise it replays the recorded MacroString
        /// command by command until stopped.
        /// </summary>
        private static void PlayMacro()
        {
            if (runningMacro)
            {
                runningMacro = false;
                theForm.buttonPlayMacro.Text = "Play";
                theForm.lblCycles.Text = cycles.ToString("");
                return;
            }

            // Replay needs recording to be off and a non-empty recording.
            if (recordingMacro == false && MacroString.Length > 0)
            {
                string str = "";
                // split at beginning og each command
                string[] allCommands = System.Text.RegularExpressions.Regex.Split(MacroString, XML_START_HEADER_REGULAR_EXPRESSION);
                runningMacro = true;
                theForm.buttonPlayMacro.Text = "Stop";
                theForm.lblCycles.Text = "0";
                Application.DoEvents();
                while (runningMacro)
                {
                    // Pieces starting with XML_START_HEADER begin a new command, so the text
                    // gathered so far is run first. On the first pass str is empty and CheckAndRun
                    // returns false without running anything.
                    for (int i = 0; i < allCommands.Length; i++)
                    {
                        if (allCommands[i].StartsWith(XML_START_HEADER))
                        {
                            // begining of new command; do current command and start a new one
                            CheckAndRun(str);
                            Application.DoEvents();
                            str = allCommands[i];
                        }
                        else
                        {
                            // this belongs to current command
                            str += allCommands[i];
                        }
                    }
                    // test and run last command and clear the str
                    if (str.StartsWith(XML_START_HEADER))
                    {
                        // str is cleared only when the last command ran. If it failed, the text
                        // stays, and the first header piece of the next pass runs it once more.
                        if (CheckAndRun(str))
                        {
                            str = "";
                        }
                    }
                    // cycles is never reset here, so the count keeps growing across separate
                    // replays.
                    cycles++;
                    theForm.lblCycles.Text = cycles.ToString();
                    Application.DoEvents();
                }
            }
        }

        private static void RunCommand(Command aCommand)
        {
            // Commands are added to the macro before running, so failed commands are recorded too.
            if (recordingMacro)
            {
                MacroString += CommandFactory.Serialize(aCommand);
            }
            CA.RunCommand(aCommand);
        }

        /// <summary>
        /// Runs a command and, on any non-zero error code, writes its XML log entry under the
        /// command-error filter. Every error shows a message box except API_ADC_THREAD_IS_BUSY,
        /// which the timer handles by changing its caption instead.
        /// </summary>
        private static void DoRunCommand(Command aCommand)
        {
            RunCommand(aCommand);
            if (aCommand.errorcode != (uint)ReturnCode.NO_ERROR)
            {
                LogMaster.AddToLogXml((ulong)LogMaster.Filter_COMMAND_ERROR, aCommand.CreateLogEntryXml());
                if (aCommand.errorcode != (uint)ReturnCode.API_ADC_THREAD_IS_BUSY)
                {
                    MessageBox.Show(string.Format("{0}, error = {1}", aCommand.ToString(), aCommand.errorcode));
                }
            }
        }

        #region DebugErrorChecking

        private void buttonStatusReagentRack_Click(object sender, System.EventArgs e)
        {
            GetMotorPositionCommand theGetMotorPositionCommand = new GetMotorPositionCommand();
            theGetMotorPositionCommand.motor = Motors.ReagentHolderMotor;
            DoRunCommand(theGetMotorPositionCommand);
            double stepDiff = theGetMotorPositionCommand.Position - ((double)(theGetMotorPositionCommand.Encoder * 38.4));

            MessageBox.Show("Reagent-position = " + theGetMotorPositionCommand.Position.ToString() +
                "\nR-encoder = " + theGetMotorPositionCommand.Encoder.ToString() +
                "\nDeviation = " + stepDiff.ToString("F1")
                , "Reagent-motor");

        }

        /// <summary>
        /// Same readout as the reagent button, for the vial holder motor: Position minus 38.4 times
        /// Encoder.
        /// </summary>
        private void button1_Click_1(object sender, System.EventArgs e)
        {
            GetMotorPositionCommand theGetMotorPositionCommand = new GetMotorPositionCommand();
            theGetMotorPositionCommand.motor = Motors.VialHolderMotor;
            DoRunCommand(theGetMotorPositionCommand);
            double stepDiff = theGetMotorPositionCommand.Position - ((double)(theGetMotorPositionCommand.Encoder * 38.4));

            MessageBox.Show("Vial-position = " + theGetMotorPositionCommand.Position.ToString() +
                "\nV-encoder = " + theGetMotorPositionCommand.Encoder.ToString() +
                "\nDeviation = " + stepDiff.ToString("F1")
                , "Vial-motor");
        }

        #endregion DebugErrorChecking

        /// <summary>
        /// Sends an idle command for the wash syringe motor. Any error is reported by DoRunCommand.
        /// </summary>
        private void buttonWashIdle_Click(object sender, EventArgs e)
        {
            MotorSetIdleCommand theMotorSetIdleCommand = new MotorSetIdleCommand();
            theMotorSetIdleCommand.motor = Motors.WashSyringeMotor;
            DoRunCommand(theMotorSetIdleCommand);
        }

        /// <summary>
        /// The same idle command, sent to the pipetting syringe motor instead.
        /// </summary>
        private void buttonPipettingSetIdle_Click(object sender, EventArgs e)
        {
            MotorSetIdleCommand theMotorSetIdleCommand = new MotorSetIdleCommand();
            theMotorSetIdleCommand.motor = Motors.PipettingSyringeMotor;
            DoRunCommand(theMotorSetIdleCommand);
        }
    }
}
