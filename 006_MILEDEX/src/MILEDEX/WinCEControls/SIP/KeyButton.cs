/*
 * Holds a lower and an upper character for one key and shows the upper one when
 * KeyButtonBase.IsUpper returns true for the current modifiers, otherwise the lower one.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MILEDEX.WinCEControls.SIP
{
  /// <summary>
  /// A button that represent a letter or punctuation mark.
  /// </summary>
  public class KeyButton : KeyButtonBase
  {
    public char Key;
    public char UpperKey;

    /// <summary>
    /// Leaves both characters at their default '\0' until they are assigned.
    /// </summary>
    public KeyButton()
    {
    }

    public KeyButton(Rectangle aBounds, char aKey, char anUpperKey)
      : base(aBounds)
    {
      this.Key = aKey;
			this.UpperKey = anUpperKey;
    }

    protected override string GetButtonText(List<ModifierKey> currentModifiers)
    {
      if (KeyButtonBase.IsUpper(currentModifiers) == true)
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
