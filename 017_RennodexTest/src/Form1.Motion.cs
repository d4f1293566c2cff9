/*
 * Handles startup and the manual hardware controls of a test form. Main stores command-line
 * options in static fields, opens the serial link, runs the form and closes the RS232 thread once
 * the form is gone. Quick actions create a command object, pass it to DoRunCommand and then hand
 * its errorcode to CheckError. Motor actions first set static parameters on XZ, Syringe,
 * WashSyringe, RackMotor or VialMotor and then start the matching method on a new thread. A
 * separate chain of GoTo methods calls Semko directly and checks each result with DoBreak, which
 * logs errors, keeps the UI responsive and stops a running test when asked.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using MILEDEX.Commands;
using RennodexAdapter;
using TalnoVex;
using MILEDEX.AdapterLibrary;
namespace RennodexTest
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public partial class Form1 : System.Windows.Forms.Form
  {
    [STAThread]
    static void Main(string[] args)
    {
      // The first argument picks a mode, compared case-insensitively through ToUpper. The later
      // arguments are positional, so leaving one out means every later one is skipped too. For
      // example, "AUTOSTART 500" sets autoStart and interval = 500. int.Parse throws on text that
      // is not a number.
      if (args.Length > 0)
      {   
        if (args[0].ToUpper() == "TEST")
          automatedTest = true;
        if (args[0].ToUpper() == "AUTOSTART")
          autoStart = true;
        if (args[0].ToUpper().Equals("SCREENTEST"))
          autoTestPicture  = true;

        if (args.Length > 1)
          interval = int.Parse(args[1]);
        if (args.Length > 2)
          Device = args[2].ToString();
        if (args.Length > 3)
          MainBoard = args[3].ToString();
        if (args.Length > 4)
          Detector = args[4].ToString();
        if (args.Length > 5)
          playInterval = int.Parse(args[5]);
      }    
      // The serial link is opened before the form exists, so handlers like Form1_Load can send
      // commands right away. ThreadRS232.Close only runs after Application.Run returns, which is
      // when the main form has closed.
      StartSerialLink();
      Application.Run(new Form1(args));
      TalnoVex.ThreadRS232.Close();
    }

    private void groupBox1_Enter(object sender, System.EventArgs e)
    {
    }

    private void rbBlack_CheckedChanged(object sender, System.EventArgs e)
    {
      // CheckedChanged fires both when a radio button is checked and when it is unchecked. This
      // guard makes only the newly selected button send a wavelength command.
      if (rbBlack.Checked)
      {
        SetWavelengthCommand setwavelengthcommand = new SetWavelengthCommand();
        setwavelengthcommand.theWavelength = WavelengthNames.WavelengthBlack;
        DoRunCommand(setwavelengthcommand);
        CheckError(MILEDEX.Commands.Motors.DirectionXMotor, (ReturnCode)setwavelengthcommand.errorcode, "Wavelength Black error");
        // The chosen wavelength is reported only when the command returned errorcode 0. Otherwise
        // CheckError has already been given the failing code.
        if (setwavelengthcommand.errorcode == 0)
          ReportWavelength(setwavelengthcommand.theWavelength);
      }
    }

    private void rbVIS_CheckedChanged(object sender, System.EventArgs e)
    {
      if (rbVIS.Checked)
      {
        SetWavelengthCommand setwavelengthcommand = new SetWavelengthCommand();
        setwavelengthcommand.theWavelength = WavelengthNames.WavelengthVIS;
        DoRunCommand(setwavelengthcommand);
        CheckError(MILEDEX.Commands.Motors.DirectionXMotor, (ReturnCode)setwavelengthcommand.errorcode, "Wavelength VIS error");
        if (setwavelengthcommand.errorcode == 0)
          ReportWavelength(setwavelengthcommand.theWavelength);
      }
    }

    private void rbUV_CheckedChanged(object sender, System.EventArgs e)
    {
      if (rbUV.Checked)
      {
        SetWavelengthCommand setwavelengthcommand = new SetWavelengthCommand();
        setwavelengthcommand.theWavelength = WavelengthNames.WavelengthUV;
        DoRunCommand(setwavelengthcommand);
        CheckError(MILEDEX.Commands.Motors.DirectionXMotor, (ReturnCode)setwavelengthcommand.errorcode, "Wavelength UV error");
        if (setwavelengthcommand.errorcode == 0)
          ReportWavelength(setwavelengthcommand.theWavelength);
      }
    }

    private void Form1_Load(object sender, System.EventArgs e)
    {
      // Startup order: backlight at 100, measurement source set to index 4, the vial detector
      // singleton started with polling allowed, the static started flag set, and theForm pointed
      // at this instance.
      DoSetLCDBacklight(100);
      comboBoxSource.SelectedIndex = 4;
      theVialDetector = VialDetector_FORSCUS.GetUniqueInstance(this);
      theVialDetector.Start();
      theVialDetector.InhibitPolling(false, false);
      VialDetector.VialDetectionStarted = true;
      theForm = this;
      fanControl1.Increment = 1;
    }

    private void rbVialLock_CheckedChanged(object sender, System.EventArgs e)
    {
      if (rbVialLock.Checked)
      {
        // The move runs on its own thread so the UI stays responsive. The field keeps only the
        // most recently started thread.
        threadVialsMotor = new Thread(VialMotor.MoveToLockPosition);
        threadVialsMotor.Start();
      }
    }

    private void rbVialLoad_CheckedChanged(object sender, System.EventArgs e)
    {
      if (rbVialLoad.Checked)
      {
        if (rbVialLoad.Checked)
        {
          threadVialsMotor = new Thread(VialMotor.MoveToLoadPosition);
          threadVialsMotor.Start();
        }
      }
    }

    private void rbVialAnalysis_CheckedChanged(object sender, System.EventArgs e)
    {
      if (rbVialAnalysis.Checked)
      {
        threadVialsMotor = new Thread(VialMotor.MoveToAnalysisPosition);
        threadVialsMotor.Start();
      }
    }

    private void rbMix_CheckedChanged(object sender, System.EventArgs e)
    {
      // While RackMotor reports it is mixing, radio changes do not start a rack move.
      if (RackMotor.IsMixing)
        return;
      if (rbMix.Checked)
      {
        if (rbMix.Checked)
        {
          threadReagentRackMotor = new Thread(RackMotor.MoveToMixPosition);
          threadReagentRackMotor.Start();
        }
      }
    }

    private void rbAnalysis_CheckedChanged(object sender, System.EventArgs e)
    {
      if (RackMotor.IsMixing)
        return;
      if (rbAnalysis.Checked)
      {
        threadReagentRackMotor = new Thread(RackMotor.MoveToAnalysisPosition);
        threadReagentRackMotor.Start();
      }
    }

    private void rbLoad_CheckedChanged(object sender, System.EventArgs e)
    {
      if (rbLoad.Checked)
      {
        threadReagentRackMotor = new Thread(RackMotor.MoveToLoadPosition);
        threadReagentRackMotor.Start();
      }
    }

    private void numericUpDownFan_ValueChanged(object sender, System.EventArgs e)
    {
      // Despite the handler's name, the speed comes from fanControl1. It uses the control's
      // percent when the fan is on and 0 when it is off.
      SetFanCommand setfancommand = new SetFanCommand();
      if (fanControl1.On)
        setfancommand.Speed = (uint)fanControl1.Percent;
      else
        setfancommand.Speed = 0;

      DoRunCommand(setfancommand);

      CheckError(MILEDEX.Commands.Motors.DirectionXMotor, (ReturnCode)setfancommand.errorcode, "Fan error");
    }

    private void button1_Click(object sender, System.EventArgs e)
    {
    }

    private void btnMoveZTo_Click(object sender, System.EventArgs e)
    {
      // The Z distance in mm becomes steps at 512 per mm, and the int cast truncates. For example,
      // 2.5 mm gives 1280 steps.
      XZ.steps = (int)(numericUpDownZmm.Value * 512);
      threadXZMotor = new Thread(XZ.MoveZ);
      threadXZMotor.Start();
    }

    private void btnMoveZToHome_Click(object sender, System.EventArgs e)
    {
      threadXZMotor = new Thread(XZ.GoToHomeZ);
      threadXZMotor.Start();
    }

    private void btnMoveXTo_Click(object sender, System.EventArgs e)
    {
      // The target X is relative: mm × 256 is added to the current X. For example, 10 mm with
      // CurrentX 1000000 gives aPos 1002560.
      XZ.aPos = (uint)((int)(numericUpDownXmm.Value * 256) + (int)XZ.CurrentX);
      threadXZMotor = new Thread(XZ.GoToX);
      threadXZMotor.Start();
    }

    private void btnMoveXToHome_Click(object sender, System.EventArgs e)
    {
      threadXZMotor = new Thread(XZ.GoToHomeX);
      threadXZMotor.Start();
    }

    private void btnGoToVial_Click(object sender, System.EventArgs e)
    {
      XZ.aVial = (uint)numericUpDownGoToVial.Value;
      threadXZMotor = new Thread(XZ.GoToVial);
      threadXZMotor.Start();
    }

    private void btnGoToReagent_Click(object sender, System.EventArgs e)
    {
      XZ.reagentNr = (uint)numericUpDownGoToReagent.Value;
      threadXZMotor = new Thread(XZ.GoToReagent);
      threadXZMotor.Start();
    }


    private void btnGoToCalibrator_Click(object sender, System.EventArgs e)
    {
      // This is the same X value used by defined position 5 and by GoToCalibrator.
      XZ.aPos = 1177600;
      threadXZMotor = new Thread(XZ.GoToCalibrator);
      threadXZMotor.Start();
    }

    private void btnFlush_Click(object sender, System.EventArgs e)
    {
      GetBinaryInCommand getbinaryincommand = new GetBinaryInCommand();
      DoRunCommand(getbinaryincommand);
      // The wash pump only starts when the wash-bin-empty bit of the binary inputs is clear.
      if ((getbinaryincommand.ValuePattern & Parameters.WASHBIN_EMPTY_PATTERN) > 0)
      {
        MessageBox.Show(" Wash bin already empty!");
        return;
      }
      threadWashWasteMotor = new Thread(washWasteMotor.DoPump);
      threadWashWasteMotor.Start();
    }

    private void btnAspirate_Click(object sender, System.EventArgs e)
    {
      // Steps are the pump value × MotorFactorSyr. Position is a software-only tally that rises by
      // value / 10, so 50 adds 5. Dispense subtracts the same amount.
      Syringe.steps = (uint)((double)numericUpDownAnalysisPump.Value * MotorFactorSyr);
      Syringe.Position += (double)numericUpDownAnalysisPump.Value / 10;
      threadSyrMotor = new Thread(Syringe.Aspirate);
      threadSyrMotor.Start();
    }

    private void btnDispense_Click(object sender, System.EventArgs e)
    {
      Syringe.steps = (uint)((double)numericUpDownAnalysisPump.Value * MotorFactorSyr);
      Syringe.Position -= (double)numericUpDownAnalysisPump.Value / 10;
      threadSyrMotor = new Thread(Syringe.Dispense);
      threadSyrMotor.Start();
    }

    private void btnEmptySyringe_Click(object sender, System.EventArgs e)
    {
      // Homing empties the syringe, so the tally is reset to 0 to match.
      Syringe.Position = 0;
      threadSyrMotor = new Thread(Syringe.GoToHomeSyr);
      threadSyrMotor.Start();
    }

    private void numericUpDownZmm_ValueChanged(object sender, System.EventArgs e)
    {
    }

    private void numericUpDownAnalysisPump_ValueChanged(object sender, System.EventArgs e)
    {
    }

    private void btnStartReading_Click(object sender, System.EventArgs e)
    {
    }

    private void btnGetReading_Click(object sender, System.EventArgs e)
    {
      threadDetectorSignal = new Thread(DetectorSignal.GetDetectorSignal);
      threadDetectorSignal.Start();
    }

    private void btnStatusX_Click(object sender, System.EventArgs e)
    {
      GetMotorPositionCommand getmotorpositioncommand = new GetMotorPositionCommand();
      getmotorpositioncommand.motor = MILEDEX.Commands.Motors.DirectionXMotor;
      DoRunCommand(getmotorpositioncommand);

      // The encoder reading is scaled by 38.4 before it is subtracted from the step position. For
      // example, position 3840 with encoder 100 gives a deviation of 0.0, shown to one decimal.
      double Deviation = getmotorpositioncommand.Position - getmotorpositioncommand.Encoder * 38.4;

      MessageBox.Show("X-position = " + getmotorpositioncommand.Position.ToString() +
        "\nX-encoder = " + getmotorpositioncommand.Encoder.ToString() +
        "\nDeviation = " + Deviation.ToString("F1"),
        "X-motor");
    }

    private void btnStatusZ_Click(object sender, System.EventArgs e)
    {
      GetMotorPositionCommand getmotorpositioncommand = new GetMotorPositionCommand();
      getmotorpositioncommand.motor = MILEDEX.Commands.Motors.DirectionZMotor;
      DoRunCommand(getmotorpositioncommand);

      double Deviation = getmotorpositioncommand.Position - getmotorpositioncommand.Encoder * 38.4;
      MessageBox.Show("Z-position = " + getmotorpositioncommand.Position.ToString() +
        "\nZ-encoder = " + getmotorpositioncommand.Encoder.ToString() +
         "\nDeviation = " + Deviation.ToString("F1"),
        "Z-motor");
    }

    private void buttonGoToWashBin_Click(object sender, System.EventArgs e)
    {
      threadXZMotor = new Thread(XZ.GoToWashBin);
      threadXZMotor.Start();
    }

    private void buttonGetVersion_Click(object sender, System.EventArgs e)
    {
      GetVersionCommand getversioncommand = new GetVersionCommand();
      DoRunCommand(getversioncommand);
      CheckError(MILEDEX.Commands.Motors.DirectionXMotor, (ReturnCode)getversioncommand.errorcode, "Get Version error");
      // The version string is shown even when CheckError was given a nonzero code.
      MessageBox.Show(getversioncommand.HardwareVersionString, "GetVersionCommand");
    }

    private void buttonGetBinaryIn_Click(object sender, System.EventArgs e)
    {
      GetBinaryInCommand getbinaryincommand = new GetBinaryInCommand();
      DoRunCommand(getbinaryincommand);

      MessageBox.Show("" +
        "1. Rack Not OK = " + ((getbinaryincommand.ValuePattern & Parameters.RACK_NOT_OK_PATTERN) != 0).ToString() + "\r\n" +
        "2. Motor X Home = " + ((getbinaryincommand.ValuePattern & Parameters.X_HOME_POSITION_PATTERN) != 0).ToString() + "\r\n" +
        "3. Cannula Sensor = " + ((getbinaryincommand.ValuePattern & Parameters.CANNULA_SENSOR_PATTERN) != 0).ToString() + "\r\n" +
        "4. Motor Z Top = " + ((getbinaryincommand.ValuePattern & Parameters.Z_TOP_POSITION_PATTERN) != 0).ToString() + "\r\n" +
        "5. Reagent Rack = " + ((getbinaryincommand.ValuePattern & Parameters.RACK_POSITION_SENSOR_PATTERN) != 0).ToString() + "\r\n" +
        "6. Hatch home position = " + ((getbinaryincommand.ValuePattern & Parameters.VIAL_HOME_POSITION_PATTERN) != 0).ToString() + "\r\n" +
        "7. Reagent home position = " + ((getbinaryincommand.ValuePattern & Parameters.REAGENT_HOME_POSITION_PATTERN) != 0).ToString() + "\r\n" +
        "8.\r\n" +
        "9.\r\n" +
        "10.\r\n" +
        "11.\r\n" +
        "12. Not used\r\n" +
        "13. Not used\r\n" +
        "14. Not used\r\n" +
        "15. Not used\r\n" +
        "16. Syringe empty = " + ((getbinaryincommand.ValuePattern & Parameters.SYRINGE_HOME_POSITION_PATTERN) != 0).ToString() + "\r\n" +
        "17. Waste Bottle = " + ((getbinaryincommand.ValuePattern & Parameters.WASTE_BOTTLE_PATTERN) != 0).ToString() + "\r\n" +
        "18. Wash Bottle = " + ((getbinaryincommand.ValuePattern & Parameters.WASH_BOTTLE_PATTERN) != 0).ToString() + "\r\n" +
        "19. Wash/waste handle sensor = " + ((getbinaryincommand.ValuePattern & Parameters.WASH_WASTE_DOOR_SENSOR_PATTERN) != 0).ToString() + "\r\n" +
        "20. Wash Home Position = " + ((getbinaryincommand.ValuePattern & Parameters.WASH_HOME_POSITION_PATTERN) != 0).ToString() + "\r\n" +
        "21. Wash bottle empty = " + ((getbinaryincommand.ValuePattern & Parameters.WASH_EMPTY_PATTERN) != 0).ToString() + "\r\n" +
        "22. Waste Full= " + ((getbinaryincommand.ValuePattern & Parameters.WASTE_FULL_PATTERN) != 0).ToString() + "\r\n" +
        "23. Wash bin empty= " + ((getbinaryincommand.ValuePattern & Parameters.WASHBIN_EMPTY_PATTERN) != 0).ToString() + "\r\n" +
        "24. Unused 1 = " + ((getbinaryincommand.ValuePattern & Parameters.UNUSED1_PATTERN) != 0).ToString() + "\r\n" +
        "25. Unused 2 = " + ((getbinaryincommand.ValuePattern & Parameters.UNUSED2_PATTERN) != 0).ToString() + "\r\n",
        
        "Binary In");
    }

    private void buttonAspirateWash_Click(object sender, System.EventArgs e)
    {
      // The wash syringe converts volume to steps with MotorFactorWash. Unlike the analysis
      // syringe, no position tally is kept here.
      WashSyringe.steps = (uint)((double) numericUpDownWashPumpVolume.Value * MotorFactorWash);
      threadWashMotor = new Thread(WashSyringe.Aspirate);
      threadWashMotor.Start();
    }

    private void buttonDispenseWash_Click(object sender, System.EventArgs e)
    {
      WashSyringe.steps = (uint)((double)numericUpDownWashPumpVolume.Value * MotorFactorWash);
      threadWashMotor = new Thread(WashSyringe.Dispense);
      threadWashMotor.Start();
    }

    private void buttonEmptyWash_Click(object sender, System.EventArgs e)
    {
      threadWashMotor = new Thread(WashSyringe.GoToHomeWashSyr);
      threadWashMotor.Start();
    }

    private void buttonSetGain_Click(object sender, System.EventArgs e)
    {
    }

    private void checkBoxWashValve_CheckStateChanged(object sender, System.EventArgs e)
    {
      SetWashValveCommand setwashvalvecommand = new SetWashValveCommand();
      // The checkbox state is copied straight to the valve on every state change, including
      // unchecking.
      setwashvalvecommand.loadingWashSyringe = checkBoxWashValve.Checked;
      DoRunCommand(setwashvalvecommand);

      CheckError(MILEDEX.Commands.Motors.DirectionXMotor, (ReturnCode)setwashvalvecommand.errorcode, "Valve Change error");
    }

    private void comboBoxSource_SelectedIndexChanged(object sender, System.EventArgs e)
    {
    }

    private void panel6_GotFocus(object sender, System.EventArgs e)
    {
    }

    private void panel4_GotFocus(object sender, System.EventArgs e)
    {
    }


    private void buttonMix_Click(object sender, System.EventArgs e)
    {
      threadReagentRackMotor = new Thread(RackMotor.Mix);
      threadReagentRackMotor.Start();
    }

    private void buttonGetAnalogSignal_Click(object sender, System.EventArgs e)
    {
      // With nothing selected, the source falls back to index 4, the same default Form1_Load sets.
      if (comboBoxSource.SelectedIndex < 0)
        comboBoxSource.SelectedIndex = 4;
      GetMeasurementCommand getmeasurementcommand = new GetMeasurementCommand();
      // One-element arrays request a single sample. Values[0] is read below.
      getmeasurementcommand.Values = new uint[1];
      getmeasurementcommand.Times = new uint[1];
      // The source is chosen by the item's display text. Text that matches no case leaves
      // theMeasurementSource at whatever value the new command object started with.
      switch (comboBoxSource.SelectedItem.ToString())
      {
        case "Detector Signal":
          getmeasurementcommand.theMeasurementSource = MeasurementSource.detector_signal_sensor;
          break;
        case "Detector Temperature":
          getmeasurementcommand.theMeasurementSource = MeasurementSource.detector_temperature_sensor;
          break;
        case "0 Volt":
          getmeasurementcommand.theMeasurementSource = MeasurementSource.voltage_0;
          break;
        case "5 Volt":
          getmeasurementcommand.theMeasurementSource = MeasurementSource.voltage_5;
          break;
        case "24 Volt":
          getmeasurementcommand.theMeasurementSource = MeasurementSource.voltage_24;
          break;
        case "Reference Voltage":
          getmeasurementcommand.theMeasurementSource = MeasurementSource.voltage_reference;
          break;
        case "Chassies Temperature":
          getmeasurementcommand.theMeasurementSource = MeasurementSource.chassis_temperature_sensor;
          break;
      }
      DoRunCommand(getmeasurementcommand);
      if (getmeasurementcommand.errorcode == 0)
      {
        // Counts are turned into volts by the adapter and then multiplied by 1000 for display in
        // mV with two decimals.
        double Volt = RennodexAdapter.CoreAdapter.VoltFromADCounts(getmeasurementcommand.Values[0]);
        MessageBox.Show(string.Format("{0} counts, {1:F2} mVolt", getmeasurementcommand.Values[0].ToString(), Volt * 1000), "Reading");
      }
      else
        CheckError(MILEDEX.Commands.Motors.DirectionXMotor, (ReturnCode)getmeasurementcommand.errorcode, "Get Measurement error");
    }

    private void buttonInitialize_Click(object sender, System.EventArgs e)
    {
      buttonInitialize.BackColor = buttonCalibrate.BackColor;
      Cursor.Current = Cursors.WaitCursor;
      InitializeCommandRackStepper initializecommandrackstepper = new InitializeCommandRackStepper();
      initializecommandrackstepper.reagentAnalysisPosition = ReagentAnalysisPosition;
      // The cast applies before the multiplication, so the fraction is dropped first. For example,
      // 12.7 becomes 12 and then 1200.
      initializecommandrackstepper.reagentLoadPosition = (uint)numericUpDownReagentLoadPosition.Value * 100;
      initializecommandrackstepper.reagentMixPosition = (uint)numericUpDownMixPosition.Value * WashSyringeSize;
      initializecommandrackstepper.vialLoadPosition = (uint)numericUpDownVialLoadPosition.Value * 100;
      initializecommandrackstepper.vialAnalysisPosition = VialAnalysisPosition;
      initializecommandrackstepper.vialLockPosition = VialLockPosition;
      DoRunCommand(initializecommandrackstepper);
      Cursor.Current = Cursors.Default;
      // Code 1999 adds a mismatch message on top of the normal CheckError handling.
      if (initializecommandrackstepper.errorcode == 1999)
        MessageBox.Show("MSP/DLL version mismatch!");
      CheckError(MILEDEX.Commands.Motors.DirectionXMotor, (ReturnCode)initializecommandrackstepper.errorcode, "Initialize command error");
      // The timer is enabled and "System initialized" is shown whatever the errorcode was.
      timer1.Enabled = true;
      MessageBox.Show("System initialized");
    }

    private void buttonCalibrate_Click(object sender, System.EventArgs e)
    {
      threadXZMotor = new Thread(XZ.Calibrate);
      threadXZMotor.Start();
    }

    private void btnMoveToSensor_Click(object sender, System.EventArgs e)
    {
      threadXZMotor = new Thread(XZ.MoveZCannula);
      threadXZMotor.Start();
    }

    private void buttonMoveToDefinedPosition_Click(object sender, System.EventArgs e)
    {
      // Indices 0–3 are the vial X positions from GoToVial, 28160 apart. Index 4 is the wash bin,
      // 5 the calibrator, and 6–10 are reagents 1–5, 58368 apart. Indices 11–24 are further fixed
      // positions. If SelectedIndex is -1 or above 24, aPos keeps its previous value and GoToX
      // still starts.
      switch (comboBoxDefinedPosition.SelectedIndex)
      {
        case 0:
          XZ.aPos = 1475840;
          break;
        case 1:
          XZ.aPos = 1447680;
          break;
        case 2:
          XZ.aPos = 1419520;
          break;
        case 3:
          XZ.aPos = 1391360;
          break;
        case 4:
          XZ.aPos = 1016320;
          break;
        case 5:
          XZ.aPos = 1177600;
          break;
        case 6:
          XZ.aPos = 1469440;
          break;
        case 7:
          XZ.aPos = 1411072;
          break;
        case 8:
          XZ.aPos = 1352704;
          break;
        case 9:
          XZ.aPos = 1294336;
          break;
        case 10:
          XZ.aPos = 1235968;
          break;
        case 11:
          XZ.aPos = 1109760;
          break;
        case 12:
          XZ.aPos = 1053440;
          break;
        case 13:
          XZ.aPos = 1363200;
          break;
        case 14:
          XZ.aPos = 1335040;
          break;
        case 15:
          XZ.aPos = 1306880;
          break;
        case 16:
          XZ.aPos = 1278720;
          break;
        case 17:
          XZ.aPos = 1250560;
          break;
        case 18:
          XZ.aPos = 1222400;
          break;
        case 19:
          XZ.aPos = 1194240;
          break;
        case 20:
          XZ.aPos = 1166080;
          break;
        case 21:
          XZ.aPos = 1137920;
          break;
        case 22:
          XZ.aPos = 1109760;
          break;
        case 23:
          XZ.aPos = 1081600;
          break;
        case 24:
          XZ.aPos = 1053440;
          break;
      }
      threadXZMotor = new Thread(XZ.GoToX);
      threadXZMotor.Start();
    }


    private void AddToLog(string s)
    {
      // The outer try catches any logging failure, including a failed CreateText, and shows it in
      // a message box instead of throwing.
      try
      {
        TextWriter tw;
        try
        {
          // Appending is tried first. If it throws, the file is created fresh.
          tw = File.AppendText(@"C:\PELNOVIK\MCU\logfile.txt");
        }
        catch
        {
          tw = File.CreateText(@"C:\PELNOVIK\MCU\logfile.txt");
        }
        try
        {
          // Non-empty lines get a date and time prefix. An empty string is written as a bare blank
          // line.
          if (s != "")
            s = DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString() + " " + s;
          tw.WriteLine(s);
        }
        finally
        {
          // The writer is closed even when WriteLine throws, so the file is not left open.
          tw.Close();
        }
      }
      catch (Exception e)
      {
        MessageBox.Show("Logfile error " + e.Message);
      }
    }


    /// <summary>
    /// Returns true only when a stop was requested. An error code alone is shown and logged but
    /// does not stop the sequence.
    /// </summary>
    private bool DoBreak(string commandName, TalnoVex.ReturnCode e)
    {
      if (e != ReturnCode.NO_ERROR)
      {
        labelTestError.Text = e.ToString();
        AddToLog("   " + commandName + ": " + e.ToString());
      }
      // Pending UI events are processed here, so a click during a running test can set
      // tryingToBreak before it is checked below.
      Application.DoEvents();
      Refresh();
      if (tryingToBreak)
      {
        // A stop request is consumed once: the flags and the button caption are reset before
        // returning true.
        tryingToBreak = false;
        isTesting = false;
        buttonSemkoTest.Text = "Test";
        return true;
      }
      return false;
    }

    public bool GoToVial(int aVial)
    {
      // Z is homed before any X move, so the cannula is raised before it travels sideways.
      if (DoBreak("GoToHomeZ in GoToVial", Semko.GoToHomeZ()))
        return false;
      bool OK = true;
      // Vial numbers outside 1–4 skip the X move, leave OK true, and lower the cannula at the
      // current X.
      switch (aVial)
      {
        case 1:
          OK = !DoBreak("GoToX vial 1", Semko.GoToX(1475840));
          break;
        case 2:
          OK = !DoBreak("GoToX vial 2", Semko.GoToX(1447680));
          break;
        case 3:
          OK = !DoBreak("GoToX vial 3", Semko.GoToX(1419520));
          break;
        case 4:
          OK = !DoBreak("GoToX vial 4", Semko.GoToX(1391360));
          break;
      }
      // OK becomes false only when DoBreak returned true, so this exit is always a requested stop.
      if (!OK)
        return false;
      if (DoBreak("MoveZCannula", Semko.MoveZCannula()))
        return false;
      // Vials are entered with a Z move of 13000, much shorter than the 106240 used for the wash
      // bin, reagents and calibrator.
      if (DoBreak("MoveZ into vial", Semko.MoveZ(13000)))
        return false;
      return true;
    }

    public bool GoToWashBin()
    {
      if (DoBreak("GoToHomeZ in GoToWashBin", Semko.GoToHomeZ()))
        return false;
      // XZ.aPos is also updated, so the threaded XZ controls share this target with the direct
      // Semko move.
      XZ.aPos = 1016320;
      if (DoBreak("GoToX in GoToWashBin", Semko.GoToX(1016320)))
        return false;
      if (DoBreak("MoveZCannula", Semko.MoveZCannula()))
        return false;
      if (DoBreak("MoveZ into wash bin", Semko.MoveZ(106240)))
        return false;
      return true;
    }

    public bool GoToReagent(int aReagent)
    {
      if (DoBreak("GoToHomeZ in GoToReagent", Semko.GoToHomeZ()))
        return false;
      bool OK = true;
      // Reagents 1–5 match defined positions 6–10. Any other number skips the X move, as in
      // GoToVial.
      switch (aReagent)
      {
        case 1:
          OK = !DoBreak("GoToX reagent 1", Semko.GoToX(1469440));
          break;
        case 2:
          OK = !DoBreak("GoToX reagent 2", Semko.GoToX(1411072));
          break;
        case 3:
          OK = !DoBreak("GoToX reagent 3", Semko.GoToX(1352704));
          break;
        case 4:
          OK = !DoBreak("GoToX reagent 4", Semko.GoToX(1294336));
          break;
        case 5:
          OK = !DoBreak("GoToX reagent 5", Semko.GoToX(1235968));
          break;
      }
      if (!OK)
        return false;
      if (DoBreak("MoveZCannula", Semko.MoveZCannula()))
        return false;
      if (DoBreak("MoveZ into reagent", Semko.MoveZ(106240)))
        return false;
      return true;
    }

    public bool GoToCalibrator()
    {
      if (DoBreak("GoToHomeZ in GoToCalibrator", Semko.GoToHomeZ()))
        return false;
      // This uses the same X value as btnGoToCalibrator and defined position 5.
      if (DoBreak("GoToX calibrator", Semko.GoToX(1177600)))
        return false;
      if (DoBreak("MoveZCannula", Semko.MoveZCannula()))
        return false;
      if (DoBreak("MoveZ into calibrator", Semko.MoveZ(106240)))
        return false;
      return true;
    }


    private void CannulaSensorTest()
    {
      // The caption changes to Stop and isTesting is set. Both are reset only inside DoBreak.
      buttonSemkoTest.Text = "Stop";
      buttonSemkoTest.Refresh();
      isTesting = true;
      // The cannula cycles through reagent 1, reagent 3 and the wash bin with no end condition of
      // its own. Each GoTo returns false only after DoBreak saw a stop request, and that call has
      // already reset isTesting and the button caption.
      do
      {
        if (!GoToReagent(1))
          return;
        if (!GoToReagent(3))
          return;
      } while (GoToWashBin());
    }
  }
}
