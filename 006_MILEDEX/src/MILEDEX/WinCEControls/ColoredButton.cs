/*
 * Draws a push button entirely by hand and adds keypad-style behaviour to a plain Control. OnPaint
 * builds each frame in a reused off-screen bitmap: background, optional normal or pressed image,
 * an up or down arrow, and one- or two-line text. It copies that bitmap to the screen and then
 * adds bevel and focus lines for the Image style. One Forms timer does two jobs: while Blink is
 * nonzero each tick toggles a marked state that paints as pressed, and while the mouse holds a
 * RepeatKey button each tick fires several clicks that grow with hold time. Tab and Shift+Tab walk
 * a chain built from NextControl links, skipping hidden or disabled controls, and TryAction maps a
 * caption letter, Enter or Escape onto focus or a click.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using Microsoft.WindowsCE.Forms;

namespace MILEDEX.WinCEControls
{
	/// <summary>
	/// Colored button Control. Can be situated  in a user control
	/// Written 01/08/03
	/// </summary>
	public class ColoredButton : System.Windows.Forms.Control
	{
		// Vars/Subs for capturing the mouse
        private bool pressed = false;
        /// <summary>
        /// Pressed state seen at the previous timer tick; timer_Tick repeats clicks only when the
        /// button was pressed at that check and still is, then copies pressed here.
        /// </summary>
        private bool lastPressed = false;
		   
		// Off screen drawing bitmap
		private Bitmap m_bmpOffscreen;
		// Transparency flag and style vars
        private bool _transparent;
		/// <summary>
		/// Compared only against Image, which enables the bevel, pressed border and focus frame,
		/// and OnlyText, which clears both images in the setter.
		/// </summary>
		private DrawStyleEnum _drawStyle;

		// Navigation controls
        private Control _lastControl = null;
        /// <summary>
        /// When set, OnPaint splits a caption that is too wide for the button over two lines.
        /// </summary>
        private bool _multipleLines = false;
        /// <summary>
        /// When Transparent is on, this control's BackColor is used for the background ahead of the
        /// parent's.
        /// </summary>
        private Control _backColorControl = null;
        /// <summary>
        /// Forward link of the Tab chain; predecessors are not stored but found by scanning for the
        /// control whose NextControl points here.
        /// </summary>
        private Control _nextControl = null;
        /// <summary>
        /// Time of the mouse press that started repeat; timer_Tick adds one extra click per tick
        /// once each of the first, second and third seconds after it has passed. Holds
        /// DateTime.MaxValue until the first press with RepeatKey set.
        /// </summary>
        private System.DateTime startRepeat = System.DateTime.MaxValue;
        /// <summary>
        /// On by default, so a held button clicks repeatedly unless this is cleared.
        /// </summary>
        private bool _repeatKey = true;
        /// <summary>
        /// Chooses which arrow OnPaint draws and which key TryAction answers to.
        /// </summary>
        private KeyType _type;
        private System.Drawing.Image _normalImage;
        private System.Drawing.Image _pressedImage;

        /// <summary>
        /// Draw the button over the background of its parent or back color control
        /// </summary>
        public bool Transparent
        {
            get { return _transparent; }
            set
            {
                // No repaint here; the new setting shows on the next paint.
                _transparent = value;
            }
        }
        /// <summary>
        /// Drawing style for button
        /// </summary>
        public DrawStyleEnum DrawStyle
        {
            get
            {
                return _drawStyle;
            }
            set
            {
                _drawStyle = value;
                // Switching to OnlyText drops both images, so returning to Image later needs them
                // assigned again.
                if (_drawStyle == DrawStyleEnum.OnlyText)
                {
                    NormalImage = null;
                    PressedImage = null;
                }
            }
        }

        /// <summary>
        /// The Previous button in tabbing order to this button.
        /// </summary>
        public Control LastControl
        {
            get { return _lastControl; }
            set { _lastControl = value; }
        }
        /// <summary>
        /// Show text in more than one line
        /// </summary>
        public bool MultipleLines
        {
            get { return _multipleLines; }
            set
            {
                // Repaints only on an actual change.
                if (_multipleLines != value)
                {
                    _multipleLines = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// A button or image that will be the background for transparent buttons
        /// </summary>
        public Control BackColorControl
        {
            get { return _backColorControl; }
            set { _backColorControl = value; }
        }
        /// <summary>
        /// The next button in tabbing order to this button.
        /// </summary>
        public Control NextControl
        {
            get { return _nextControl; }
            set { _nextControl = value; }
        }

        /// <summary>
        /// Should this key repeat on a key down
        /// </summary>
        public bool RepeatKey
        {
            get { return _repeatKey; }
            set { _repeatKey = value; }
        }
        public KeyType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// Centered in the client area by OnPaint; setting it does not repaint. When Transparent is
        /// on, its bottom-right pixel sets the see-through colour.
        /// </summary>
        public System.Drawing.Image NormalImage
        {
            get { return _normalImage; }
            set { _normalImage = value; }
        }
        /// <summary>
        /// Drawn only when NormalImage is also set, stretched into the normal image's rectangle and
        /// shifted one pixel down and right. Without it, a pressed Image-style button is shown by a
        /// sunken bevel instead.
        /// </summary>
        public System.Drawing.Image PressedImage
        {
            get { return _pressedImage; }
            set { _pressedImage = value; }
        }

        /// <summary>
        /// Shared by every instance; nothing in this class reads these fields itself.
        /// </summary>
        public static Bitmap BtnArrowDown;
        public static Bitmap BtnArrowDownPressed;
        public static Bitmap BtnArrowUp;
        public static Bitmap BtnArrowUpPressed;
        public static Bitmap BtnArrowRight;
        public static Bitmap BtnArrowRightPressed;
        public static Bitmap BtnArrowLeft;
        public static Bitmap BtnArrowLeftPressed;
        public static Bitmap BtnArrowLeftSmall;
        public static Bitmap BtnArrowLeftPressedSmall;
        public static Bitmap BtnArrowRightSmall;
        public static Bitmap BtnArrowRightPressedSmall;
        public static Bitmap BtnNormal;
        public static Bitmap BtnNormalPressed;
        public static Bitmap BtnLarge;
        public static Bitmap BtnLargePressed;
        public static Bitmap BtnSmall;
        public static Bitmap BtnSmallPressed;

        /// <summary>
        /// Blink phase, flipped on every tick while Blink is nonzero; OnPaint draws the marked
        /// phase like a press.
        /// </summary>
        private bool _buttonIsMarked = false;
        /// <summary>
        /// Blink value saved at mouse down on a RepeatKey button and restored at mouse up, because
        /// key repeat needs the same timer.
        /// </summary>
        private int _backupBlink = 0;

        private int _blink;

        /// <summary>
        /// Blink interval in milliseconds; zero means no blinking.
        /// </summary>
        public int Blink
        {
            get
            {
                return _blink;
            }
            set
            {
                if (_blink != value)
                {
                    _blink = value;
                    // Zero disables the shared timer, which also ends any running key repeat, and
                    // clears a press left showing by the blink phase.
                    if (_blink == 0)
                    {
                        if (timer != null)
                        {
                            timer.Enabled = false;
                            if (this.pressed)
                            {
                                pressed = false;
                                Invalidate();
                            }
                        }

                    }
                    else
                    {
                        // A nonzero value reuses the timer at that interval; for example 300
                        // toggles the marked phase every 300 ms.
                        timer.Interval = _blink;
                        timer.Enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Finds the previous stop in the Tab chain, meaning the control whose NextControl is
        /// aControl, or returns null. A control inside a SIPNumUpDown is replaced by that composite
        /// first. The search starts at aControl's parent and climbs one level when that parent is
        /// not a Form, so for a button in a Panel on a Form it scans the Form. The first
        /// SIPNumUpDown, SIPTextBox or ColoredButton that links to aControl wins.
        /// </summary>
        private Control GetLastControl(Control aControl)
        {
            if (aControl.Parent is SIPNumUpDown)
            {
                aControl = aControl.Parent;
            }
            Control parent = aControl.Parent;
            if (!(parent is Form))
            {
                parent = parent.Parent;
            }
            if (parent is Form || parent is Panel)
            {
                foreach (Control Item in parent.Controls)
                {
                    if (Item is SIPNumUpDown  && aControl.Equals(((SIPNumUpDown)Item).NextControl))
                    {
                        return Item;
                    }
                    else if (Item is SIPTextBox)
                    {
                        if (aControl.Equals(((SIPTextBox)Item).NextControl))
                        {
                            return Item;
                        }
                    }
                    else if (Item is ColoredButton )
                    {
                        if (aControl.Equals(((ColoredButton)Item).NextControl))
                        {
                            return Item;
                        }
                    }
                    // Children are searched one level deep, which covers controls placed inside a
                    // Panel of the scanned container.
                    foreach (Control Item2 in Item.Controls)
                    {
                        if (Item2 is SIPNumUpDown && aControl.Equals(((SIPNumUpDown)Item2).NextControl))
                        {
                            return Item2;
                        }
                        else if (Item2 is SIPTextBox)
                        {
                            if (aControl.Equals(((SIPTextBox)Item2).NextControl))
                            {
                                return Item2;
                            }
                        }
                        else if (Item2 is ColoredButton)
                        {
                            if (aControl.Equals(((ColoredButton)Item2).NextControl))
                            {
                                return Item2;
                            }
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Reads the forward link of a SIPTextBox or ColoredButton; any other type, SIPNumUpDown
        /// included, yields null and ends a Tab walk.
        /// </summary>
        private Control GetNextControl(Control aControl)
        {
            Control nextCont = null;
            if (aControl is SIPTextBox)
            {
                nextCont = ((SIPTextBox)aControl).NextControl;
            }
            else if (aControl is ColoredButton)
            {
                nextCont = ((ColoredButton)aControl).NextControl;
            }
            return nextCont;
        }

        /// <summary>
        /// Walks backward from this button to the nearest visible, enabled predecessor, returning
        /// null if the chain ends and this button if the walk reaches it. Example: with A linking
        /// to B and B to this button, B hidden, B is skipped and A is returned if it is available.
        /// </summary>
        private Control LastAvailableControl()
        {
            Control lastCont = GetLastControl(this);
            Control lastVisibleCont = null;
            if (lastCont == null)
            {
                return null;
            }
            if (this.Equals(lastCont))
            {
                return lastCont;
            }
            // The first unavailable candidate is remembered so that a loop back to it can be
            // detected below.
            if (!lastCont.Visible || !lastCont.Enabled)
            {
                lastVisibleCont = lastCont;
            }

            while (!lastCont.Visible || !lastCont.Enabled)
            {
                lastCont = GetLastControl(lastCont);
                if (lastCont == null)
                {
                    return null;
                }
                if (this.Equals(lastCont))
                {
                    return lastCont;
                }
                // Coming back to the first skipped control means the loop holds no available
                // control, so focus stays on this button.
                if (lastVisibleCont != null && lastVisibleCont.Equals(lastCont))
                {
                    return this;
                }
            }
            return lastCont;

        }

        /// <summary>
        /// Same walk as LastAvailableControl but forward from aControl through NextControl links;
        /// when it loops back to aControl or to the first skipped control, aControl is returned.
        /// </summary>
        private Control NextAvailableControl(Control aControl)
        {
            Control nextCont = GetNextControl(aControl);
            Control nextVisibleCont = null;
            if (nextCont == null)
            {
                return null;
            }
            if (aControl.Equals(nextCont))
            {
                return nextCont;
            }
            if (!nextCont.Visible || !nextCont.Enabled)
            {
                nextVisibleCont = nextCont;
            }

            while (!nextCont.Visible || !nextCont.Enabled)
            {
                nextCont = GetNextControl(nextCont);
                if (nextCont == null)
                {
                    return null;
                }
                if (aControl.Equals(nextCont))
                {
                    return nextCont;
                }
                if (nextVisibleCont != null && nextVisibleCont.Equals(nextCont))
                {
                    return aControl;
                }
            }
            return nextCont;
        }


        /// <summary>
        /// Space clicks the button while it is enabled. Any other key code is forwarded as a
        /// character to the owning Form, found directly or through a Panel parent.
        /// </summary>
        protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
        {
            // Key code 32 is Space.
            int keyUpCode = e.KeyValue;
            if (keyUpCode == 32)
            {
                if (Enabled)
                {
                    DoClick();
                }
            }
            else if (Parent is Form)
            {
                // A zero key code sends nothing.
                if (keyUpCode != 0)
                {
                    SendKeys.theForm = (Form)this.Parent;
                    SendKeys.Send(((char)keyUpCode).ToString());
                }
            }
            else if (Parent is Panel && Parent.Parent is Form )
            {
                // Only one Panel level is handled; a button nested deeper forwards nothing.
                if (keyUpCode != 0)
                {
                    SendKeys.theForm = (Form)this.Parent.Parent;
                    SendKeys.Send(((char)keyUpCode).ToString());
                }
            }
        }

        /// <summary>
        /// Tab (key code 9) moves focus on key up: Shift+Tab to the nearest available predecessor,
        /// plain Tab to the nearest available successor. A text box that receives focus gets its
        /// whole content selected.
        /// </summary>
        protected override void OnKeyUp(System.Windows.Forms.KeyEventArgs e)
        {
            base.OnKeyUp(e);
            if (e.KeyValue == 9)
            {
                Control lastCont = null;

                if (e.Shift)
                {
                    lastCont = LastAvailableControl();
                    if (lastCont != null)
                    {
                        lastCont.Focus();
                        if (lastCont is TextBox)
                        {
                            ((TextBox)lastCont).SelectAll();
                        }
                    }
                }
                else
                {
                    Control nextCont = NextAvailableControl(this);
                    if (nextCont != null)
                    {
                        nextCont.Focus();
                        if (nextCont is TextBox)
                        {
                            // A SIPTextBox or ColoredButton reached by Tab gets this button as its
                            // LastControl, recording where focus came from.
                            if (nextCont is SIPTextBox)
                            {
                                ((SIPTextBox)nextCont).LastControl = this;
                            }
                            ((TextBox)nextCont).SelectAll();
                        }
                        if (nextCont is ColoredButton)
                        {
                            ((ColoredButton)nextCont).LastControl = this;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Empty and without a base call, so KeyPress handlers attached to this button are not
        /// raised.
        /// </summary>
        protected override void OnKeyPress(System.Windows.Forms.KeyPressEventArgs e)
        {
        }
        protected override void OnClick(System.EventArgs e)
        {
            // Any click, including DoClick, TryAction and the timer's repeat clicks, stops
            // blinking.
            this.Blink = 0;
            base.OnClick(e);
        }
        protected override void OnLostFocus(System.EventArgs e)
        {
            // Repaints so the focus frame drawn in Image style goes away.
            Invalidate();
        }
        protected override void OnGotFocus(System.EventArgs e)
        {
            
            // A hidden or disabled button passes focus to the next available control in its chain
            // and skips the base handler, so its GotFocus event is not raised.
            if (!this.Visible || !this.Enabled)
            {
                Control nextCont = NextAvailableControl(this);
                if (nextCont != null)
                {
                    nextCont.Focus();
                }
            }
            else
            {
                base.OnGotFocus(e);
            }
            // Repaints in both cases to add or remove the focus frame.
            Invalidate();
        }
        protected override void OnResize(EventArgs e)
        {
            // Repaints at the new size; the off-screen bitmap keeps the size it had at the first
            // paint.
            Invalidate();
            base.OnResize(e);
        }
        protected override void OnTextChanged(EventArgs e)
        {
            Invalidate();
            base.OnTextChanged(e);
        }
        protected override void OnEnabledChanged(EventArgs e)
        {
            // Repaints so the text colour switches between ForeColor and gray.
            Invalidate();
            base.OnEnabledChanged(e);
        }

        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            // The pressed flag drives both the sunken drawing and the timer's repeat check.
            pressed = true;
            // The blink value is saved and stopped because key repeat needs the same timer ticking
            // at 500 ms; OnMouseUp restores it.
            if (RepeatKey)
            {
                this._backupBlink = this.Blink;
                this.Blink = 0;
                timer.Interval = 500;
                timer.Enabled = true;
                startRepeat = System.DateTime.Now;
            }

            //Click-sound
            Sound.PlayClick();
            // Focus is requested through BeginInvoke, so it runs after this mouse-down handling
            // has returned.
            this.BeginInvoke(new InvokeDelegate(Focus));
            
            Invalidate();
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            // Ending the press disables the timer and restores the saved blink, which re-enables
            // the timer only when that value was nonzero.
            pressed = false;
            if (RepeatKey )
            {
                if (timer != null)
                    timer.Enabled = false;
                this.Blink = this._backupBlink;
            }
            Invalidate();
            
            base.OnMouseUp(e);
        }
        
        public void DoClick()
        {
            // Goes through OnClick, so blinking stops and Click handlers run just as for a tap.
            this.OnClick(System.EventArgs.Empty);
        }
        
        // Timer for blinking and key repeat
		private	System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Create a new ColoredButton.
        /// </summary>
		public ColoredButton()
		{
            InitializeComponent();

            // The timer starts enabled at 500 ms; its ticks draw and click nothing until Blink is
            // set or the button is held.
            timer.Interval = 500;
            timer.Tick += new System.EventHandler(timer_Tick);
            timer.Enabled = true;

		}
        /// <summary>
        /// Used for keyboard shortcuts. A key matching the first letter of the caption, compared
        /// without case, focuses the button. It returns false if the button is unavailable or
        /// already focused. Enter clicks an OKKey and Escape clicks a Cancel or Close key. In both
        /// cases the key counts as handled even when the button is hidden or disabled.
        /// </summary>
        public bool TryAction(char c)
        {
            // An empty caption never matches, because c always gives a one-character string.
            if (this.Text.ToUpper().StartsWith(c.ToString().ToUpper()))
            {
                if (this.Visible && this.Enabled)
                {
                    if (this.Focused)
                    {
                        return false;
                    }
                    this.Focus();
                    return true;
                }
                else
                {
                    return false;
                }
            }
            // The shortcut test above runs first, so these branches apply only when c is not the
            // caption's first letter.
            if (c == (char)13 && this.Type == KeyType.OK)
            {
                if (this.Visible && this.Enabled)
                {
                    this.DoClick();
                }
                return true;
            }
            else if (c == (char)27 &&
                (this.Type == KeyType.Cancel ||
                this.Type == KeyType.CloseKey))
            {
                if (this.Visible && this.Enabled)
                {
                    this.DoClick();
                }
                return true;
            }
            return false;
        }

        // Prevent default background erasing
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        // Main drawing of the button , if you think its complicated then
        // you should probably change it.    
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs pe)
        {
            // The bitmap is created on the first paint at the size then current and reused
            // afterwards. Each frame is composed in it and copied to the screen in one draw, so
            // the screen receives one finished image per paint.
            if (m_bmpOffscreen == null)
            {
                m_bmpOffscreen = new Bitmap(Width, Height);
            }
            Graphics g = Graphics.FromImage(m_bmpOffscreen);

            

            // Get the background drawn in
            if (Transparent == true)
            {
                // For a transparent button the background colour comes from BackColorControl
                // first, then the parent, then this control.
                if (_backColorControl != null)
                {
                    g.Clear(_backColorControl.BackColor);
                }
                else if (Parent != null)
                {
                    g.Clear(Parent.BackColor);
                }
                else
                {
                    g.Clear(BackColor);
                }
                
            }
            else
            {
                g.Clear(BackColor);
            }

            
            // This uses the Pressed colouring in "drawing" modes
            Brush b;
            if (pressed == false)
            {
                b = new SolidBrush(BackColor);
            }
            else
            {
                b = new SolidBrush(BackColor);
            }

            Rectangle r;
            System.Drawing.Imaging.ImageAttributes imageAttr = new System.Drawing.Imaging.ImageAttributes();
            Color transparentColor;
            // With Transparent and a normal image, the colour of the image's bottom-right pixel
            // becomes a colour key, so pixels of exactly that colour are skipped when the image is
            // drawn. The same attributes are used for the final copy to the screen, so that colour
            // is skipped there too and the pixels already on screen show through.
            if (_transparent && _normalImage != null)
            {
                System.Drawing.Bitmap bmtemp = new System.Drawing.Bitmap(_normalImage);
                transparentColor = bmtemp.GetPixel(_normalImage.Width - 1, _normalImage.Height - 1);
                imageAttr.SetColorKey(
                   transparentColor,
                   transparentColor);
            }
            
            
            if (_normalImage != null)
            {
                // Centers the image; a 120x48 button with a 100x40 image gives startx 10 and
                // starty 4. An image larger than the button gets negative offsets and is cropped.
                int startx = (Width - _normalImage.Width) / 2;
                int starty = (Height - _normalImage.Height) / 2;
                // A press or the marked blink phase draws the image one pixel down and right so
                // that it looks pushed in.
                if (pressed || (_blink > 0 && _buttonIsMarked))
                {
                    if (_pressedImage != null)
                    {
                        r = new System.Drawing.Rectangle(startx+1, starty+1, _normalImage.Width, _normalImage.Height);
                        g.DrawImage(_pressedImage, r, 0, 0, _pressedImage.Width, _pressedImage.Height, System.Drawing.GraphicsUnit.Pixel, imageAttr);
                    }
                    else
                    {
                        r = new System.Drawing.Rectangle(startx+1, starty+1, _normalImage.Width, _normalImage.Height);
                        g.DrawImage(_normalImage, r, 0, 0, _normalImage.Width, _normalImage.Height, System.Drawing.GraphicsUnit.Pixel, imageAttr);
                    }
                }
                else
                {
                    r = new System.Drawing.Rectangle(startx, starty, _normalImage.Width, _normalImage.Height);
                    g.DrawImage(_normalImage, r, 0, 0, _normalImage.Width, _normalImage.Height, System.Drawing.GraphicsUnit.Pixel, imageAttr);
                }
            }
            
            
            


            // sink moves the arrow one pixel down and right while pressed, matching the offset of
            // the image and text.
            int sink = 0;
            Brush bbkarrows;
            if (pressed)
                sink = 1;


            // Only UpKey and DownKey draw a shape; other key types draw no arrow.
            switch (_type)
            {
                case KeyType.UpKey:
                    // Upward triangle spanning a quarter to three quarters of the width; with
                    // integer division a 120x48 button gives points (30,38), (60,16) and (90,38).
                    System.Drawing.Point[] points = new System.Drawing.Point[]
                    {
                        new System.Drawing.Point(Width/4+sink,Height*4/5+sink),
                        new System.Drawing.Point(Width/2+sink,Height/3+sink),
                        new System.Drawing.Point(Width*3/4+sink,Height*4/5+sink)
                    };
                    bbkarrows = new SolidBrush(ForeColor);
                    g.FillPolygon(bbkarrows,points);
                    break;
                case KeyType.DownKey:
                    // Mirror triangle pointing down; on 120x48 the points are (30,9), (60,32) and
                    // (90,9).
                    System.Drawing.Point[] pointarr = new System.Drawing.Point[]
                    {
                        new System.Drawing.Point(Width/4+sink,Height/5+sink),
                        new System.Drawing.Point(Width/2+sink,Height*2/3+sink),
                        new System.Drawing.Point(Width*3/4+sink,Height/5+sink)
                    };
                    bbkarrows = new SolidBrush(ForeColor);
                    g.FillPolygon(bbkarrows, pointarr);
                    break;
                case KeyType.Normal:
                    break;


            }

            // If required then draw the border lines
            //COLORED BUTTON
            if (DrawStyle == DrawStyleEnum.Image && pressed)
            {
                // DrawRectangle covers width+1 by height+1 pixels, so the client rectangle is
                // shrunk by one to keep the right and bottom edges visible.
                Rectangle rPress = ClientRectangle;
                rPress.Width--;
                rPress.Height--;
                g.DrawRectangle(new Pen(Color.Black), rPress);
            }

            // Write out the text
            if (Text.Length > 0)
            {

                SizeF s = g.MeasureString(Text, Font);
                Color textColor = ForeColor;
                if (!Enabled)
                    textColor = Color.Gray;
                // Splitting happens only when MultipleLines is set and the measured text is wider
                // than the client width minus a 10-pixel margin.
                if (this.MultipleLines && s.Width > Width - 10)
                {
                    // Words go into the first line until adding the next one would make it longer
                    // than half the caption's character count; that word and all later ones form
                    // the second line. For "Save all changes" (16 characters), "Save all" has 8,
                    // which is not over 8, so it stays on line one and "changes" goes to line two.
                    string[] strarr = this.Text.Split(" ".ToCharArray());
                    string s1 = strarr[0];
                    string s2 = "";
                    bool added = false;
                    for (int i = 1; i < strarr.Length; i++)
                    {
                        if (!added && (s1 + " " + strarr[i]).Length > Text.Length / 2)
                        {
                            added = true;
                            s2 = strarr[i];
                        }
                        else if (added)
                        {
                            s2 = s2 + " " + strarr[i];
                        }
                        else
                        {
                            s1 = s1 + " " + strarr[i];
                        }
                        
                    }
                    // A caption without spaces is cut at its middle character instead; 13
                    // characters give 6 on the first line and 7 on the second.
                    if (strarr.Length <= 1)
                    {
                        s1 = Text.Substring(0, Text.Length / 2);
                        s2 = Text.Substring(Text.Length / 2);
                    }
                    SizeF s2sizef = g.MeasureString(s1, Font);
                    SizeF s3sizef = g.MeasureString(s2, Font);

                    // The two lines are centered horizontally and on one third and two thirds of
                    // the height, moved one pixel when pressed.
                    if (pressed)
                    {
                        g.DrawString(s1, Font, new SolidBrush(textColor), (ClientSize.Width - s2sizef.Width) / 2 + 1, ClientSize.Height / 3 - s2sizef.Height / 2 + 1);
                        g.DrawString(s2, Font,new SolidBrush(textColor), (ClientSize.Width - s3sizef.Width) / 2 + 1, ClientSize.Height * 2 / 3 - s3sizef.Height / 2 + 1);
                    }
                    else
                    {
                        g.DrawString(s1, Font, new SolidBrush(textColor), (ClientSize.Width - s2sizef.Width) / 2, ClientSize.Height / 3 - s2sizef.Height / 2);
                        g.DrawString(s2, Font, new SolidBrush(textColor), (ClientSize.Width - s3sizef.Width) / 2, ClientSize.Height * 2 / 3 - s3sizef.Height / 2);
                    }

                }
                else
                {
                    // A single line is centered both ways and moved one pixel down and right when
                    // pressed.
                    if (pressed)
                    {
                        g.DrawString(this.Text, this.Font, new SolidBrush(textColor), (ClientSize.Width - s.Width) / 2 + 1, (ClientSize.Height - s.Height) / 2 + 1);
                    }
                    else
                    {
                        g.DrawString(this.Text, this.Font, new SolidBrush(textColor), (ClientSize.Width - s.Width) / 2, (ClientSize.Height - s.Height) / 2);
                    }
                }
            }

            

            g.Dispose();

            // Copies the composed bitmap at its own size, starting at the top-left corner.
            pe.Graphics.DrawImage(m_bmpOffscreen, new System.Drawing.Rectangle(0, 0, m_bmpOffscreen.Width, m_bmpOffscreen.Height),
                            0, 0, m_bmpOffscreen.Width, m_bmpOffscreen.Height, System.Drawing.GraphicsUnit.Pixel,imageAttr);

            // Bevel lines are drawn straight onto the screen over the copied bitmap, and only for
            // the Image style without a pressed image.
            if (DrawStyle == DrawStyleEnum.Image && _pressedImage == null)
            {
                // Pressed or marked: dark double lines on the top and left with light lines on the
                // bottom and right give a sunken look.
                if (pressed || (_blink>0 && _buttonIsMarked))
                {
                    pe.Graphics.DrawLine(new Pen(Color.Black), 0, 0, ClientSize.Width - 2, 0);
                    pe.Graphics.DrawLine(new Pen(Color.Black), 1, 1, ClientSize.Width - 3, 1);
                    pe.Graphics.DrawLine(new Pen(Color.Black), 0, 0, 0, ClientSize.Height - 2);
                    pe.Graphics.DrawLine(new Pen(Color.Black), 1, 1, 1, ClientSize.Height - 3);

                    pe.Graphics.DrawLine(new Pen(Color.LightGray), ClientSize.Width - 2, 1, ClientSize.Width - 2, ClientSize.Height - 2);
                    pe.Graphics.DrawLine(new Pen(Color.White), ClientSize.Width - 1, 0, ClientSize.Width - 1, ClientSize.Height - 1);
                    pe.Graphics.DrawLine(new Pen(Color.LightGray), 1, ClientSize.Height - 2, ClientSize.Width - 2, ClientSize.Height - 2);
                    pe.Graphics.DrawLine(new Pen(Color.White), 0, ClientSize.Height - 1, ClientSize.Width - 1, ClientSize.Height - 1);
                }
                else
                {
                    // Otherwise a gray outline with white top-left and light gray bottom-right
                    // edges gives a raised look.
                    pe.Graphics.DrawRectangle(new Pen(Color.Gray),
                                          0, 0, ClientSize.Width - 2, ClientSize.Height - 2);
                    pe.Graphics.DrawLine(new Pen(Color.White), 1, 1, ClientSize.Width - 3, 1);
                    pe.Graphics.DrawLine(new Pen(Color.White), 1, 1, 1, ClientSize.Height - 3);
                    pe.Graphics.DrawLine(new Pen(Color.LightGray), ClientSize.Width - 1, 0, ClientSize.Width - 1, ClientSize.Height - 1);
                    pe.Graphics.DrawLine(new Pen(Color.LightGray), 0, ClientSize.Height - 1, ClientSize.Width - 1, ClientSize.Height - 1);
                }
            }
            // The focus frame is a gray rectangle inset two pixels; on a 120x48 button it runs
            // from (2,2) to (116,44).
            if (DrawStyle == DrawStyleEnum.Image && Focused)
            {
                pe.Graphics.DrawRectangle(new Pen(Color.Gray), new Rectangle(2, 2, ClientSize.Width-6, ClientSize.Height-6));
            }
		}

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
		protected override void Dispose( bool disposing )
		{
            // The timer and the off-screen bitmap are released only on explicit disposal, not from
            // a finalizer.
            if (disposing)
            {
                timer.Enabled = false;
                timer.Dispose();
                if (m_bmpOffscreen != null)
                {
                    m_bmpOffscreen.Dispose();
                    m_bmpOffscreen = null;
                }
                if (components != null) 
                {
                    components.Dispose();
                }
            }
			base.Dispose( disposing );
		}

		#region Component Designer generated code
        private System.ComponentModel.Container components = null;
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			Size = new System.Drawing.Size( 120, 48 );
			Text = "";
            Font = new Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold);
        }

		#endregion

        /// <summary>
        /// Matches the bool-returning Focus method so that Focus can be passed to BeginInvoke.
        /// </summary>
        private delegate bool InvokeDelegate();


        /// <summary>
        /// A Forms timer ticks on the UI thread, so blinking and repeat clicks run in the same
        /// thread as the other handlers.
        /// </summary>
        private void timer_Tick(object sender, System.EventArgs e)
        {
            bool repaint = false;
            if (_blink > 0)
            {
                // Each tick flips the blink phase and copies it into pressed, so a blinking button
                // alternates between pressed and normal drawing.
                _buttonIsMarked = !_buttonIsMarked;
                pressed = _buttonIsMarked;
                repaint = true;
            }
            // Key repeat fires two clicks per tick, plus one more for each of the first, second
            // and third seconds passed since the press. At the 500 ms interval set in OnMouseDown
            // that is about 4 clicks a second at first and up to 10 after three seconds.
            if (RepeatKey && pressed && lastPressed)
            {
                this.OnClick(e);
                if (startRepeat.AddSeconds(1).CompareTo(System.DateTime.Now) < 0)
                {
                    this.OnClick(e);
                }
                if (startRepeat.AddSeconds(2).CompareTo(System.DateTime.Now) < 0)
                {
                    this.OnClick(e);
                }
                if (startRepeat.AddSeconds(3).CompareTo(System.DateTime.Now) < 0)
                {
                    this.OnClick(e);
                }
                this.OnClick(e);
                repaint = true;
            }
            // Recorded after the repeat check, so the next tick compares against this tick's
            // state.
            lastPressed = pressed;
            if (repaint)
            {
                Invalidate();
            }
        }
    }
}
