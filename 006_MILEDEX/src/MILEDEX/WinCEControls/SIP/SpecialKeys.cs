/*
 * Three on-screen keyboard keys that keep a fixed caption: each returns its own Text from
 * GetButtonText, whatever modifiers are active. SpecialKeyButton also overrides Paint and hands
 * the base DoPaint a flag that is set only for Backspace. ModifierKeyButton holds the ModifierKey
 * it stands for, and KeySetChangeButton holds the layout it switches to.
 */
using System.Collections.Generic;
using System.Drawing;

namespace MILEDEX.WinCEControls.SIP
{
    public enum ModifierKey
    {
        ShiftKey,
        CapsLock
    }

    /// <summary>
    /// A key that carries its own caption: Backspace (drawn as an arrow) or Return.
    /// </summary>
    public class SpecialKeyButton : KeyButtonBase
    {
        public enum SpecialKeyType
        {
            sktBackspace,
            sktReturn
        }

        public SpecialKeyType ButtonType;
        public string Text;

        /// <summary>
        /// With no arguments, Text stays null and ButtonType is sktBackspace, the enum's first
        /// member.
        /// </summary>
        public SpecialKeyButton()
        {
        }

        public SpecialKeyButton(Rectangle aBounds, string aText, SpecialKeyType aType)
            : base(aBounds)
        {
            this.Text = aText;
            this.ButtonType = aType;
        }

        /// <summary>
        /// The modifiers are ignored, so Shift or Caps Lock never changes this caption.
        /// </summary>
        protected override string GetButtonText(List<ModifierKey> currentModifiers)
        {
            return this.Text;
        }

        public override void Paint(Graphics canvas, Rectangle clipRect, List<ModifierKey> currentModifiers, Font aFont)
        {
            // The last argument is true only for sktBackspace, so a Return key is drawn with it
            // false.
            DoPaint(canvas, clipRect, currentModifiers, aFont, this.ButtonType == SpecialKeyType.sktBackspace);
        }
    }

    /// <summary>
    /// Shift or Caps Lock; the keyboard adds its modifier to the current ones.
    /// </summary>
    public class ModifierKeyButton : KeyButtonBase
    {
        public ModifierKey ModifierKey;
        public string Text;

        /// <summary>
        /// With no arguments, ModifierKey is ShiftKey, the enum's first member, and Text stays
        /// null.
        /// </summary>
        public ModifierKeyButton()
        {
        }

        public ModifierKeyButton(Rectangle aBounds, ModifierKey aModifierKey, string aText)
            : base(aBounds)
        {
            this.ModifierKey = aModifierKey;
            this.Text = aText;
        }

        protected override string GetButtonText(List<ModifierKey> currentModifiers)
        {
            return this.Text;
        }
    }

    /// <summary>
    /// A key that switches the keyboard to another key set (Layout).
    /// </summary>
    public class KeySetChangeButton : KeyButtonBase
    {
        public KeyLayout.ButtonLayout Layout;
        public string Text;

        /// <summary>
        /// With no arguments, Layout keeps its default value and Text stays null.
        /// </summary>
        public KeySetChangeButton()
        {
        }

        public KeySetChangeButton(Rectangle aBounds, KeyLayout.ButtonLayout aLayout, string aText)
            : base(aBounds)
        {
            this.Layout = aLayout;
            this.Text = aText;
        }

        protected override string GetButtonText(List<ModifierKey> currentModifiers)
        {
            return this.Text;
        }
    }
}
