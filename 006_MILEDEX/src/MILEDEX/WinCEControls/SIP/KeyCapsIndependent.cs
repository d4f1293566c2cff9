using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;


namespace MILEDEX.WinCEControls.SIP
{
  /// <summary>
  /// A key button that will be in Upper Case or lower case Dependent on the shift but not on Capsmode and will thus not change 
  /// when Capsmode is changed.
  /// 
  /// For exampel the ";" has no concept of upper or lower case and will not be affected by capsmode.
  /// </summary>
  public class KeyCapsIndependent : KeyButton
  {
    public KeyCapsIndependent(Rectangle aBounds, char aKey, char anUpperKey)
      : base(aBounds, aKey, anUpperKey)
    {
    }

    protected override string GetButtonText(List<ModifierKey> currentModifiers)
    {
      // Only Shift selects UpperKey here, so caps mode leaves these keys unchanged. Other
      // modifiers in the list have no effect.
      if (currentModifiers.Contains(ModifierKey.ShiftKey) == true)
      {
        return this.UpperKey.ToString();
      }
      else
      {
        return this.Key.ToString();
      }
    }
  }
}
