/*
 * Plain settings holder for one stepper motor: speed and ramp limits, homing timeouts, position
 * limits and home position, and an encoder conversion factor and allowed position difference. The
 * constructor sets Checked to false, and nothing here validates the values.
 */
using System;

namespace TalnoVex
{
    public class StepperConfig
    {
        public Boolean Checked
        { get; set; }

        public int MAX_MOTOR_SPEED
        { get; set; }

        public int MIN_MOTOR_SPEED
        { get; set; }

        public int MAX_MOTOR_RAMP
        { get; set; }

        public int MIN_MOTOR_RAMP
        { get; set; }

        public int STEP_HOME_TIMEOUT
        { get; set; }

        public int GOTO_HOME_TIMEOUT
        { get; set; }

        public int MAX_POSITION
        { get; set; }

        public int MIN_POSITION
        { get; set; }

        public int HOME_POSITION
        { get; set; }

        public double ENCODER_TRANSF_FAC
        { get; set; }

        public int ENCODER_POS_DIFF
        { get; set; }
        

        public StepperConfig()
        {
            this.Checked = false;
        }

    }
}
