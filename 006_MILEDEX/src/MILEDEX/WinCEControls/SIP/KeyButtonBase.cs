/*
 * Defines the abstract base for on-screen key buttons that hit-test a point, track press and
 * toggle state, and paint themselves. The public MouseDown, MouseAbandon, MouseUp and Paint
 * methods forward to protected virtual Do* methods, so subclasses change behaviour behind fixed
 * entry points. The list of current modifier keys passed to each call is handed to GetButtonText,
 * which subclasses override to choose the displayed text. A caller is expected to send MouseDown,
 * then either MouseUp or MouseAbandon.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;

namespace MILEDEX.WinCEControls.SIP
{
    /// <summary>
    /// XmlInclude lets XmlSerializer write and read these four subclasses where a KeyButtonBase is
    /// declared.
    /// </summary>
    [XmlInclude(typeof(KeyButton))]
    [XmlInclude(typeof(SpecialKeyButton))]
    [XmlInclude(typeof(KeySetChangeButton))]
    [XmlInclude(typeof(ModifierKeyButton))]
    [Serializable]
    public abstract class KeyButtonBase
    {
        public enum ButtonStyle:int
        {
            bsPushButton = 0,
            bsToggleButton = 1
        }

        public enum KeyPressState:int
        {
            kpsUp = 0,
            kpsPressed
        }

        /// <summary>
        /// When true, each release flips Pushed as a toggle would, and CombinationKeySequenceEnded
        /// clears it again.
        /// </summary>
        public bool CombinationKey = false;
        public KeyPressState PressState = KeyButtonBase.KeyPressState.kpsUp;

        internal static bool IsUpper(List<ModifierKey> modKeys)
        {
            // XOR makes the result upper only when exactly one of Shift and CapsLock is held.
            // Shift with CapsLock on gives false, as does neither.
            return (modKeys.Contains(ModifierKey.ShiftKey) ^ modKeys.Contains(ModifierKey.CapsLock));
        }

        #region properties
        public bool Enabled = true;

        public Rectangle Bounds { get; set; }
        public ButtonStyle Style { get; set; }

        /// <summary>
        /// Not serialized, so a deserialized button always starts unpushed.
        /// </summary>
        [XmlIgnore]
        public bool Pushed { get; set; }
        #endregion

        #region constructors
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor. Style then keeps its default
        /// value 0, which is bsPushButton.
        /// </summary>
        public KeyButtonBase() { }

        protected KeyButtonBase(Rectangle aBounds)
        {
            this.Bounds = aBounds;
            this.Style = KeyButtonBase.ButtonStyle.bsPushButton;
        }
        #endregion

        #region methods
        protected virtual string GetButtonText(List<ModifierKey> currentModifiers)
        {
            return "";
        }

        public virtual void CombinationKeySequenceEnded()
        {
            // Only combination keys are released here. Toggle-style buttons keep their Pushed
            // state.
            if (this.CombinationKey && this.Pushed)
                this.Pushed = false;
        }

        public bool Hit(Point pt)
        {
            // A disabled button never reports a hit, so it can't receive input.
            if (this.Enabled)
                return this.Bounds.Contains(pt);
            else
                return false;
        }

        public bool Hit(int x, int y)
        {
            if (this.Enabled)
                return this.Bounds.Contains(x, y);
            else
                return false;
        }

        protected virtual void DoMouseDown(List<ModifierKey> currentModifiers)
        {
            this.PressState = KeyPressState.kpsPressed;
        }

        public void MouseDown(List<ModifierKey> currentModifiers)
        {
            DoMouseDown(currentModifiers);
        }

        protected virtual void DoMouseAbandon(List<ModifierKey> currentModifiers)
        {
            // Abandoning clears the pressed look without the toggle that MouseUp performs.
            this.PressState = KeyPressState.kpsUp;
        }

        public void MouseAbandon(List<ModifierKey> currentModifiers)
        {
            DoMouseAbandon(currentModifiers);
        }

        protected virtual void DoMouseUp(List<ModifierKey> currentModifiers)
        {
            this.PressState = KeyPressState.kpsUp;

            // Push buttons show feedback only through PressState. Toggle and combination keys flip
            // Pushed on each complete release.
            if ((this.Style == ButtonStyle.bsToggleButton) || this.CombinationKey)
                this.Pushed = !this.Pushed;
        }

        public void MouseUp(List<ModifierKey> currentModifiers)
        {
            DoMouseUp(currentModifiers);
        }

        protected virtual void DoPaint(Graphics canvas, Rectangle clipRect, List<ModifierKey> currentModifiers, Font aFont, bool IsBackSpace)
        {
            Rectangle lcl = new Rectangle(this.Bounds.X, this.Bounds.Y, this.Bounds.Width, this.Bounds.Height);
            // Bounds (10,20,40,30) become (11,21,39,29), leaving the top and left pixel edges
            // unpainted.
            lcl.Height -= 1;
            lcl.Width -= 1;
            lcl.Offset(1, 1);

            // Pushed or pressed wins over the enabled and disabled colours.
            if ((this.Pushed) || (this.PressState == KeyPressState.kpsPressed))
                canvas.FillRectangle(new SolidBrush(Color.LightYellow), lcl);
            else if (this.Enabled)
                canvas.FillRectangle(new SolidBrush(Color.LightGray), lcl);
            else
                canvas.FillRectangle(new SolidBrush(Color.DarkGray), lcl);

            canvas.DrawRectangle(new Pen(Color.Black), lcl);

            // The text and arrow are placed against the full bounds, not the inset rectangle.
            lcl = this.Bounds;
            string s = GetButtonText(currentModifiers);
            Brush b;

            if (this.Enabled)
                b = new SolidBrush(Color.Black);
            else
                b = new SolidBrush(Color.DarkGray);

            if (IsBackSpace)
            {
                // The arrow points left, with its tip at (X+9, Y+21) and its tail at X+37. These
                // are fixed pixel offsets that do not scale with the button size.
                Point[] arrowPoints = { 
					        new Point(lcl.X + 9, lcl.Y + 21),
					        new Point(lcl.X + 17, lcl.Y + 29),
					        new Point(lcl.X + 17, lcl.Y + 23),
					        new Point(lcl.X + 37, lcl.Y + 23),
					        new Point(lcl.X + 37, lcl.Y + 21),
					        new Point(lcl.X + 17, lcl.Y + 21),
					        new Point(lcl.X + 17, lcl.Y + 13) };

                canvas.FillPolygon(b, arrowPoints);
            }
            else
            {
                Size aSize = canvas.MeasureString(s, aFont).ToSize();
                // This centres the text. A width of 40 with text 20 wide shifts it right by
                // (40-20)/2 = 10.
                lcl.Offset((lcl.Width - aSize.Width) / 2, (lcl.Height - aSize.Height) / 2);
                canvas.DrawString(s, aFont, b, lcl);
            }

        }

        public virtual void Paint(Graphics canvas, Rectangle clipRect, List<ModifierKey> currentModifiers, Font aFont, bool IsBackSpace)
        {
            DoPaint(canvas, clipRect, currentModifiers, aFont, IsBackSpace);
        }

        public virtual void Paint(Graphics canvas, Rectangle clipRect, List<ModifierKey> currentModifiers, Font aFont)
        {
            DoPaint(canvas, clipRect, currentModifiers, aFont, false);
        }

        public string ResultingString(List<ModifierKey> modKeys)
        {
            // This returns the same text that is painted, taken from GetButtonText.
            return GetButtonText(modKeys);
        }

        protected virtual string GetResultingString(List<ModifierKey> modKeys)
        {
            return "";
        }
        #endregion
    }
}
