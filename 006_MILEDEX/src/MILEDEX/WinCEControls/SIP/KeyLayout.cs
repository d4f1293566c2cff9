/*
 * Builds and drives the key grid of an on-screen keyboard drawn by a SipControl. Choosing a layout
 * fills a list of key buttons with pixel rectangles, and the owning control routes its mouse and
 * paint calls to whichever button lies under the point. Setting Layout clears both the button list
 * and the shared modifier list, then runs one Load routine, which moves a Rectangle along each row
 * with PositionButtonRect and down to the next row with NewRow, adding buttons as it goes.
 * DoMouseDown, DoMouseMove and DoMouseUp share mouseIsDown and activeKey to track one pressed key,
 * repaint the keys they touch, and on release report the key to the parent and decide which
 * modifiers remain. The button list can be saved to and loaded from an XML file, and a loaded
 * instance gets its parent only through Load.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Xml.Serialization;

namespace MILEDEX.WinCEControls.SIP
{
    /// <summary>
    /// XmlSerializer needs the public parameterless constructor and the public read/write
    /// KeyButtons property. Only the button list is written out, because Layout and
    /// CurrentModifiers are marked XmlIgnore.
    /// </summary>
    [Serializable]
    public class KeyLayout
    {
        /// <summary>
        /// The owning control supplies Font, BackColor, KeyPressed and Refresh to the mouse and
        /// paint handlers. It is null after the parameterless constructor until Load assigns it, so
        /// it must be set before any Do* call.
        /// </summary>
        private SipControl parent;
        /// <summary>
        /// This is set by DoMouseDown and cleared by DoMouseUp. An up event with no matching down
        /// is ignored, and a move only presses keys while it is true.
        /// </summary>
        bool mouseIsDown;
        /// <summary>
        /// This is the button currently drawn as pressed. DoMouseDown sets it, DoMouseMove replaces
        /// it as the pointer slides, and DoMouseUp always clears it.
        /// </summary>
        private KeyButtonBase activeKey;

        /// <summary>
        /// These values are used in two ways. NewRow reads them as a row indent selector: 1 gives
        /// no extra indent and 2 gives 11 pixels. AddBackSpaceButton reads them as a width
        /// selector: 2 widens the key to 75 pixels.
        /// </summary>
        private const int SMALL = 1;
        private const int BIG = 2;

        /// <summary>
        /// The values run consecutively from 0, so layoutSerbian is 21. The Layout setter maps each
        /// value to a Load routine, and a value with no case of its own falls to the US
        /// International routine.
        /// </summary>
        public enum ButtonLayout
        {
            layoutCzech = 0,
            layoutDanish,
            layoutGermanAustrian,
            layoutUSInternational,
            layoutFrench,
            layoutGreek,
            layoutDutch,
            layoutItalian,
            layoutNorwegian,
            layoutRussian,
            layoutSpanish,
            layoutSwedishFinnish,
            layoutTurkish,
            layoutSpecial,
            layoutNumeral,
            layoutCLIA,
            layoutRomanian,
            layoutPortuguese,
            layoutHungarian,
            layoutSlovenian,
            layoutCroatian,
            layoutSerbian
        }

        /// <summary>
        /// This holds the last value given to the Layout setter. Layout is not serialized, so a
        /// deserialized instance keeps the field's default, 0, until the setter runs.
        /// </summary>
        private ButtonLayout layout;

        /// <summary>
        /// List order sets both hit-test priority and paint order. TestButtonHit returns the first
        /// button whose Hit accepts the point, so an earlier button wins where bounds overlap.
        /// </summary>
        private List<KeyButtonBase> keyButtons = new List<KeyButtonBase>();

        /// <summary>
        /// A button slot is 45 wide with a 2-pixel gap, so one step along a row is 47 pixels and
        /// one step down is also 47. For example, the fifth row starts at y = 2 + 4 * 47 = 190 and
        /// its keys end at y = 235.
        /// </summary>
        private const int SPACE_X = 2;
        private const int SPACE_Y = 2;
        private const int BUTTON_WIDTH = 45;
        private const int BUTTON_HEIGHT = 45;

        /// <summary>
        /// This is the label given to every backspace button created here. It is built from
        /// character code 213.
        /// </summary>
        private string  BSKey = ((char) 213).ToString();

        /// <summary>
        /// The field assignment inside the Layout setter runs before the Load routine, so
        /// LoadSpecialChars can read Layout and get the layout being built. None of the Load
        /// routines reads parent, so assigning parent after Layout is harmless.
        /// </summary>
        public KeyLayout(SipControl aParent, ButtonLayout layout)
        {
            Layout = layout;
            parent = aParent;
        }

        /// <summary>
        /// This constructor is used by XmlSerializer. It leaves parent null and the lists empty,
        /// and it loads no layout.
        /// </summary>
        public KeyLayout()
        {
        }

        /// <summary>
        /// XmlSerializer uses the setter to put the deserialized buttons in place. Assigning a new
        /// list replaces the one that hit-testing and painting use.
        /// </summary>
        public List<KeyButtonBase> KeyButtons
        {
            get 
            {
                return keyButtons;
            }
            set
            {
                keyButtons = value;
            }
        }

        /// <summary>
        /// One list is shared by every button. It is passed by reference to each MouseDown,
        /// MouseUp, MouseAbandon and Paint call, so a change made by one button is seen by all the
        /// others and by DoMouseUp's reset logic.
        /// </summary>
        private List<ModifierKey> currentModifiers = new List<ModifierKey>();

        /// <summary>
        /// This is kept out of the XML, so a loaded keyboard starts with no modifiers active.
        /// </summary>
        [XmlIgnore]
        internal List<ModifierKey> CurrentModifiers
        {
            get { return currentModifiers; }
            set { currentModifiers = value; }
        }


        /// <summary>
        /// The setter rebuilds the keyboard from scratch. It stores the value, empties the modifier
        /// and button lists, and runs the matching Load routine, which appends buttons to the
        /// now-empty list.
        /// </summary>
        [XmlIgnore]
        public ButtonLayout Layout
        {
            get
            {
                return layout;
            }

            set
            {
                layout = value;
                // Modifiers are dropped so that a Shift or Caps Lock state from the previous
                // layout does not carry over to the new buttons.
                currentModifiers.Clear();
                // The Load routines only append, so without this step the new layout's buttons
                // would pile on top of the old ones.
                keyButtons.Clear();
                switch (layout)
                {
                    case ButtonLayout.layoutCzech:
                        LoadCzech();
                        break;
                    case ButtonLayout.layoutDanish:
                        LoadDanish();
                        break;
                    case ButtonLayout.layoutGermanAustrian:
                        LoadGermanAustrian();
                        break;
                    // C# checks every case label before using default, wherever default appears.
                    // layoutUSInternational has no case of its own and reaches LoadUSInternational
                    // here, as does any value outside the enum, such as a cast from 99.
                    default:
                        LoadUSInternational();
                        break;
                    case ButtonLayout.layoutFrench:
                        LoadFrench();
                        break;
                    case ButtonLayout.layoutGreek:
                        LoadGreek();
                        break;
                    case ButtonLayout.layoutDutch:
                        LoadDutch();
                        break;
                    case ButtonLayout.layoutItalian:
                        LoadItalian();
                        break;
                    case ButtonLayout.layoutNorwegian:
                        LoadNorwegian();
                        break;
                    case ButtonLayout.layoutRussian:
                        LoadRussian();
                        break;
                    case ButtonLayout.layoutSpanish:
                        LoadSpanish();
                        break;
                    case ButtonLayout.layoutSwedishFinnish:
                        LoadSwedish();
                        break;
                    case ButtonLayout.layoutTurkish:
                        LoadTurkish();
                        break;
                    case ButtonLayout.layoutSpecial:
                        LoadSpecialChars();
                        break;
                    case ButtonLayout.layoutNumeral:
                        LoadNumeral();
                        break;
                    case ButtonLayout.layoutCLIA:
                        LoadCLIA();
                        break;
                    case ButtonLayout.layoutRomanian:
                        LoadRomanian();
                        break;
                    // These layouts add no buttons, so keyButtons stays empty. DoPaint then only
                    // clears the canvas, and every hit test returns null.
                    case ButtonLayout.layoutPortuguese:
                    case ButtonLayout.layoutHungarian:
                    case ButtonLayout.layoutSlovenian:
                    case ButtonLayout.layoutCroatian:
                    case ButtonLayout.layoutSerbian:
                        break;
                }
            }
        }

        /// <summary>
        /// This is a linear scan in list order that returns the first match, or null when the point
        /// is on no button or the list is empty.
        /// </summary>
        KeyButtonBase TestButtonHit(int x, int y)
        {
            foreach (KeyButtonBase KBb in keyButtons)
            {
                if (KBb.Hit(x, y))
                {
                    return KBb;
                }
            }

            return null;
        }

        /// <summary>
        /// This presses the key under the point. If a different key was active, it is abandoned and
        /// repainted first, so two keys are never shown pressed at once. A click sound plays only
        /// when the press lands on a key.
        /// </summary>
        public void DoMouseDown(Graphics g, int xPos, int yPos)
        {
            mouseIsDown = true;
            KeyButtonBase hit = TestButtonHit(xPos, yPos);
            // This covers a press that arrives while an earlier key is still active, for example
            // after a missed up event.
            if (activeKey != null && hit != activeKey)
            {
                activeKey.MouseAbandon(currentModifiers);
                activeKey.Paint(g, activeKey.Bounds, currentModifiers, parent.Font);
            }

            // This is null when the press falls between keys, which leaves nothing active for a
            // later move or release to act on.
            activeKey = hit;
            if (hit != null)
            {
                hit.MouseDown(currentModifiers);
                hit.Paint(g, hit.Bounds, currentModifiers, parent.Font);
                // The Graphics object is disposed here once the hit key is painted. This method
                // takes ownership of g on this path.
                g.Dispose();
            }

            // A click sounds only for a hit. A press in a gap stays silent.
            if (null != hit)
            {
                Sound.PlayClick();
            }
        }

        /// <summary>
        /// This completes a key press. The key under the point gets MouseUp, is repainted and is
        /// reported to parent.KeyPressed. The modifier list is then reduced according to the key
        /// type. The Graphics passed in is always disposed before returning.
        /// </summary>
        public void DoMouseUp(Graphics g, int xPos, int yPos)
        {
            // A release that DoMouseDown did not start does nothing, and g is not disposed on this
            // path.
            if (!mouseIsDown)
            {
                return;
            }
            mouseIsDown = false;
            KeyButtonBase hit = TestButtonHit(xPos, yPos);
            // If the pointer was released over a different key from the pressed one, the pressed
            // key is abandoned and repainted in its normal state. The key under the point still
            // receives MouseUp.
            if (activeKey != null && hit != activeKey)
            {
                activeKey.MouseAbandon(currentModifiers);
                activeKey.Paint(g, activeKey.Bounds, currentModifiers, parent.Font);
            }
            // activeKey is cleared before the hit key is handled, so a later move does not
            // re-press it.
            activeKey = null;
            if (hit != null)
            {
                hit.MouseUp(currentModifiers);
                hit.Paint(g, hit.Bounds, currentModifiers, parent.Font);
                // The key is reported after MouseUp, so the parent sees the modifier list as
                // MouseUp left it, before the reset below.
                parent.KeyPressed(hit);
                // A combination key such as the Shift button keeps the modifier list as it is, so
                // the next ordinary key sees Shift. The whole control is refreshed so that every
                // label can redraw in the new case.
                if (hit.CombinationKey)
                {
                    parent.Refresh();
                }
                else
                {
                    // The case state is captured before the list is trimmed. A full refresh is
                    // then needed only if it flips, rather than after every key.
                    bool wasUpper = KeyButtonBase.IsUpper(currentModifiers);

                    // Caps Lock survives every ordinary key. All other modifiers are dropped and
                    // Caps Lock is put back on its own. This check runs after MouseUp and
                    // KeyPressed, so it sees any change they made.
                    if (currentModifiers.Contains(ModifierKey.CapsLock))
                    {
                        currentModifiers.Clear();
                        currentModifiers.Add(ModifierKey.CapsLock);
                    }
                    else
                    {
                        // Shift+Enter is left as a "capslock"
                        if ((hit is SpecialKeyButton) && ((hit as SpecialKeyButton).ButtonType == SpecialKeyButton.SpecialKeyType.sktReturn))
                        {
                            // After Return, Shift is kept if it was held and everything else is
                            // dropped. After Return without Shift, the list is left as it was. Any
                            // key that is not Return clears the list.
                            if (currentModifiers.Contains(ModifierKey.ShiftKey))
                            {
                                currentModifiers.Clear();
                                currentModifiers.Add(ModifierKey.ShiftKey);
                            }
                        }
                        else
                            currentModifiers.Clear();
                    }
                    // Every button is told that the modifier sequence is over, not just the one
                    // pressed, because a combination key pressed earlier may need to reset itself.
                    foreach (KeyButtonBase kb in keyButtons)
                    {
                        kb.CombinationKeySequenceEnded();
                    }
                    // For example, Shift then 'a' takes the list from [Shift] to empty, so the
                    // case state flips and all labels are redrawn. Pressing 'a' twice without
                    // Shift causes no refresh.
                    if (wasUpper != KeyButtonBase.IsUpper(currentModifiers))
                    {
                        parent.Refresh();
                    }
                }
            }

            g.Dispose();
        }

        /// <summary>
        /// This tracks the pointer as it moves. Leaving the active key abandons it, and entering
        /// another key while the button is held presses that key. hit is dereferenced only when it
        /// is non-null, because after the first block activeKey is either null or equal to hit. No
        /// sound plays and g is always disposed.
        /// </summary>
        public void DoMouseMove(Graphics g, int xPos, int yPos)
        { 
            KeyButtonBase hit = TestButtonHit(xPos, yPos);
            // activeKey is cleared here, so the next test compares against null. Dragging off a
            // key into a gap leaves nothing pressed.
            if (activeKey != null && hit != activeKey)
            {
                activeKey.MouseAbandon(currentModifiers);
                activeKey.Paint(g, activeKey.Bounds, currentModifiers, parent.Font);
                activeKey = null;
            }
            // For example, dragging from 'q' to 'w' with the button down abandons 'q' above and
            // presses 'w' here. Moving within 'w' finds hit equal to activeKey and does nothing.
            if (mouseIsDown && (activeKey != hit))
            {
                activeKey = hit;
                hit.MouseDown(currentModifiers);
                hit.Paint(g, hit.Bounds, currentModifiers, parent.Font);
            }

            g.Dispose();
        }

        /// <summary>
        /// This redraws the keyboard into canvas. The canvas is not disposed here, unlike the
        /// Graphics in the mouse handlers.
        /// </summary>
        public void DoPaint(Graphics canvas, Rectangle clipRect)
        {            
            // The whole canvas is cleared, not only clipRect. Any key outside the clip is
            // therefore erased until a later paint covers it.
            canvas.Clear(parent.BackColor);

            foreach (KeyButtonBase KBb in keyButtons)
            {
                // Keys that do not meet the clip are skipped. The ones that do are painted with
                // clipRect as their rectangle, whereas the mouse handlers pass each key's own
                // Bounds.
                if (clipRect.IntersectsWith(KBb.Bounds))
                {
                    KBb.Paint(canvas, clipRect, currentModifiers, parent.Font);
                }
            }
        } 

        #region XML Persistence Methods
        /// <summary>
        /// This writes the button list as XML, replacing any existing file. Layout and
        /// CurrentModifiers are skipped, so the file records positions and buttons but not which
        /// layout produced them.
        /// </summary>
        public void Save(string fileName)
        {
            XmlSerializer s = new XmlSerializer(typeof(KeyLayout));

            using (StreamWriter w = new StreamWriter(fileName))
            {
                // The using block flushes and closes the writer even if Serialize throws.
                s.Serialize(w, this);
            }
        }

        /// <summary>
        /// This returns a ready keyboard through the out parameter. It deserializes the file when
        /// one exists and otherwise builds the US International layout. A file that exists but
        /// cannot be deserialized makes XmlSerializer throw, and no fallback is built in that case.
        /// </summary>
        public static void Load(SipControl aParent, string fileName, out KeyLayout keyLayout)
        {
            if (File.Exists(fileName))
            {
                XmlSerializer s = new XmlSerializer(typeof(KeyLayout));
                using (StreamReader r = new StreamReader(fileName))
                {
                    keyLayout = (KeyLayout)s.Deserialize(r);
                }

                // Deserialization goes through the parameterless constructor, so parent must be
                // attached here before any mouse or paint call.
                keyLayout.parent = aParent;
            }
            else
            {
                // Without a saved file, a fresh US International keyboard is built through the
                // Layout setter.
                keyLayout = new KeyLayout(aParent, ButtonLayout.layoutUSInternational);
            }
        } 
        #endregion

        #region Keyboard Base Loading
        /// <summary>
        /// Both characters are derived from the one given, using culture-sensitive char.ToLower and
        /// char.ToUpper. For example, 'q' gives 'q' and 'Q', and 'ç' gives 'ç' and 'Ç'. The result
        /// depends on the current culture, which is why some layouts pass their pairs explicitly.
        /// </summary>
        private KeyButton CreateNormalButton(Rectangle posRect, char aKey)
        {
            return CreateNormalButton(posRect, char.ToLower(aKey), char.ToUpper(aKey));
        }        

        /// <summary>
        /// This adds a KeyButton holding a lower and an upper character, at the given rectangle, to
        /// the end of keyButtons. Rectangle is a struct, so the button keeps a copy and later moves
        /// of r do not affect it.
        /// </summary>
        private KeyButton CreateNormalButton(Rectangle posRect, char aLowerKey, char aUpperKey)
        {
            KeyButton newButton = new KeyButton(posRect, aLowerKey, aUpperKey);
            
            keyButtons.Add(newButton);

            return newButton;
        }

        /// <summary>
        /// This is used for digit rows. It builds a KeyCapsIndependent instead of a plain KeyButton
        /// and appends it to keyButtons.
        /// </summary>
        private KeyButton CreateCapsIndependentButton(Rectangle posRect, char aLowerKey, char aUpperKey)
        {
            KeyCapsIndependent newButton = new KeyCapsIndependent(posRect, aLowerKey, aUpperKey);

            keyButtons.Add(newButton);

            return newButton;
        }

        /// <summary>
        /// This builds the same plain KeyButton as the two-character CreateNormalButton. The
        /// dead-key role exists only in which helper a layout routine calls.
        /// </summary>
        private KeyButton CreateDeadKeyButton(Rectangle posRect, char aLowerKey, char aUpperKey)
        {
            KeyButton newButton = new KeyButton(posRect, aLowerKey, aUpperKey);
            
            keyButtons.Add(newButton);

            return newButton;
        }

        /// <summary>
        /// This steps one slot to the right. r is a copy, so callers must assign the result. From x
        /// = 2, one step gives 49 and thirteen steps give 613.
        /// </summary>
        private Rectangle PositionButtonRect(Rectangle r)
        {
            r.Offset(BUTTON_WIDTH + SPACE_X, 0);
            return r;
        }

        /// <summary>
        /// This starts a new row with no extra indent.
        /// </summary>
        private Rectangle NewRow(Rectangle r)
        {
            return NewRow(r, SMALL);
        }

        /// <summary>
        /// This moves back to the left margin and down one row. row selects the indent: 1 or any
        /// unlisted value gives 0, 2 gives 11, 3 gives 22 and 4 gives 33. For example, r at (613,
        /// 2) with row 2 becomes (13, 49). This gives the stepped stagger of the keyboard rows.
        /// </summary>
        private Rectangle NewRow(Rectangle r, int row)
        {
            switch (row)
            {
                case SMALL:
                default:
                    // SPACE_X - r.Left cancels the current x and lands at x = 2, whatever the row
                    // length.
                    r.Offset(SPACE_X - r.Left, BUTTON_HEIGHT + SPACE_Y);
                    break;
                case BIG:
                    r.Offset(SPACE_X - r.Left + 11, BUTTON_HEIGHT + SPACE_Y);
                    break;
                case 3:
                    r.Offset(SPACE_X - r.Left + 22, BUTTON_HEIGHT + SPACE_Y);
                    break;
                case 4:
                    r.Offset(SPACE_X - r.Left + 33, BUTTON_HEIGHT + SPACE_Y);
                    break;
            }
            return r;
        }

        /// <summary>
        /// This adds one normal button per character, all at the same rectangle r, because r is
        /// never advanced in the loop. The created buttons are returned in input order.
        /// </summary>
        private List<KeyButton> CreateNormalButtons(List<char> buttonChars, Rectangle r)
        {
            List<KeyButton> buttonList = new List<KeyButton>();

            foreach (char key in buttonChars)
            {
                buttonList.Add(CreateNormalButton(r, key));
            }

            return buttonList;
        }

        /// <summary>
        /// This adds a backspace key at r. With BIG it is 75 pixels wide, and any other size keeps
        /// 45. The rectangle used is returned, but layouts that pass 2 ignore the result, so the
        /// slot after it stays 45 wide.
        /// </summary>
        private Rectangle AddBackSpaceButton(Rectangle r, int size)
        {
            // Inflate(15, 0) moves x left by 15 and adds 30 to the width. Offset(15, 0) then moves
            // it back. For example, (541, 96, 45, 45) becomes (541, 96, 75, 45), so the key grows
            // only to the right.
            if (size == BIG)
            {
                r.Inflate(15, 0);
                r.Offset(15, 0);
            }

            keyButtons.Add(new SpecialKeyButton(r, BSKey, SpecialKeyButton.SpecialKeyType.sktBackspace));
            return r;
        }

        /// <summary>
        /// This closes a standard layout. It puts a 75-wide Enter key at r, then adds a fifth row
        /// with Shift, space and Caps Lock. It expects r to be the next free slot on the fourth
        /// row.
        /// </summary>
        private void LoadEnterButtonAndLastRow(Rectangle r)
        {
            // This uses the same widen-and-shift as the big backspace, keeping the left edge and
            // growing the key to 75 pixels.
            r.Inflate(15, 0);
            r.Offset(15, 0);

            keyButtons.Add(new SpecialKeyButton(r, "Enter", SpecialKeyButton.SpecialKeyType.sktReturn));

            // Shrinking back to 45 pixels moves x right by 15. That shift does not matter, because
            // NewRow resets x next.
            r.Inflate(-15, 0);

            // The last row is not indented and starts at x = 2, y = 190 for a layout that began at
            // y = 2.
            r = NewRow(r);

            // The widths 135, 348 and 135 with 2-pixel gaps place the keys at x = 2, 139 and 489,
            // ending at x = 624, close to the end of a 13-key number row at 613.
            Rectangle s = new Rectangle(r.X, r.Y, 135, r.Height);
            Rectangle t = new Rectangle(r.X + 135 + 2, r.Y, 348, r.Height);
            Rectangle u = new Rectangle(r.X + 135 + 2 + 348 + 2, r.Y, 135, r.Height);

            // Shift is a combination key, so DoMouseUp keeps it in the modifier list for the next
            // key instead of clearing it.
            keyButtons.Add(new ModifierKeyButton(s, ModifierKey.ShiftKey, "Shift") { CombinationKey = true});
            keyButtons.Add(new KeyButton(t, ' ', ' '));
            // Caps Lock is a toggle-style button, and DoMouseUp keeps it in the modifier list
            // across ordinary keys.
            keyButtons.Add(new ModifierKeyButton(u, ModifierKey.CapsLock, "CAPS LOCK") { Style = KeyButtonBase.ButtonStyle.bsToggleButton });
        }

        /// <summary>
        /// This builds a five-row Czech keyboard. The number row holds digits with accented letters
        /// as their second characters, the second row ends with backspace, and the fourth row ends
        /// with the Enter and space row.
        /// </summary>
        private void LoadCzech()
        {
            // Every layout starts one gap in from the top-left corner, at (2, 2), with a 45-pixel
            // square key.
            Rectangle r = new Rectangle(SPACE_X, SPACE_Y, BUTTON_WIDTH, BUTTON_HEIGHT);

            CreateNormalButton(r, ';', '°');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '1', '+');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '2', 'ě');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '3', 'š');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '4', 'č');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '5', 'ř');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '6', 'ž');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '7', 'ý');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '8', 'á');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '9', 'í');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '0', 'é');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '%', '=');
            r = PositionButtonRect(r);
            // The last number-row key is the thirteenth, at x = 2 + 12 * 47 = 566. The step after
            // it only matters to NewRow, which resets x anyway.
            CreateDeadKeyButton(r, 'ˇ', '´');

            r = PositionButtonRect(r);

            // Second row 
            r = NewRow(r, BIG);

            // Each character in these lists becomes a normal button with its lower and upper form
            // derived from the current culture, placed one slot apart starting from the 11-pixel
            // indent at x = 13.
            List<char> chars = new List<char>();
            chars.Add('q');
            chars.Add('w');
            chars.Add('e');
            chars.Add('r');
            chars.Add('t');
            chars.Add('y');
            chars.Add('u');
            chars.Add('i');
            chars.Add('o');
            chars.Add('p');
            chars.Add('ú');
            foreach (char c in chars)
            {
                CreateNormalButton(r, c);
                r = PositionButtonRect(r);
            }
            CreateNormalButton(r, ')', '(');
            r = PositionButtonRect(r);

            // Twelve keys from x = 13 put the standard-width backspace at x = 13 + 12 * 47 = 577.
            // Its unchanged rectangle is returned and assigned back to r.
            r = AddBackSpaceButton(r, SMALL);

            // 3rd Row 
            r = NewRow(r, 3);

            chars = new List<char>();
            chars.Add('a');
            chars.Add('s');
            chars.Add('d');
            chars.Add('f');
            chars.Add('g');
            chars.Add('h');
            chars.Add('j');
            chars.Add('k');
            chars.Add('l');
            chars.Add('ů');
            foreach (char c in chars)
            {
                CreateNormalButton(r, c);
                r = PositionButtonRect(r);
            }
            CreateNormalButton(r, '§', '!');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '"', '\'');

            r = PositionButtonRect(r);

            // 4th Row
            r = NewRow(r, 4);

            // The fourth row starts at x = 35, the 33-pixel indent plus the margin.
            CreateNormalButton(r, '\\', '|');
            r = PositionButtonRect(r);

            chars = new List<char>();
            chars.Add('z');
            chars.Add('x');
            chars.Add('c');
            chars.Add('v');
            chars.Add('b');
            chars.Add('n');
            chars.Add('m');

            foreach (char c in chars)
            {
                CreateNormalButton(r, c);
                r = PositionButtonRect(r);
            }
            CreateNormalButton(r, ',', '?');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '.', ':');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '-', '_');
            r = PositionButtonRect(r);

            // Eleven fourth-row keys leave r at x = 35 + 11 * 47 = 552. The Enter key there spans
            // 552 to 627.
            LoadEnterButtonAndLastRow(r);
        }

        /// <summary>
        /// This builds a Danish keyboard with the same row structure as the Czech one. Backspace
        /// closes the second row, and the third row holds twelve keys including æ and ø.
        /// </summary>
        private void LoadDanish()
        {
            Rectangle r = new Rectangle(SPACE_X, SPACE_Y, BUTTON_WIDTH, BUTTON_HEIGHT);

            CreateNormalButton(r, '½', '§');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '1', '!');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '2', '"');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '3', '#');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '4', '¤');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '5', '%');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '6', '&');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '7', '/');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '8', '(');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '9', ')');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '0', '=');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '+', '?');
            r = PositionButtonRect(r);
            CreateDeadKeyButton(r, '´', '`');

            r = PositionButtonRect(r);

            // Second row 
            r = NewRow(r, BIG);

            List<char> chars = new List<char>();
            chars.Add('q');
            chars.Add('w');
            chars.Add('e');
            chars.Add('r');
            chars.Add('t');
            chars.Add('y');
            chars.Add('u');
            chars.Add('i');
            chars.Add('o');
            chars.Add('p');
            chars.Add('å');
            foreach (char c in chars)
            {
                CreateNormalButton(r, c);
                r = PositionButtonRect(r);
            }
            // This key closes the second row before backspace, at x = 13 + 11 * 47 = 530.
            CreateDeadKeyButton(r, '¨', '^');
            r = PositionButtonRect(r);

            r = AddBackSpaceButton(r, SMALL);

            // 3rd Row 
            r = NewRow(r, 3);

            chars = new List<char>();
            chars.Add('a');
            chars.Add('s');
            chars.Add('d');
            chars.Add('f');
            chars.Add('g');
            chars.Add('h');
            chars.Add('j');
            chars.Add('k');
            chars.Add('l');
            chars.Add('æ');
            chars.Add('ø');
            foreach (char c in chars)
            {
                CreateNormalButton(r, c);
                r = PositionButtonRect(r);
            }
            // The third row ends here, at x = 24 + 11 * 47 = 541. Unlike the Czech layout, it has
            // no thirteenth key.
            CreateNormalButton(r, '\'', '*');
            r = PositionButtonRect(r);

            // 4th Row
            r = NewRow(r, 4);

            // The fourth row opens with an angle-bracket key left of the letters, which pushes the
            // letters one slot right of where the Czech layout puts them.
            CreateNormalButton(r, '<', '>');
            r = PositionButtonRect(r);

            chars = new List<char>();
            chars.Add('z');
            chars.Add('x');
            chars.Add('c');
            chars.Add('v');
            chars.Add('b');
            chars.Add('n');
            chars.Add('m');

            foreach (char c in chars)
            {
                CreateNormalButton(r, c);
                r = PositionButtonRect(r);
            }
            CreateNormalButton(r, ',', ';');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '.', ':');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '-', '_');
            r = PositionButtonRect(r);

            LoadEnterButtonAndLastRow(r);
        }

        /// <summary>
        /// This builds a German/Austrian keyboard with z on the second row and y on the fourth.
        /// Otherwise it follows the same five-row pattern, with backspace on the second row.
        /// </summary>
        private void LoadGermanAustrian()
        {
            Rectangle r = new Rectangle(SPACE_X, SPACE_Y, BUTTON_WIDTH, BUTTON_HEIGHT);

            CreateNormalButton(r, '^', '°');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '1', '!');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '2', '"');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '3', '§');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '4', '$');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '5', '%');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '6', '&');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '7', '/');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '8', '(');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '9', ')');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '0', '=');
            r = PositionButtonRect(r);
            CreateNormalButton(r, 'ß', '?');
            r = PositionButtonRect(r);
            CreateDeadKeyButton(r, '´', '`');
            r = PositionButtonRect(r);

            // The new row is started straight after advancing r, so the 11-pixel indent applies
            // from x = 2.
            r = NewRow(r, BIG);

            List<char> chars = new List<char>();
            chars.Add('q');
            chars.Add('w');
            chars.Add('e');
            chars.Add('r');
            chars.Add('t');
            chars.Add('z');
            chars.Add('u');
            chars.Add('i');
            chars.Add('o');
            chars.Add('p');
            chars.Add('ü');
            foreach (char c in chars)
            {
                CreateNormalButton(r, c);
                r = PositionButtonRect(r);
            }
            CreateNormalButton(r, '+', '*');
            r = PositionButtonRect(r);

            r = AddBackSpaceButton(r, SMALL);

            // 3rd Row 
            r = NewRow(r, 3);

            chars = new List<char>();
            chars.Add('a');
            chars.Add('s');
            chars.Add('d');
            chars.Add('f');
            chars.Add('g');
            chars.Add('h');
            chars.Add('j');
            chars.Add('k');
            chars.Add('l');
            chars.Add('ö');
            chars.Add('ä');
            foreach (char c in chars)
            {
                CreateNormalButton(r, c);
                r = PositionButtonRect(r);
            }
            CreateNormalButton(r, '#', '\'');
            r = PositionButtonRect(r);
            // The fourth row starts directly after the '#' key without a blank line, but with the
            // same indent of 4 as the other layouts.
            r = NewRow(r, 4);
            CreateNormalButton(r, '<', '>');
            r = PositionButtonRect(r);
            chars = new List<char>();
            chars.Add('y');
            chars.Add('x');
            chars.Add('c');
            chars.Add('v');
            chars.Add('b');
            chars.Add('n');
            chars.Add('m');
            foreach (char c in chars)
            {
                CreateNormalButton(r, c);
                r = PositionButtonRect(r);
            }
            CreateNormalButton(r, ',', ';');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '.', ':');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '-', '_');
            r = PositionButtonRect(r);
            // Eleven fourth-row keys put Enter at x = 552, as in the Czech layout.
            LoadEnterButtonAndLastRow(r);
        }

        /// <summary>
        /// This builds the US International keyboard, which is also the fallback for unlisted
        /// layouts and for a missing save file. Unlike most layouts here, backspace is a wide key
        /// at the end of the third row.
        /// </summary>
        private void LoadUSInternational()
        {
            Rectangle r = new Rectangle(SPACE_X, SPACE_Y, BUTTON_WIDTH, BUTTON_HEIGHT);

            // The grave/tilde key is created with the dead-key helper. The result is the same
            // plain KeyButton as any two-character key.
            CreateDeadKeyButton(r, '`', '~');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '1', '!');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '2', '@');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '3', '#');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '4', '$');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '5', '%');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '6', '^');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '7', '&');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '8', '*');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '9', '(');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '0', ')');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '-', '_');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '=', '+');
            r = PositionButtonRect(r);

            // The second row has thirteen keys: ten letters followed by the bracket keys and the
            // backslash key, from x = 13 to x = 577.
            r = NewRow(r, BIG);

            List<char> chars = new List<char>();
            chars.Add('q');
            chars.Add('w');
            chars.Add('e');
            chars.Add('r');
            chars.Add('t');
            chars.Add('y');
            chars.Add('u');
            chars.Add('i');
            chars.Add('o');
            chars.Add('p');
            foreach (char c in chars)
            {
                CreateNormalButton(r, c);
                r = PositionButtonRect(r);
            }
            CreateNormalButton(r, '[', '{');
            r = PositionButtonRect(r);
            CreateNormalButton(r, ']', '}');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '\\', '|');
            r = PositionButtonRect(r);

            // 3rd Row 
            r = NewRow(r, 3);

            chars = new List<char>();
            chars.Add('a');
            chars.Add('s');
            chars.Add('d');
            chars.Add('f');
            chars.Add('g');
            chars.Add('h');
            chars.Add('j');
            chars.Add('k');
            chars.Add('l');
            foreach (char c in chars)
            {
                CreateNormalButton(r, c);
                r = PositionButtonRect(r);
            }
            CreateNormalButton(r, ';', ':');
            r = PositionButtonRect(r);
            CreateDeadKeyButton(r, '\'', '"');
            r = PositionButtonRect(r);

            // With size 2 the key is 75 wide at x = 24 + 11 * 47 = 541. The return value is
            // discarded, so r stays 45 wide for NewRow.
            AddBackSpaceButton(r, 2);

            // 4th Row
            r = NewRow(r, 4);

            chars = new List<char>();
            chars.Add('z');
            chars.Add('x');
            chars.Add('c');
            chars.Add('v');
            chars.Add('b');
            chars.Add('n');
            chars.Add('m');

            foreach (char c in chars)
            {
                CreateNormalButton(r, c);
                r = PositionButtonRect(r);
            }
            CreateNormalButton(r, ',', '<');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '.', '>');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '/', '?');
            r = PositionButtonRect(r);

            // Ten fourth-row keys from x = 35 leave r at 505, so Enter spans 505 to 580.
            LoadEnterButtonAndLastRow(r);
        }

        /// <summary>
        /// This builds a French keyboard with azerty letter order. The digit row has accented and
        /// punctuation characters as second characters, backspace closes the second row, and the
        /// third row ends with ù and *.
        /// </summary>
        private void LoadFrench()
        {
            Rectangle r = new Rectangle(SPACE_X, SPACE_Y, BUTTON_WIDTH, BUTTON_HEIGHT);

            // This key's upper character is a space.
            CreateNormalButton(r, '²', ' ');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '1', '&');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '2', 'é');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '3', '"');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '4', '\'');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '5', '(');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '6', '-');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '7', 'è');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '8', '_');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '9', 'ç');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '0', 'à');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '°', ')');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '+', '=');
            r = PositionButtonRect(r);

            r = NewRow(r, BIG);

            List<char> chars = new List<char>();
            chars.Add('a');
            chars.Add('z');
            chars.Add('e');
            chars.Add('r');
            chars.Add('t');
            chars.Add('y');
            chars.Add('u');
            chars.Add('i');
            chars.Add('o');
            chars.Add('p');
            foreach (char c in chars)
            {
                CreateNormalButton(r, c);
                r = PositionButtonRect(r);
            }
            CreateDeadKeyButton(r, '^', '"');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '$', '£');
            r = PositionButtonRect(r);

            r = AddBackSpaceButton(r, SMALL);

            // 3rd Row 
            r = NewRow(r, 3);

            chars = new List<char>();
            chars.Add('q');
            chars.Add('s');
            chars.Add('d');
            chars.Add('f');
            chars.Add('g');
            chars.Add('h');
            chars.Add('j');
            chars.Add('k');
            chars.Add('l');
            chars.Add('m');
            foreach (char c in chars)
            {
                CreateNormalButton(r, c);
                r = PositionButtonRect(r);
            }
            // The third row has twelve keys, leaving r at x = 24 + 12 * 47 = 588 before NewRow
            // moves it to the fourth row.
            CreateNormalButton(r, 'ù', '%');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '*', 'µ');
            r = PositionButtonRect(r);
            r = NewRow(r, 4);
            CreateNormalButton(r, '<', '>');
            r = PositionButtonRect(r);
            chars = new List<char>();
            chars.Add('w');
            chars.Add('x');
            chars.Add('c');
            chars.Add('v');
            chars.Add('b');
            chars.Add('n');
            foreach (char c in chars)
            {
                CreateNormalButton(r, c);
                r = PositionButtonRect(r);
            }
            CreateNormalButton(r, ',', '?');
            r = PositionButtonRect(r);
            CreateNormalButton(r, ';', '.');
            r = PositionButtonRect(r);
            CreateNormalButton(r, ':', '/');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '!', '§');
            r = PositionButtonRect(r);
            LoadEnterButtonAndLastRow(r);
        }

        /// <summary>
        /// This builds a Greek keyboard on a US-style number row. Greek letters fill the other rows
        /// and are cased by the current culture, except for the two explicit pairs at the start of
        /// the second row.
        /// </summary>
        private void LoadGreek()
        {
            Rectangle r = new Rectangle(SPACE_X, SPACE_Y, BUTTON_WIDTH, BUTTON_HEIGHT);

            CreateNormalButton(r, '`', '~');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '1', '!');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '2', '@');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '3', '#');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '4', '$');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '5', '%');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '6', '^');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '7', '&');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '8', '*');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '9', '(');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '0', ')');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '-', '_');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '=', '+');
            r = PositionButtonRect(r);

            r = NewRow(r, BIG);

            // The second row begins with two explicit pairs instead of letters from the list, so
            // their second characters are not derived by char.ToUpper.
            CreateNormalButton(r, ';', ':');
            r = PositionButtonRect(r);
            // Final sigma is paired with a fixed second character rather than a culture-derived
            // capital.
            CreateNormalButton(r, 'ς', '΅');
            r = PositionButtonRect(r);

            List<char> chars = new List<char>();
            chars.Add('ε');
            chars.Add('ρ');
            chars.Add('τ');
            chars.Add('υ');
            chars.Add('θ');
            chars.Add('ι');
            chars.Add('ο');
            chars.Add('π');

            foreach (char c in chars)
            {
                CreateNormalButton(r, c);
                r = PositionButtonRect(r);
            }

            CreateNormalButton(r, '[', '{');
            r = PositionButtonRect(r);
            CreateNormalButton(r, ']', '}');
            r = PositionButtonRect(r);

            r = AddBackSpaceButton(r, SMALL);

            // 3rd Row 
            r = NewRow(r, 3);

            chars = new List<char>();
            chars.Add('α');
            chars.Add('σ');
            chars.Add('δ');
            chars.Add('φ');
            chars.Add('γ');
            chars.Add('η');
            chars.Add('ξ');
            chars.Add('κ');
            chars.Add('λ');

            foreach (char c in chars)
            {
                CreateNormalButton(r, c);
                r = PositionButtonRect(r);
            }

            // The third row has twelve keys: nine letters, this dead-key pair, a quote key and a
            // backslash key.
            CreateDeadKeyButton(r, '´', '¨');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '\'', '"');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '\\', '|');
            r = PositionButtonRect(r);

            r = NewRow(r, 4);

            CreateNormalButton(r, '<', '>');
            r = PositionButtonRect(r);

            chars = new List<char>();
            chars.Add('ζ');
            chars.Add('χ');
            chars.Add('ψ');
            chars.Add('ω');
            chars.Add('β');
            chars.Add('ν');
            chars.Add('μ');

            foreach (char c in chars)
            {
                CreateNormalButton(r, c);
                r = PositionButtonRect(r);
            }
            CreateNormalButton(r, ',', '<');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '.', '>');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '/', '?');
            r = PositionButtonRect(r);

            LoadEnterButtonAndLastRow(r);
        }

        /// <summary>
        /// This builds a Dutch keyboard. Dead-key pairs close the number row and follow the
        /// second-row letters, a third dead key sits in the third row, and the fourth row opens
        /// with a bracket key.
        /// </summary>
        private void LoadDutch()
        {
            Rectangle r = new Rectangle(SPACE_X, SPACE_Y, BUTTON_WIDTH, BUTTON_HEIGHT);

            CreateNormalButton(r, '@', '§');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '1', '!');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '2', '"');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '3', '#');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '4', '$');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '5', '%');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '6', '&');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '7', '_');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '8', '(');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '9', ')');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '0', '\'');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '/', '?');
            r = PositionButtonRect(r);
            CreateDeadKeyButton(r, '°', '~');
            r = PositionButtonRect(r);

            r = NewRow(r, BIG);

            List<char> chars = new List<char>();
            chars.Add('q');
            chars.Add('w');
            chars.Add('e');
            chars.Add('r');
            chars.Add('t');
            chars.Add('y');
            chars.Add('u');
            chars.Add('i');
            chars.Add('o');
            chars.Add('p');
            foreach (char c in chars)
            {
                CreateNormalButton(r, c);
                r = PositionButtonRect(r);
            }
            CreateDeadKeyButton(r, '¨', '^');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '*', '|');
            r = PositionButtonRect(r);

            r = AddBackSpaceButton(r, SMALL);

            // 3rd Row 
            r = NewRow(r, 3);

            chars = new List<char>();
            chars.Add('a');
            chars.Add('s');
            chars.Add('d');
            chars.Add('f');
            chars.Add('g');
            chars.Add('h');
            chars.Add('j');
            chars.Add('k');
            chars.Add('l');
            foreach (char c in chars)
            {
                CreateNormalButton(r, c);
                r = PositionButtonRect(r);
            }
            CreateNormalButton(r, '+', '±');
            r = PositionButtonRect(r);
            CreateDeadKeyButton(r, '´', '`');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '<', '>');
            r = PositionButtonRect(r);

            r = NewRow(r, 4);

            // The fourth row has the closing bracket as its first character and the opening
            // bracket as its second.
            CreateNormalButton(r, ']', '[');
            r = PositionButtonRect(r);

            chars = new List<char>();
            chars.Add('z');
            chars.Add('x');
            chars.Add('c');
            chars.Add('v');
            chars.Add('b');
            chars.Add('n');
            chars.Add('m');

            foreach (char c in chars)
            {
                CreateNormalButton(r, c);
                r = PositionButtonRect(r);
            }
            CreateNormalButton(r, ',', ';');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '.', ':');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '-', '=');
            r = PositionButtonRect(r);

            LoadEnterButtonAndLastRow(r);
        }

        /// <summary>
        /// This builds an Italian keyboard in which accented vowels sit on their own keys with
        /// fixed pairs. None of its keys use char.ToUpper beyond the plain letters.
        /// </summary>
        private void LoadItalian()
        {
            Rectangle r = new Rectangle(SPACE_X, SPACE_Y, BUTTON_WIDTH, BUTTON_HEIGHT);

            CreateNormalButton(r, '\\', '|');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '1', '!');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '2', '"');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '3', '£');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '4', '$');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '5', '%');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '6', '&');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '7', '/');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '8', '(');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '9', ')');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '0', '=');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '\'', '?');
            r = PositionButtonRect(r);
            CreateNormalButton(r, 'ì', '^');
            r = PositionButtonRect(r);

            r = NewRow(r, BIG);

            List<char> chars = new List<char>();
            chars.Add('q');
            chars.Add('w');
            chars.Add('e');
            chars.Add('r');
            chars.Add('t');
            chars.Add('y');
            chars.Add('u');
            chars.Add('i');
            chars.Add('o');
            chars.Add('p');
            foreach (char c in chars)
            {
                CreateNormalButton(r, c);
                r = PositionButtonRect(r);
            }
            CreateNormalButton(r, 'è', 'é');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '+', '*');
            r = PositionButtonRect(r);

            r = AddBackSpaceButton(r, SMALL);

            // 3rd Row 
            r = NewRow(r, 3);

            chars = new List<char>();
            chars.Add('a');
            chars.Add('s');
            chars.Add('d');
            chars.Add('f');
            chars.Add('g');
            chars.Add('h');
            chars.Add('j');
            chars.Add('k');
            chars.Add('l');
            foreach (char c in chars)
            {
                CreateNormalButton(r, c);
                r = PositionButtonRect(r);
            }
            CreateNormalButton(r, 'ò', 'ç');
            r = PositionButtonRect(r);
            // Two dead-key pairs end the third row, making twelve keys that finish at x = 24 + 11
            // * 47 = 541.
            CreateDeadKeyButton(r, 'à', '°');
            r = PositionButtonRect(r);
            CreateDeadKeyButton(r, 'ù', '§');
            r = PositionButtonRect(r);


            // Unlike most layouts here, the fourth row has no extra key before z, so its ten keys
            // leave r at 35 + 10 * 47 = 505 for Enter.
            r = NewRow(r, 4);

            chars = new List<char>();
            chars.Add('z');
            chars.Add('x');
            chars.Add('c');
            chars.Add('v');
            chars.Add('b');
            chars.Add('n');
            chars.Add('m');

            foreach (char c in chars)
            {
                CreateNormalButton(r, c);
                r = PositionButtonRect(r);
            }
            CreateNormalButton(r, ',', ';');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '.', ':');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '-', '_');
            r = PositionButtonRect(r);

            LoadEnterButtonAndLastRow(r);
        }

        /// <summary>
        /// This builds a Norwegian keyboard that mirrors the Danish one, with ø and æ in the
        /// opposite order and plain pairs instead of a dead key at the end of the number row.
        /// </summary>
        private void LoadNorwegian()
        {
            Rectangle r = new Rectangle(SPACE_X, SPACE_Y, BUTTON_WIDTH, BUTTON_HEIGHT);

            CreateNormalButton(r, '|', '§');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '1', '!');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '2', '"');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '3', '#');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '4', '¤');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '5', '%');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '6', '&');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '7', '/');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '8', '(');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '9', ')');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '0', '=');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '+', '?');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '\\', '`');
            r = PositionButtonRect(r);

            r = NewRow(r, BIG);

            List<char> chars = new List<char>();
            chars.Add('q');
            chars.Add('w');
            chars.Add('e');
            chars.Add('r');
            chars.Add('t');
            chars.Add('y');
            chars.Add('u');
            chars.Add('i');
            chars.Add('o');
            chars.Add('p');
            chars.Add('å');
            foreach (char c in chars)
            {
                CreateNormalButton(r, c);
                r = PositionButtonRect(r);
            }
            CreateDeadKeyButton(r, '¨', '^');
            r = PositionButtonRect(r);

            r = AddBackSpaceButton(r, SMALL);

            // 3rd Row 
            r = NewRow(r, 3);

            chars = new List<char>();
            chars.Add('a');
            chars.Add('s');
            chars.Add('d');
            chars.Add('f');
            chars.Add('g');
            chars.Add('h');
            chars.Add('j');
            chars.Add('k');
            chars.Add('l');
            chars.Add('ø');
            chars.Add('æ');
            foreach (char c in chars)
            {
                CreateNormalButton(r, c);
                r = PositionButtonRect(r);
            }
            CreateNormalButton(r, '\'', '*');
            r = PositionButtonRect(r);

            r = NewRow(r, 4);

            CreateNormalButton(r, '<', '>');
            r = PositionButtonRect(r);

            chars = new List<char>();
            chars.Add('z');
            chars.Add('x');
            chars.Add('c');
            chars.Add('v');
            chars.Add('b');
            chars.Add('n');
            chars.Add('m');

            foreach (char c in chars)
            {
                CreateNormalButton(r, c);
                r = PositionButtonRect(r);
            }
            CreateNormalButton(r, ',', ';');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '.', ':');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '-', '_');
            r = PositionButtonRect(r);

            LoadEnterButtonAndLastRow(r);
        }

        /// <summary>
        /// This builds a Russian keyboard with Cyrillic letters cased by the current culture. It
        /// has no backspace on the second row. Instead, a wide backspace sits at the end of the
        /// third row, as in the US layout.
        /// </summary>
        private void LoadRussian()
        {
            Rectangle r = new Rectangle(SPACE_X, SPACE_Y, BUTTON_WIDTH, BUTTON_HEIGHT);

            CreateNormalButton(r, 'ë', 'Ë');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '1', '!');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '2', '"');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '3', '№');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '4', ';');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '5', '%');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '6', ':');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '7', '?');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '8', '*');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '9', '(');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '0', ')');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '-', '_');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '=', '+');
            r = PositionButtonRect(r);

            r = NewRow(r, BIG);

            List<char> chars = new List<char>();
            chars.Add('й');
            chars.Add('ц');
            chars.Add('у');
            chars.Add('к');
            chars.Add('е');
            chars.Add('н');
            chars.Add('г');
            chars.Add('ш');
            chars.Add('щ');
            chars.Add('з');
            chars.Add('х');
            chars.Add('ъ');
            foreach (char c in chars)
            {
                CreateNormalButton(r, c);
                r = PositionButtonRect(r);
            }
            // This key closes a thirteen-key second row, at x = 13 + 12 * 47 = 577.
            CreateNormalButton(r, '\\', '/');
            r = PositionButtonRect(r);

            r = NewRow(r, 3);

            chars = new List<char>();
            chars.Add('ф');
            chars.Add('ы');
            chars.Add('в');
            chars.Add('а');
            chars.Add('п');
            chars.Add('р');
            chars.Add('о');
            chars.Add('л');
            chars.Add('д');
            chars.Add('ж');
            chars.Add('э');
            foreach (char c in chars)
            {
                CreateNormalButton(r, c);
                r = PositionButtonRect(r);
            }

            // Eleven letters from x = 24 put the 75-wide backspace at 541. The return value is
            // discarded, so r keeps its 45 width.
            AddBackSpaceButton(r, 2);

            r = NewRow(r, 4);

            chars = new List<char>();
            chars.Add('я');
            chars.Add('ч');
            chars.Add('с');
            chars.Add('м');
            chars.Add('и');
            chars.Add('т');
            chars.Add('ь');
            chars.Add('б');
            chars.Add('ю');

            foreach (char c in chars)
            {
                CreateNormalButton(r, c);
                r = PositionButtonRect(r);
            }
            // Ten fourth-row keys leave r at x = 505 for Enter.
            CreateNormalButton(r, '.', ',');
            r = PositionButtonRect(r);

            LoadEnterButtonAndLastRow(r);
        }

        /// <summary>
        /// This builds a Turkish keyboard with ğ, ü, ş, ö and ç placed among the Latin letters. A
        /// separate key carries the dotted i pair explicitly.
        /// </summary>
        private void LoadTurkish()
        {
            Rectangle r = new Rectangle(SPACE_X, SPACE_Y, BUTTON_WIDTH, BUTTON_HEIGHT);

            CreateNormalButton(r, '"', 'é');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '1', '!');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '2', '\'');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '3', '^');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '4', '+');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '5', '%');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '6', '&');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '7', '/');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '8', '(');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '9', ')');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '0', '=');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '*', '?');
            r = PositionButtonRect(r);
            // The last number-row key is created with the dead-key helper.
            CreateDeadKeyButton(r, '-', '_');
            r = PositionButtonRect(r);

            r = NewRow(r, BIG);

            List<char> chars = new List<char>();
            chars.Add('q');
            chars.Add('w');
            chars.Add('e');
            chars.Add('r');
            chars.Add('t');
            chars.Add('y');
            chars.Add('u');
            chars.Add('i');
            chars.Add('o');
            chars.Add('p');
            chars.Add('ğ');
            chars.Add('ü');
            foreach (char c in chars)
            {
                CreateNormalButton(r, c);
                r = PositionButtonRect(r);
            }

            // Twelve letters from x = 13 put the standard backspace at 577, closing the second
            // row.
            r = AddBackSpaceButton(r, SMALL);

            // 3rd Row 
            r = NewRow(r, 3);

            chars = new List<char>();
            chars.Add('a');
            chars.Add('s');
            chars.Add('d');
            chars.Add('f');
            chars.Add('g');
            chars.Add('h');
            chars.Add('j');
            chars.Add('k');
            chars.Add('l');
            chars.Add('ş');
            foreach (char c in chars)
            {
                CreateNormalButton(r, c);
                r = PositionButtonRect(r);
            }

            // This pair is fixed because char.ToUpper('i') gives 'I' outside a Turkish culture.
            // The plain 'i' in the letter list above still gets its capital from the current
            // culture.
            CreateNormalButton(r, 'i', 'İ');
            r = PositionButtonRect(r);
            CreateNormalButton(r, ',', ';');
            r = PositionButtonRect(r);
            r = NewRow(r, 4);
            CreateNormalButton(r, '<', '>');
            r = PositionButtonRect(r);

            chars = new List<char>();
            chars.Add('z');
            chars.Add('x');
            chars.Add('c');
            chars.Add('v');
            chars.Add('b');
            chars.Add('n');
            chars.Add('m');
            chars.Add('ö');
            chars.Add('ç');

            foreach (char c in chars)
            {
                CreateNormalButton(r, c);
                r = PositionButtonRect(r);
            }
            CreateNormalButton(r, '.', ':');
            r = PositionButtonRect(r);
            LoadEnterButtonAndLastRow(r);
        }

        /// <summary>
        /// This builds a three-row symbol panel: a disabled digit row, a row of letters and
        /// punctuation ending in backspace, and a key-set change button. It has no Shift, space or
        /// Enter keys.
        /// </summary>
        private void LoadSpecialChars()
        {
            Rectangle r = new Rectangle(SPACE_X, SPACE_Y, BUTTON_WIDTH, BUTTON_HEIGHT);

            List<char> chars = new List<char>();
            chars.Add('1');
            chars.Add('2');
            chars.Add('3');
            chars.Add('4');
            chars.Add('5');
            chars.Add('6');
            chars.Add('7');
            chars.Add('8');
            chars.Add('9');
            chars.Add('0');
            foreach (char c in chars)
            {
                // Each digit key is created and immediately disabled through the returned button.
                CreateNormalButton(r, c).Enabled = false;
                r = PositionButtonRect(r);
            }

            r = NewRow(r);

            chars = new List<char>();
            chars.Add('å');
            chars.Add('ä');
            chars.Add('ö');
            chars.Add('-');
            chars.Add('!');
            chars.Add('"');
            chars.Add('%');
            chars.Add('&');
            chars.Add('?');
            chars.Add('*');
            foreach (char c in chars)
            {
                CreateNormalButton(r, c);
                r = PositionButtonRect(r);
            }

            // Ten keys from x = 2 put backspace at x = 2 + 10 * 47 = 472, with the standard 45
            // width.
            keyButtons.Add(new SpecialKeyButton(r, BSKey, SpecialKeyButton.SpecialKeyType.sktBackspace));

            r = PositionButtonRect(r);

            // The new row starts at x = 2, y = 96, and two steps move the change button to x = 96.
            r = NewRow(r);
            r = PositionButtonRect(r);
            r = PositionButtonRect(r);

            // At this point Layout returns layoutSpecial, because the setter stores the field
            // before calling this routine, so the button receives the panel's own layout value.
            keyButtons.Add(new KeySetChangeButton(r, Layout, "Return") { Style = KeyButtonBase.ButtonStyle.bsToggleButton });
        }

        /// <summary>
        /// This builds a Swedish/Finnish keyboard with no key to the left of 1. Backspace therefore
        /// ends the first row instead of the second, and the second row ends with a dead-key pair.
        /// </summary>
        private void LoadSwedish()
        {
            Rectangle r = new Rectangle(SPACE_X, SPACE_Y, BUTTON_WIDTH, BUTTON_HEIGHT);

            CreateCapsIndependentButton(r, '1', '!');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '2', '"');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '3', '#');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '4', '¤');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '5', '%');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '6', '&');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '7', '/');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '8', '(');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '9', ')');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '0', '=');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '+', '?');
            r = PositionButtonRect(r);
            CreateDeadKeyButton(r, '´', '`');
            r = PositionButtonRect(r);

            // Twelve number-row keys put backspace at x = 2 + 12 * 47 = 566.
            keyButtons.Add(new SpecialKeyButton(r, BSKey, SpecialKeyButton.SpecialKeyType.sktBackspace));

            r = PositionButtonRect(r);

            r = NewRow(r, BIG);

            List<char> chars = new List<char>();
            chars.Add('q');
            chars.Add('w');
            chars.Add('e');
            chars.Add('r');
            chars.Add('t');
            chars.Add('y');
            chars.Add('u');
            chars.Add('i');
            chars.Add('o');
            chars.Add('p');
            chars.Add('å');
            foreach (char c in chars)
            {
                CreateNormalButton(r, c);
                r = PositionButtonRect(r);
            }
            CreateDeadKeyButton(r, '^', '¨');
            r = PositionButtonRect(r);

            r = NewRow(r, 3);

            chars = new List<char>();
            chars.Add('a');
            chars.Add('s');
            chars.Add('d');
            chars.Add('f');
            chars.Add('g');
            chars.Add('h');
            chars.Add('j');
            chars.Add('k');
            chars.Add('l');
            chars.Add('ö');
            chars.Add('ä');
            foreach (char c in chars)
            {
                CreateNormalButton(r, c);
                r = PositionButtonRect(r);
            }
            // This passes the first character of a one-character string, which is the apostrophe,
            // paired with '*'.
            CreateNormalButton(r, "'".ToCharArray()[0], '*');
            r = PositionButtonRect(r);

            r = NewRow(r, 4);

            chars = new List<char>();
            chars.Add('z');
            chars.Add('x');
            chars.Add('c');
            chars.Add('v');
            chars.Add('b');
            chars.Add('n');
            chars.Add('m');

            foreach (char c in chars)
            {
                CreateNormalButton(r, c);
                r = PositionButtonRect(r);
            }
            CreateNormalButton(r, ',', ';');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '.', ':');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '-', '_');
            r = PositionButtonRect(r);

            LoadEnterButtonAndLastRow(r);
        }

        /// <summary>
        /// This builds a Spanish keyboard with ñ on the third row. Backspace ends the second row,
        /// and dead-key pairs follow p and ñ.
        /// </summary>
        private void LoadSpanish()
        {
            Rectangle r = new Rectangle(SPACE_X, SPACE_Y, BUTTON_WIDTH, BUTTON_HEIGHT);

            CreateNormalButton(r, '°', 'ª');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '1', '!');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '2', '"');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '3', '·');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '4', '$');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '5', '%');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '6', '&');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '7', '/');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '8', '(');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '9', ')');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '0', '=');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '\'', '?');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '¡', '¿');
            r = PositionButtonRect(r);

            r = NewRow(r, BIG);

            List<char> chars = new List<char>();
            chars.Add('q');
            chars.Add('w');
            chars.Add('e');
            chars.Add('r');
            chars.Add('t');
            chars.Add('y');
            chars.Add('u');
            chars.Add('i');
            chars.Add('o');
            chars.Add('p');
            foreach (char c in chars)
            {
                CreateNormalButton(r, c);
                r = PositionButtonRect(r);
            }
            CreateDeadKeyButton(r, '`', '^');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '+', '*');
            r = PositionButtonRect(r);

            r = AddBackSpaceButton(r, SMALL);

            // 3rd Row 
            r = NewRow(r, 3);

            chars = new List<char>();
            chars.Add('a');
            chars.Add('s');
            chars.Add('d');
            chars.Add('f');
            chars.Add('g');
            chars.Add('h');
            chars.Add('j');
            chars.Add('k');
            chars.Add('l');
            chars.Add('ñ');
            foreach (char c in chars)
            {
                CreateNormalButton(r, c);
                r = PositionButtonRect(r);
            }
            CreateDeadKeyButton(r, '´', '¨');
            r = PositionButtonRect(r);
            // The single-character helper derives Ç from ç through the current culture.
            CreateNormalButton(r, 'ç');
            r = PositionButtonRect(r);

            r = NewRow(r, 4);

            CreateNormalButton(r, '<', '>');
            r = PositionButtonRect(r);

            chars = new List<char>();
            chars.Add('z');
            chars.Add('x');
            chars.Add('c');
            chars.Add('v');
            chars.Add('b');
            chars.Add('n');
            chars.Add('m');

            foreach (char c in chars)
            {
                CreateNormalButton(r, c);
                r = PositionButtonRect(r);
            }
            CreateNormalButton(r, ',', ';');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '.', ':');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '-', '_');
            r = PositionButtonRect(r);

            LoadEnterButtonAndLastRow(r);
        }

        /// <summary>
        /// This builds a four-column numeric pad set 212 pixels from the left. Each row is reset to
        /// that column instead of using NewRow, and Enter is stretched across three slots at the
        /// bottom.
        /// </summary>
        private void LoadNumeral()
        {
            // The pad columns fall at x = 212, 259, 306 and 353, so the pad spans 212 to 398.
            int xLeft = 212;
            int yTop = 2;
            Rectangle r = new Rectangle(xLeft, yTop, BUTTON_WIDTH, BUTTON_HEIGHT);

            CreateCapsIndependentButton(r, '7', '7');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '8', '8');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '9', '9');
            r = PositionButtonRect(r);
            // Backspace fills the fourth column of the first row, at x = 353.
            keyButtons.Add(new SpecialKeyButton(r, BSKey, SpecialKeyButton.SpecialKeyType.sktBackspace));
            // This works like NewRow but returns to x = 212 instead of the 2-pixel margin, and
            // moves down 47.
            r.Offset(xLeft - r.Left, BUTTON_HEIGHT + SPACE_Y);

            CreateCapsIndependentButton(r, '4', '4');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '5', '5');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '6', '6');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '.', '.');
            r.Offset(xLeft - r.Left, BUTTON_HEIGHT + SPACE_Y);

            CreateCapsIndependentButton(r, '1', '1');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '2', '2');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '3', '2');
            r = PositionButtonRect(r);
            CreateNormalButton(r, ',', ',');
            r.Offset(xLeft - r.Left, BUTTON_HEIGHT + SPACE_Y);

            CreateCapsIndependentButton(r, '0', '0');
            r = PositionButtonRect(r);
            // Three slots and their two gaps give 3 * 45 + 2 * 2 = 139. Starting at x = 259, Enter
            // ends at 398, level with the right edge of the fourth column.
            r.Width = 3 * BUTTON_WIDTH + 2 * SPACE_X;
            keyButtons.Add(new SpecialKeyButton(r, "Enter", SpecialKeyButton.SpecialKeyType.sktReturn));

        }

        /// <summary>
        /// This builds a keyboard with a digit row, three letter rows, and a bottom row of Shift,
        /// space and Caps Lock. It lays out its own Enter and last row with a narrower space bar
        /// instead of calling LoadEnterButtonAndLastRow.
        /// </summary>
        private void LoadCLIA()
        {
            Rectangle r = new Rectangle(SPACE_X, SPACE_Y, BUTTON_WIDTH, BUTTON_HEIGHT);

            CreateCapsIndependentButton(r, '1', '1');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '2', '2');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '3', '3');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '4', '4');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '5', '5');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '6', '6');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '7', '7');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '8', '8');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '9', '(');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '0', ')');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '-', '_');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '=', '=');
            r = PositionButtonRect(r);

            r = NewRow(r, BIG);

            List<char> chars = new List<char>();
            chars.Add('q');
            chars.Add('w');
            chars.Add('e');
            chars.Add('r');
            chars.Add('t');
            chars.Add('y');
            chars.Add('u');
            chars.Add('i');
            chars.Add('o');
            chars.Add('p');
            foreach (char c in chars)
            {
                CreateNormalButton(r, c);
                r = PositionButtonRect(r);
            }
            CreateNormalButton(r, '[', '[');
            r = PositionButtonRect(r);
            CreateNormalButton(r, ']', ']');
            // NewRow is called straight after the ']' key without advancing r. That is harmless
            // because NewRow resets x.
            r = NewRow(r, 3);

            chars = new List<char>();
            chars.Add('a');
            chars.Add('s');
            chars.Add('d');
            chars.Add('f');
            chars.Add('g');
            chars.Add('h');
            chars.Add('j');
            chars.Add('k');
            chars.Add('l');
            foreach (char c in chars)
            {
                CreateNormalButton(r, c);
                r = PositionButtonRect(r);
            }

            // Nine letters from x = 24 put the 75-wide backspace at 447. Its result is discarded,
            // so r keeps its 45 width.
            AddBackSpaceButton(r, 2);

            r = NewRow(r, 4);

            chars = new List<char>();
            chars.Add('z');
            chars.Add('x');
            chars.Add('c');
            chars.Add('v');
            chars.Add('b');
            chars.Add('n');
            chars.Add('m');

            foreach (char c in chars)
            {
                CreateNormalButton(r, c);
                r = PositionButtonRect(r);
            }
            CreateNormalButton(r, '<', '<');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '>', '>');
            r = PositionButtonRect(r);
            // This uses the same widen-and-shift as LoadEnterButtonAndLastRow. Nine fourth-row
            // keys leave r at 458, so Enter spans 458 to 533.
            r.Inflate(15, 0);
            r.Offset(15, 0);
            keyButtons.Add(new SpecialKeyButton(r, "Enter", SpecialKeyButton.SpecialKeyType.sktReturn));
            r.Inflate(-15, 0);
            r = NewRow(r);

            Rectangle s = new Rectangle(r.X, r.Y, 135, r.Height);
            Rectangle t = new Rectangle(r.X + 135 + 2, r.Y, 300, r.Height);
            // The Caps Lock x works out to 2 + 135 + 2 + 348 + 2 - 48 = 441. This leaves the same
            // 2-pixel gap after the 300-wide space bar, which ends at 139 + 300 = 439.
            Rectangle u = new Rectangle(r.X + 135 + 2 + 348 + 2 - 48, r.Y, 135, r.Height);

            keyButtons.Add(new ModifierKeyButton(s, ModifierKey.ShiftKey, "Shift") { CombinationKey = true });
            keyButtons.Add(new KeyButton(t, ' ', ' '));
            keyButtons.Add(new ModifierKeyButton(u, ModifierKey.CapsLock, "CAPS LOCK") { Style = KeyButtonBase.ButtonStyle.bsToggleButton });
        }

        /// <summary>
        /// This builds a Romanian keyboard on a US-like number row. ă, î, ş and ţ sit at the row
        /// ends, with î and ţ given fixed capitals, and backspace ends the second row.
        /// </summary>
        private void LoadRomanian()
        {
            Rectangle r = new Rectangle(SPACE_X, SPACE_Y, BUTTON_WIDTH, BUTTON_HEIGHT);

            CreateNormalButton(r, ';', '°');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '1', '!');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '2', '@');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '3', '#');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '4', '$');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '5', '%');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '6', '^');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '7', '&');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '8', '*');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '9', '(');
            r = PositionButtonRect(r);
            CreateCapsIndependentButton(r, '0', ')');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '-', '_');
            r = PositionButtonRect(r);
            CreateDeadKeyButton(r, '=', '+');

            r = PositionButtonRect(r);

            // Second row 
            r = NewRow(r, BIG);

            List<char> chars = new List<char>();
            chars.Add('q');
            chars.Add('w');
            chars.Add('e');
            chars.Add('r');
            chars.Add('t');
            chars.Add('y');
            chars.Add('u');
            chars.Add('i');
            chars.Add('o');
            chars.Add('p');
            chars.Add('ă');
            foreach (char c in chars)
            {
                CreateNormalButton(r, c);
                r = PositionButtonRect(r);
            }
            // The capital is given explicitly here instead of being derived by char.ToUpper.
            CreateNormalButton(r, 'î', 'Î');
            r = PositionButtonRect(r);

            r = AddBackSpaceButton(r, SMALL);

            // 3rd Row 
            r = NewRow(r, 3);

            chars = new List<char>();
            chars.Add('a');
            chars.Add('s');
            chars.Add('d');
            chars.Add('f');
            chars.Add('g');
            chars.Add('h');
            chars.Add('j');
            chars.Add('k');
            chars.Add('l');
            chars.Add('ş');
            foreach (char c in chars)
            {
                CreateNormalButton(r, c);
                r = PositionButtonRect(r);
            }
            // The third row ends with this fixed pair, making eleven keys from x = 24.
            CreateNormalButton(r, 'ţ', 'Ţ');
            r = PositionButtonRect(r);

            // 4th Row
            r = NewRow(r, 4);

            CreateNormalButton(r, '\\', '|');
            r = PositionButtonRect(r);

            chars = new List<char>();
            chars.Add('z');
            chars.Add('x');
            chars.Add('c');
            chars.Add('v');
            chars.Add('b');
            chars.Add('n');
            chars.Add('m');

            foreach (char c in chars)
            {
                CreateNormalButton(r, c);
                r = PositionButtonRect(r);
            }
            CreateNormalButton(r, ',', ';');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '.', ':');
            r = PositionButtonRect(r);
            CreateNormalButton(r, '/', '?');
            r = PositionButtonRect(r);

            LoadEnterButtonAndLastRow(r);
        }
        #endregion
    }
}
