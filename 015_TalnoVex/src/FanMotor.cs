/*
 * Drives a fan through the Pwm base on the "PWM1:" port. Create builds one shared instance and
 * opens and starts it once; DeInit stops and closes it.
 */
using System.IO.Ports;

namespace TalnoVex
{
    public class FanMotor : Pwm
    {
        static public FanMotor Obj;

        public static FanMotor Create()
        {
            // Later calls return the existing Obj without running Init again.
            if (Obj == null)
            {
                Obj = new FanMotor();
                Obj.Init();
            }
            return Obj;
        }

        public void Init()
        {
            this.Open(10, 0);
            this.Start();
        }
        public FanMotor() : base("PWM1:") { }

        public void DeInit()
        {
            Stop();
            Close();
        }
    }
}
