namespace MILEDEX.WinCEControls.SIP
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Drawing;
    using System.Globalization;

    public class SipControl : UserControl
    {
        #region Constants

        private const Bitmap NO_BACK_BUFFER = null;
        private const Graphics NO_BUFFER_GRAPHICS = null;
        #endregion

        #region Private fields
        private Bitmap backBuffer = NO_BACK_BUFFER;
        private Graphics bufferGraphics = NO_BUFFER_GRAPHICS;
        private readonly string InvalidInputChars = ":,+|;!`@#$%^&*~";
        private System.ComponentModel.IContainer components = null;
        #endregion


        #region Public properties

        /// <summary>
        /// Gets or sets the target text box of the keyboard. All modifications done by
        /// the keyboard are performed on this text box's text.
        /// </summary>
        public TextBox TargetTextBox
        {
            get { return this.targetTextBox; }
            set { this.targetTextBox = value; }
        }
        #endregion

        private TextBox targetTextBox;
        private KeyLayout keyLayout;
        private KeyLayout.ButtonLayout buttonLayout;
        public KeyLayout.ButtonLayout Layout
        {
            set
            {
                buttonLayout = value;
                this.SetLayout(buttonLayout);
            }
            get
            {
                return buttonLayout;
            }
        }

        private bool _blockInvalidInputChars = true;
        public bool BlockInvalidInputChars
        {
            get
            {
                return this._blockInvalidInputChars;
            }
            set
            {
                this._blockInvalidInputChars = value;
            }
        }

        public event EventHandler Enter;

        public SipControl()
        {
            InitializeComponent();
            this.keyLayout = new KeyLayout(this, KeyLayout.ButtonLayout.layoutUSInternational);
            this.SelectCulture(CultureInfo.CurrentUICulture.ThreeLetterWindowsLanguageName);
            this.BorderStyle = BorderStyle.None;
            // Set up for double buffering.
            ResizeBackBuffer();
        }

        public static KeyLayout.ButtonLayout GetButtonLayout(string threeLetterWindowsLanguageName)
        {
            switch (threeLetterWindowsLanguageName)
            {
                case "CZE":
                case "CES":
                case "CSY":
                case "DEL":
                    return KeyLayout.ButtonLayout.layoutCzech;
                case "DAN":
                    return KeyLayout.ButtonLayout.layoutDanish;
                case "DEU":
                    return KeyLayout.ButtonLayout.layoutGermanAustrian;
                case "ENU":
                case "ENG":
                case "DUT":
                    return KeyLayout.ButtonLayout.layoutUSInternational;
                case "FRA":
                    return KeyLayout.ButtonLayout.layoutFrench;
                case "GRE":
                case "ELL":
                case "ESV":
                    return KeyLayout.ButtonLayout.layoutGreek;
                case "NLD":
                    return KeyLayout.ButtonLayout.layoutDutch;
                case "ITA":
                    return KeyLayout.ButtonLayout.layoutItalian;
                case "NON":
                case "NOR":
                    return KeyLayout.ButtonLayout.layoutNorwegian;
                case "RUS":
                    return KeyLayout.ButtonLayout.layoutRussian;
                case "ESN":
                case "SPA":
                    return KeyLayout.ButtonLayout.layoutSpanish;
                case "SWE":
                case "SVE":
                case "SVF":
                    return KeyLayout.ButtonLayout.layoutSwedishFinnish;
                case "DEA":
                case "TUR":
                case "TRK":
                    return KeyLayout.ButtonLayout.layoutTurkish;
                case "NUM":
                    return KeyLayout.ButtonLayout.layoutNumeral;
                case "CLIA":
                    return KeyLayout.ButtonLayout.layoutCLIA;
                case "RON":
                case "ROM":
                case "RUM":
                    return KeyLayout.ButtonLayout.layoutRomanian;
                default:
                    return KeyLayout.ButtonLayout.layoutUSInternational;
            }
        }

        public void SelectCulture(string threeLetterWindowsLanguageName)
        {


            this.SetLayout(GetButtonLayout(threeLetterWindowsLanguageName));
        }


        /// <summary>
        /// Finalizer for our instance.
        /// </summary>
        ~SipControl()
        {
            if (backBuffer != NO_BACK_BUFFER)
                backBuffer.Dispose();
            if (bufferGraphics != NO_BUFFER_GRAPHICS)
                bufferGraphics.Dispose();
        }

        /// <summary>
        /// Resize our backbuffer to contain the correct amount of items.
        /// </summary>
        private void ResizeBackBuffer()
        {
            // Create our back buffer.
            if (backBuffer != NO_BACK_BUFFER)
                backBuffer.Dispose();
            backBuffer = new Bitmap(this.Width, this.Height);
            bufferGraphics = Graphics.FromImage(backBuffer);
        }


        #region Event Handling Routines

        /// <summary>
        /// Handles when we get a new character in our keyboard
        /// </summary>
        /// <param name="hitButton"></param>
        internal void KeyPressed(KeyButtonBase hitButton)
        {
            // We can only add text to the back buffer, which is really the edit control.
            if (TargetTextBox == null) return;

            if (hitButton is ModifierKeyButton)
                ModifierKeyButtonPressed(hitButton as ModifierKeyButton);
            else if (hitButton is KeyButton)
                KeyButtonPressed(hitButton as KeyButton);
            else if (hitButton is SpecialKeyButton)
                SpecialKeyButtonPressed(hitButton as SpecialKeyButton);
            else if (hitButton is KeySetChangeButton)
                KeySetChangeButtonPressed(hitButton as KeySetChangeButton);
        }

        /// <summary>
        /// Handle when a keyset change happens
        /// </summary>
        /// <param name="hitButton"></param>
        private void KeySetChangeButtonPressed(KeySetChangeButton hitButton)
        {
            // Adjust our layout
            this.keyLayout.Layout = hitButton.Layout;
            this.Invalidate();
        }

        public void SetLayout(KeyLayout.ButtonLayout buttonLayout)
        {
            if (this.keyLayout.Layout != buttonLayout)
            {
                this.keyLayout.Layout = buttonLayout;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Handle when a special key is hit
        /// </summary>
        /// <param name="hitButton"></param>
        private void SpecialKeyButtonPressed(SpecialKeyButton hitButton)
        {
            switch (hitButton.ButtonType)
            {
                case SpecialKeyButton.SpecialKeyType.sktBackspace:
                    int prevPos;
                    if (TargetTextBox.SelectionLength > 0)
                    {
                        prevPos = TargetTextBox.SelectionStart;
                        TargetTextBox.Text =
                            TargetTextBox.Text.Remove(TargetTextBox.SelectionStart,
                                                      TargetTextBox.SelectionLength);
                        TargetTextBox.SelectionStart = prevPos;
                    }
                    else
                    {
                        prevPos = TargetTextBox.SelectionStart - 1;
                        if (prevPos >= 0)
                        {
                            TargetTextBox.Text = TargetTextBox.Text.Remove(prevPos, 1);
                            TargetTextBox.SelectionStart = prevPos;
                        }
                        else
                        {
                            if (TargetTextBox is SIPTextBox)
                            {
                                SIPTextBox sipTB = TargetTextBox as SIPTextBox;
                                if (sipTB.LastControl != null)
                                {
                                    sipTB.LastControl.Focus();
                                    if (sipTB.LastControl is SIPTextBox)
                                        (sipTB.LastControl as SIPTextBox).SelectAll();
                                }

                            }
                        }
                    }
                    break;
                case SpecialKeyButton.SpecialKeyType.sktReturn:
                    if (Enter != null)
                        Enter(this, EventArgs.Empty);
                    break;
            }
        }

        private bool InsertionControl(TextBox target, string oldString, string newString, char newChar)
        {
            if (target is SIPNumericBox)
            {
                SIPNumericBox sipTB = target as SIPNumericBox;
                if (newString.Length > sipTB.MaxLength)
                    return false;
                if ((newChar == '.' || newChar == ',') && (oldString.IndexOf('.') > -1 || oldString.IndexOf(',') > -1))
                    return false;
            }
            else if (target is SIPTextBox)
            {

                SIPTextBox sipTB = target as SIPTextBox;
                if (newString.Length > sipTB.MaxLength)
                    return false;
                if (sipTB.FolderProof)
                {
                    if (newChar.ToString().IndexOfAny(SIPTextBox.InvalidFolderChars) == 0)
                        return false;
                }
                if (this.BlockInvalidInputChars)
                {
                    if (InvalidInputChars.IndexOf(newChar) > -1)
                        return false;
                }
            }
            return true;


        }


        private void KeyButtonPressed(KeyButton hitButton)
        {
            if (Char.IsControl(hitButton.ResultingString(keyLayout.CurrentModifiers), 0))
                throw new ApplicationException("not implemented");

            int selPos = TargetTextBox.SelectionStart;
            String text = hitButton.ResultingString(keyLayout.CurrentModifiers);
            String oldString = TargetTextBox.Text;
            if (TargetTextBox.SelectionLength > 0)
            {
                oldString = oldString.Remove(selPos, TargetTextBox.SelectionLength);
            }
            String newString = oldString.Insert(selPos, text);
            TextBox savedTarget = TargetTextBox;
            if (!InsertionControl(TargetTextBox, oldString, newString, text[0])) return;
            TargetTextBox.Text = newString;
            if (TargetTextBox == savedTarget)
                TargetTextBox.SelectionStart = selPos + text.Length;
        }

        private void ModifierKeyButtonPressed(ModifierKeyButton hitButton)
        {
            if (keyLayout.CurrentModifiers.Contains(hitButton.ModifierKey))
            {
                keyLayout.CurrentModifiers.Remove(hitButton.ModifierKey);
                hitButton.PressState = KeyButtonBase.KeyPressState.kpsUp;
            }
            else
                keyLayout.CurrentModifiers.Add(hitButton.ModifierKey);
            Invalidate();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            //----We override it to stop the flickering--
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            keyLayout.DoPaint(bufferGraphics, e.ClipRectangle);


            e.Graphics.DrawImage(backBuffer, 0, 0);
        }

        #endregion

        private void SipControl1_MouseDown(object sender, MouseEventArgs e)
        {
            Graphics tmpGraphics = this.CreateGraphics();
            keyLayout.DoMouseDown(tmpGraphics, e.X, e.Y);
        }

        private void SipControl1_MouseMove(object sender, MouseEventArgs e)
        {
            Graphics tmpGraphics = this.CreateGraphics();
            keyLayout.DoMouseMove(tmpGraphics, e.X, e.Y);
        }

        private void SipControl1_MouseUp(object sender, MouseEventArgs e)
        {
            Graphics tmpGraphics = this.CreateGraphics();
            keyLayout.DoMouseUp(tmpGraphics, e.X, e.Y);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            ResizeBackBuffer();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Name = "SipControl";
            this.Size = new Size(448, 198);
            this.MouseMove += new MouseEventHandler(this.SipControl1_MouseMove);
            this.MouseDown += new MouseEventHandler(this.SipControl1_MouseDown);
            this.MouseUp += new MouseEventHandler(this.SipControl1_MouseUp);
            this.ResumeLayout(false);
        }
    }
}
