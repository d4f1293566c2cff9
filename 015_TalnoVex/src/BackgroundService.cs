/*
 * Create builds the shared instance on its first call and returns that same instance afterwards.
 * Constructing it subscribes Run, whose body is empty, to the ThreadRS232.Run1000 event.
 */
using Utility;

namespace TalnoVex
{
    public class BackgroundService
    {

        public static BackgroundService Obj = null;
        public static BackgroundService Create()
        {
            if (Obj == null)
            {
                Obj = new BackgroundService();
                Obj.Init();
            }
            return Obj;
        }

        private void Init()
        {
          
        }

        public void Run()
        {
        }

        
        public BackgroundService()
        {
            ThreadRS232.Run1000 += new GenericEventHandler(Run);
        }
    }
}
