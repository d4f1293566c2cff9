/*
 * Control-sample injection that runs at the auto-controls priority. The second constructor also
 * sets the mmrc level and whether the min/max interval check applies. Execution is the base
 * class's, unchanged.
 */
using MILEDEX.Common;
using MILEDEX.CoreLibrary;
using MILEDEX.DeviceProxies;
using MILEDEX.Exceptions;

namespace MILEDEX.WorkPackages
{
   class AutoControlSampleInjectionWP : ControlSampleInjectionWP
   {
      internal CalibratorType theCalibratorType;

      internal AutoControlSampleInjectionWP()
      {
         Priority = PRIORITY_BASE_AutoControls;
      }

      internal AutoControlSampleInjectionWP(double ammrc_level, bool aMinMaxCheck)
      {
         Priority = PRIORITY_BASE_AutoControls;
         mmrc_level = ammrc_level;
         MinMaxInIntervalCheck = aMinMaxCheck;
      }

      protected override void DoExecute()
      {
         base.DoExecute();
      }
   }
}
