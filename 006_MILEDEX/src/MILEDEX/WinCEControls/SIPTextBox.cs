/*
 * A Windows Forms text box that decides, key by key, whether to let the native control insert a
 * character or to build the new text itself. On the self-built path it maps Latin keys to Greek or
 * Cyrillic letters and Ctrl or Alt chords to accented Latin letters. It also forces upper case or
 * digits, drops keys barred by the folder and cassette-scan modes, and fuses an accent mark typed
 * before a letter into one accented letter. Focus moves along NextControl links: Tab and Enter
 * follow them forward, and Shift+Tab searches backward for the control whose NextControl points
 * here. Shift, Ctrl, Alt and caps-lock state live in static fields that OnKeyDown and OnKeyUp
 * write and OnKeyPress reads, so every instance shares them.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace MILEDEX.WinCEControls
{
	public class SIPTextBox : TextBox
	{
		/// <summary>
		/// Keys listed here are dropped when FolderProof is set. Besides path separators and
		/// wildcards, the list also bars space, square brackets, braces and the dot.
		/// </summary>
		public static readonly char[] InvalidFolderChars = new char[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|', ' ', '[', ']', '{', '}', '.' };
		/// <summary>
		/// Modifier state is static, so all instances share it and it survives focus moving between
		/// boxes. OnKeyDown and OnKeyUp write it, and OnKeyPress, which runs after OnKeyDown, reads
		/// it.
		/// </summary>
		private static bool ctrlKey = false;
		private static bool altKey = false;
		private static bool shiftKey = false;
		/// <summary>
		/// Caps-lock state is not read from the keyboard. KeyValue 20 toggles it, and OnKeyPress
		/// infers it from the case of each typed letter compared with shiftKey.
		/// </summary>
		private static bool CapsLock = false;
		/// <summary>
		/// Only feeds the focus trace. It counts down on each focus and goes back to 3 when a
		/// visible, enabled box takes focus while it is still above zero.
		/// </summary>
		private int iter = 3;

		public delegate void GreekCharacterChangedHandler(bool GreekCharacter);
		public delegate void RussianCharacterChangedHandler(bool RussianCharacter);

		bool _folderProof;
		public bool FolderProof
		{
			get { return _folderProof; }
			set { _folderProof = value; }
		}

		bool _cassetteCodeScanProof;
		public bool CassetteCodeScanProof
		{
			get { return _cassetteCodeScanProof; }
			set { _cassetteCodeScanProof = value; }
		}

		public SIPTextBox()
		{
			// AcceptsTab lets Tab reach OnKeyPress, which then moves focus along the NextControl
			// chain itself instead of by tab order.
			AcceptsTab = true;
		}

		/// <summary>
		/// Text as it was when this box last took focus; Escape in OnKeyDown puts it back.
		/// </summary>
		private string editString;

		bool _diacriticCharacters;
		public bool DiacriticCharacters
		{
			get { return _diacriticCharacters; }
			set { _diacriticCharacters = value; }
		}

		bool _greekCharacters;
		public bool GreekCharacters
		{
			get { return _greekCharacters; }
			set { _greekCharacters = value; }
		}

		bool _russianCharacters;
		public bool RussianCharacters
		{
			get { return _russianCharacters; }
			set { _russianCharacters = value; }
		}

		/// <summary>
		/// Back link set on a SIPTextBox when Enter moves focus to it from another box. Shift+Tab
		/// does not read it and searches NextControl links instead.
		/// </summary>
		Control _lastControl;
		public Control LastControl
		{
			get { return _lastControl; }
			set { _lastControl = value; }
		}

		/// <summary>
		/// Forward link for Tab and Enter; GetLastControl also scans these links across the form to
		/// find a predecessor.
		/// </summary>
		Control _nextControl;
		public Control NextControl
		{
			get { return _nextControl; }
			set { _nextControl = value; }
		}


		public event GreekCharacterChangedHandler GreekCharacterChanged;
		public event RussianCharacterChangedHandler RussianCharacterChanged;

		/// <summary>
		/// The EventArgs argument is not passed on; handlers receive the current GreekCharacters
		/// value.
		/// </summary>
		protected virtual void OnGreekCharacterChanged(EventArgs e)
		{
			if (GreekCharacterChanged != null)
			{
				GreekCharacterChanged(GreekCharacters);
			}
		}
		protected virtual void OnRussianCharacterChanged(EventArgs e)
		{
			if (RussianCharacterChanged != null)
			{
				RussianCharacterChanged(RussianCharacters);
			}
		}

		/// <summary>
		/// This event has the same name as the inherited MouseUp, so code subscribing through a
		/// SIPTextBox reference attaches to this one. OnMouseUp raises the inherited event through
		/// base and then this one.
		/// </summary>
		public event MouseEventHandler MouseUp;

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);
			if (MouseUp != null)
			{
				MouseUp(this, e);
			}
		}

		protected override void OnGotFocus(EventArgs e)
		{
			iter--;

            Trace.WriteLine("2024-03-19 In SIPTextBox-OnGotFocus, this.Name = {0}. Now base.OnGotFocus", this.Name);

            base.OnGotFocus (e);

			// The snapshot is retaken on every focus, so Escape restores the text from when the
			// box was last entered.
			editString = this.Text;

			if (this.Visible && this.Enabled)
			{ 
				this.SelectAll();				
			}

			// A hidden or disabled box that receives focus passes it on to the next visible,
			// enabled control in the chain.
			Control myNextControl = null;
			if ( (!this.Visible) || (!this.Enabled)) 
			{				
				myNextControl = NextAvailableControl(this);
				if (myNextControl != null)
				{ 
					myNextControl.Focus();					
				}
			}

			else if (iter > 0) 
			{
                Trace.WriteLine(string.Format("2023-11-03 In SIPTextBox-OnGotFocus (NOT Calling base.OnGotFocus), this.Name = {0}, iter = {1}", this.Name, iter), this.Name);
                iter = 3;
			}
		}

		/// <summary>
		/// Replaces the accent mark at pos-1 and the letter at pos with one accented letter.
		/// Example: "caf'e" with pos 4 and SelectionStart 5 gives "caf" + 'é' + "" = "café" and a
		/// newSelectionStart of 4. A letter with no acute form leaves text and caret unchanged. It
		/// reads this.SelectionStart, so the caret must already sit after the letter.
		/// </summary>
		string FixAcuteChar(string text, int pos, out int newSelectionStart)
		{
			char newChar = text[pos];
			newSelectionStart = this.SelectionStart ;

			bool fixed1 = false;

			if (newChar == 'a')
			{
				newChar = 'á';
				fixed1 = true;
			}
			else if (newChar == 'A')
			{
				newChar = 'Á';
				fixed1 = true;
			}
			else if (newChar == 'e')
			{
				newChar = 'é';
				fixed1 = true;
			}
			else if (newChar == 'E')
			{
				newChar = 'É';
				fixed1 = true;
			}
			else if (newChar == 'i')
			{
				newChar = 'í';
				fixed1 = true;
			}
			else if (newChar == 'I')
			{
				newChar = 'Í';
				fixed1 = true;
			}
			else if (newChar == 'o')
			{
				newChar = 'ó';
				fixed1 = true;
			}
			else if (newChar == 'O')
			{
				newChar = 'Ó';
				fixed1 = true;
			}
			else if (newChar == 't')
			{
				newChar = 'ť';
				fixed1 = true;
			}
			else if (newChar == 'T')
			{
				newChar = 'Ť';
				fixed1 = true;
			}
			else if (newChar == 'u')
			{
				newChar = 'ú';
				fixed1 = true;
			}
			else if (newChar == 'U')
			{
				newChar = 'Ú';
				fixed1 = true;
			}
			else if (newChar == 'y')
			{
				newChar = 'ý';
				fixed1 = true;
			}
			else if (newChar == 'Y')
			{
				newChar = 'Ý';
				fixed1 = true;
			}

			if (fixed1)
			{
				// The left part keeps text[0..pos-2], which drops the mark, and the right part
				// keeps everything after pos.
				text = text.Remove(pos-1,text.Length-pos+1) + newChar + text.Remove(0,pos+1);
				newSelectionStart -= 1;
			}


			return text;
		}

		/// <summary>
		/// Uses the same splice as FixAcuteChar for the backtick mark, but only a, A, e and E have
		/// grave forms here.
		/// </summary>
		string FixGraveChar(string text, int pos, out int newSelectionStart)
		{
			char newChar = text[pos];
			newSelectionStart = this.SelectionStart ;

			bool fixed1 = false;

			if (newChar == 'a')
			{
				newChar = 'à';
				fixed1 = true;
			}
			else if (newChar == 'A')
			{
				newChar = 'À';
				fixed1 = true;
			}
			else if (newChar == 'e')
			{
				newChar = 'è';
				fixed1 = true;
			}
			else if (newChar == 'E')
			{
				newChar = 'È';
				fixed1 = true;
			}
			
			if (fixed1)
			{
				text = text.Remove(pos-1,text.Length-pos+1) + newChar + text.Remove(0,pos+1);
				newSelectionStart -= 1;
			}


			return text;
		}

		/// <summary>
		/// Uses the same splice for ^. The table mixes circumflex and caron letters, so "^s"
		/// becomes 'š' while "^a" becomes 'â'.
		/// </summary>
		string FixRoofChar(string text, int pos, out int newSelectionStart)
		{
			char newChar = text[pos];
			newSelectionStart = this.SelectionStart ;

			bool fixed1 = false;

			if (newChar == 'a')
			{
				newChar = 'â';
				fixed1 = true;
			}
			else if (newChar == 'c')
			{
				newChar = 'č';
				fixed1 = true;
			}
			else if (newChar == 'd')
			{
				newChar = 'ď';
				fixed1 = true;
			}
			else if (newChar == 'e')
			{
				newChar = 'ě';
				fixed1 = true;
			}
			else if (newChar == 'g')
			{
				newChar = 'ğ';
				fixed1 = true;
			}
			else if (newChar == 'i')
			{
				newChar = 'î';
				fixed1 = true;
			}
			else if (newChar == 'n')
			{
				newChar = 'ň';
				fixed1 = true;
			}
			else if (newChar == 'o')
			{
				newChar = 'ô';
				fixed1 = true;
			}
			else if (newChar == 'r')
			{
				newChar = 'ř';
				fixed1 = true;
			}
			else if (newChar == 's')
			{
				newChar = 'š';
				fixed1 = true;
			}
			else if (newChar == 't')
			{
				newChar = 'ť';
				fixed1 = true;
			}
			else if (newChar == 'u')
			{
				newChar = 'û';
				fixed1 = true;
			}
			else if (newChar == 'z')
			{
				newChar = 'ž';
				fixed1 = true;
			}
			else if (newChar == 'A')
			{
				newChar = 'Â';
				fixed1 = true;
			}
			else if (newChar == 'C')
			{
				newChar = 'Č';
				fixed1 = true;
			}
			else if (newChar == 'D')
			{
				newChar = 'Ď';
				fixed1 = true;
			}
			else if (newChar == 'E')
			{
				newChar = 'Ě';
				fixed1 = true;
			}
			else if (newChar == 'G')
			{
				newChar = 'Ğ';
				fixed1 = true;
			}
			else if (newChar == 'I')
			{
				newChar = 'Î';
				fixed1 = true;
			}
			else if (newChar == 'N')
			{
				newChar = 'Ň';
				fixed1 = true;
			}
			else if (newChar == 'O')
			{
				newChar = 'Ô';
				fixed1 = true;
			}
			else if (newChar == 'R')
			{
				newChar = 'Ř';
				fixed1 = true;
			}
			else if (newChar == 'S')
			{
				newChar = 'Š';
				fixed1 = true;
			}
			else if (newChar == 'T')
			{
				newChar = 'Ť';
				fixed1 = true;
			}
			else if (newChar == 'U')
			{
				newChar = 'Û';
				fixed1 = true;
			}
			else if (newChar == 'Z')
			{
				newChar = 'Ž';
				fixed1 = true;
			}
			
			if (fixed1)
			{
				text = text.Remove(pos-1,text.Length-pos+1) + newChar + text.Remove(0,pos+1);
				newSelectionStart -= 1;
			}

			return text;
		}

		/// <summary>
		/// Uses the same splice for ~, for n and N only.
		/// </summary>
		string FixTildeChar(string text, int pos, out int newSelectionStart)
		{
			char newChar = text[pos];
			newSelectionStart = this.SelectionStart ;

			bool fixed1 = false;

			if (newChar == 'n')
			{
				newChar = 'ñ';
				fixed1 = true;
			}
			else if (newChar == 'N')
			{
				newChar = 'Ñ';
				fixed1 = true;
			}
			
			if (fixed1)
			{
				text = text.Remove(pos-1,text.Length-pos+1) + newChar + text.Remove(0,pos+1);
				newSelectionStart -= 1;
			}

			return text;
		}
		

		/// <summary>
		/// Picks the letters that OnKeyPress inserts itself instead of leaving them to the native
		/// control, so the accent fusion after insertion can see them. The list covers every letter
		/// the four Fix methods convert. When the text is at MaxLength it answers false, and the
		/// key goes to the native control.
		/// </summary>
		bool IsCharacterAcuteGrave(char c)
		{
			if (this.Text.Length >= this.MaxLength)
			{
				return false;
			}
			if ( c == 'A')
			{
				return true;
			}
			if ( c == 'D')
			{
				return true;
			}
			if ( c == 'E')
			{
				return true;
			}
			if ( c == 'a')
			{
				return true;
			}
			if ( c == 'e')
			{
				return true;
			}
			if ( c == 'd')
			{
				return true;
			}
			if ( c == 'i')
			{
				return true;
			}
			if ( c == 'g')
			{
				return true;
			}
			if ( c == 'G')
			{
				return true;
			}
			if ( c == 'I')
			{
				return true;
			}
			if ( c == 'o')
			{
				return true;
			}
			if ( c == 'O')
			{
				return true;
			}
			if ( c == 't')
			{
				return true;
			}
			if ( c == 'T')
			{
				return true;
			}
			if ( c == 'u')
			{
				return true;
			}
			if ( c == 'U')
			{
				return true;
			}
			if ( c == 'y')
			{
				return true;
			}
			if ( c == 'Y')
			{
				return true;
			}
			if ( c == 'c')
			{
				return true;
			}
			if ( c == 'C')
			{
				return true;
			}
			if ( c == 'n')
			{
				return true;
			}
			if ( c == 'N')
			{
				return true;
			}
			if ( c == 'r')
			{
				return true;
			}
			if ( c == 'R')
			{
				return true;
			}
			if ( c == 's')
			{
				return true;
			}
			if ( c == 'S')
			{
				return true;
			}
			if ( c == 'z')
			{
				return true;
			}
			if ( c == 'Z')
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// The dot counts as numeric, so decimal input passes the Numeric filter.
		/// </summary>
		bool CharIsNumeric(char c)
		{
			switch (c)
			{
				case '.':
				case '0':
				case '1':
				case '2':
				case '3':
				case '4':
				case '5':
				case '6':
				case '7':
				case '8':
				case '9':
					return true;
			}
			return false;
		}
		bool _upperCase;
		public bool UpperCase
		{
			get { return _upperCase; }
			set { _upperCase = value; }
		}

		bool _numeric;
		public bool Numeric
		{
			get { return _numeric; }
			set { _numeric = value; }
		}

		const int maxIter = 3;

		protected override void OnKeyPress(KeyPressEventArgs e)
		{			
			if (Numeric)
			{
				// Numeric mode drops printable non-digits. Control characters below 32, such as
				// Backspace, still pass.
				if (!CharIsNumeric(e.KeyChar) && (e.KeyChar > 31) )
				{
					e.Handled = true;
					return;
				}
			}

			// A space here means no replacement has been chosen yet. Later steps test for it, so
			// no mapping may produce a space.
			char newChar = ' ';
			int pos = this.SelectionStart;

			// This section doesn't do silly accented (Inlcudes Grave & Acute) characters since we are using 
			// graphics that are not available for these so we have to "fake" the output.
			if ((e.KeyChar < '[')&&(e.KeyChar > '@'))
			{
				// An upper-case letter typed without Shift means caps lock is on. The lower-case
				// branch below uses the mirror rule.
				CapsLock = !shiftKey;

				if (_greekCharacters)
				{
					// J and U have no Greek case, so they keep the sentinel and fall through to
					// the default handling.
					switch (e.KeyChar)
					{
						case 'A':
							newChar = 'A';
							break;
						case 'B':
							newChar = 'B';
							break;
						case 'G':
							newChar = 'Г';
							break;
						case 'D':
							newChar = 'Δ';
							break;
						case 'E':
							newChar = 'E';
							break;
						case 'Z':
							newChar = 'Z';
							break;
						case 'H':
							newChar = 'H';
							break;
						case 'Q':
							newChar = 'Θ';
							break;
						case 'I':
							newChar = 'I';
							break;
						case 'K':
							newChar = 'K';
							break;
						case 'L':
							newChar = 'Λ';
							break;
						case 'M':
							newChar = 'M';
							break;
						case 'N':
							newChar = 'N';
							break;
						case 'X':
							newChar = 'Ξ';
							break;
						case 'O':
							newChar = 'O';
							break;
						case 'P':
							newChar = 'Π';
							break;
						case 'R':
							newChar = 'P';
							break;
						case 'S':
							newChar = 'Σ';
							break;
						case 'T':
							newChar = 'T';
							break;
						case 'Y':
							newChar = 'Y';
							break;
						case 'F':
							newChar = 'Φ';
							break;
						case 'C':
							newChar = 'X';
							break;
						case 'V':
							newChar = 'Ψ';
							break;
						case 'W':
							newChar = 'Ω';
							break;
					}
				}
				// This runs after the Greek switch, so Russian wins if both flags are set; Ctrl+G
				// and Ctrl+R keep the two exclusive. The letters follow the standard Russian
				// keyboard layout, for example Q gives Й.
				if (_russianCharacters)
				{
					switch (e.KeyChar)
					{
						case 'A':
							newChar = 'Ф';
							break;
						case 'B':
							newChar = 'И';
							break;
						case 'G':
							newChar = 'П';
							break;
						case 'D':
							newChar = 'В';
							break;
						case 'E':
							newChar = 'У';
							break;
						case 'Z':
							newChar = 'Я';
							break;
						case 'H':
							newChar = 'Р';
							break;
						case 'Q':
							newChar = 'Й';
							break;
						case 'I':
							newChar = 'Ш';
							break;
						case 'J':
							newChar = 'О';
							break;
						case 'U':
							newChar = 'Г';
							break;
						case 'K':
							newChar = 'Л';
							break;
						case 'L':
							newChar = 'Д';
							break;
						case 'M':
							newChar = 'Ь';
							break;
						case 'N':
							newChar = 'Т';
							break;
						case 'X':
							newChar = 'Ч';
							break;
						case 'O':
							newChar = 'Щ';
							break;
						case 'P':
							newChar = 'З';
							break;
						case 'R':
							newChar = 'К';
							break;
						case 'S':
							newChar = 'Ы';
							break;
						case 'T':
							newChar = 'Е';
							break;
						case 'Y':
							newChar = 'Н';
							break;
						case 'F':
							newChar = 'А';
							break;
						case 'C':
							newChar = 'С';
							break;
						case 'V':
							newChar = 'М';
							break;
						case 'W':
							newChar = 'Ц';
							break;
					}
				}

			}

			if ((e.KeyChar < '{') && (e.KeyChar > '`'))
			{
				// Shift held yet the letter arrived in lower case means caps lock is on.
				CapsLock = shiftKey;

				if (_greekCharacters)
				{
					switch (e.KeyChar)
					{   
						case 'a':
							newChar = 'α';
							break;
						case 'b':
							newChar = 'β';
							break;
						case 'g':
							newChar = 'γ';
							break;
						case 'd':
							newChar = 'δ';
							break;
						case 'e':
							newChar = 'ε';
							break;
						case 'z':
							newChar = 'ζ';
							break;
						case 'h':
							newChar = 'η';
							break;
						case 'q':
							newChar = 'θ';
							break;
						case 'i':
							newChar = 'ι';
							break;
						case 'k':
							newChar = 'κ';
							break;
						case 'l':
							newChar = 'λ';
							break;
						case 'm':
							newChar = 'μ';
							break;
						case 'n':
							newChar = 'ν';
							break;
						case 'x':
							newChar = 'ξ';
							break;
						case 'o':
							newChar = 'ο';
							break;
						case 'p':
							newChar = 'π';
							break;
						case 'r':
							newChar = 'ρ';
							break;
						case 's':
							newChar = 'σ';
							break;
						case 't':
							newChar = 'τ';
							break;
						case 'y':
							newChar = 'υ';
							break;
						case 'f':
							newChar = 'φ';
							break;
						case 'c':
							newChar = 'χ';
							break;
						case 'v':
							newChar = 'ψ';
							break;
						case 'w':
							newChar = 'ω';
							break;
					}
				}

				if (_russianCharacters)
				{
					switch (e.KeyChar)
					{   
						case 'a':
							newChar = 'ф';
							break;
						case 'b':
							newChar = 'и';
							break;
						case 'g':
							newChar = 'п';
							break;
						case 'd':
							newChar = 'в';
							break;
						case 'e':
							newChar = 'у';
							break;
						case 'z':
							newChar = 'я';
							break;
						case 'h':
							newChar = 'р';
							break;
						case 'q':
							newChar = 'й';
							break;
						case 'i':
							newChar = 'ш';
							break;
						case 'j':
							newChar = 'о';
							break;
						case 'u':
							newChar = 'г';
							break;
						case 'k':
							newChar = 'л';
							break;
						case 'l':
							newChar = 'д';
							break;
						case 'm':
							newChar = 'ь';
							break;
						case 'n':
							newChar = 'т';
							break;
						case 'x':
							newChar = 'ч';
							break;
						case 'o':
							newChar = 'щ';
							break;
						case 'p':
							newChar = 'з';
							break;
						case 'r':
							newChar = 'к';
							break;
						case 's':
							newChar = 'ы';
							break;
						case 't':
							newChar = 'е';
							break;
						case 'y':
							newChar = 'н';
							break;
						case 'f':
							newChar = 'а';
							break;
						case 'c':
							newChar = 'с';
							break;
						case 'v':
							newChar = 'м';
							break;
						case 'w':
							newChar = 'ц';
							break;
					}
				}
			}
			// Done with silly accented characters.

			if ((!(DiacriticCharacters | GreekCharacters |
				RussianCharacters |	FolderProof | CassetteCodeScanProof) 
				&& !UpperCase && !Numeric) || (e.KeyChar.Equals('\t') && !ctrlKey))
			{ 
				// With no mode flag, UpperCase or Numeric set, every key goes to the native
				// control unchanged, and the Ctrl chords below are not reached. Tab without Ctrl
				// also lands here in any mode.
				base.OnKeyPress (e);

				// Focus moves by the NextControl chain, not by tab order. Shift+Tab goes to the
				// nearest visible, enabled predecessor, and Tab goes to the next such control.
				if (e.KeyChar.Equals('\t'))
				{
					Control target = null;
					if (shiftKey)
					{
						target = LastAvailableControl();
						
						if (target != null)
						{
							target.Focus();
							if (target is TextBox)
							{
								((TextBox)target).SelectAll();
							}
						}
					}
					else
					{
						target = NextAvailableControl(this);
						
						if (target != null)
						{
							target.Focus();
							if (target is TextBox)
							{
								((TextBox)target).SelectAll();
							}
							// Gives the button its way back to this box.
							if (target is ColoredButton)
							{
								((ColoredButton)target).LastControl = this;
							}
						}
					}
				}
				return;
			}

			// Handle Ctrl key combinations for special characters.
			switch ((int)e.KeyChar)
			{
				// Ctrl+letter arrives as a control code from 1 to 26, and shiftKey ^ CapsLock
				// picks the case. Example: Ctrl+A with Shift up and caps lock inferred on gives
				// 'Å'; adding Alt gives 'Ä'.
				case 1: // Ctrl+A
					if (ctrlKey)
					{
						if (shiftKey ^ CapsLock)	// Upper Case
						{
							if (altKey)
							{
								newChar = 'Ä';
							}
							else
							{
								newChar = 'Å';
							}
						}
						else	// Lower Case
						{
							if (altKey)
							{
								newChar = 'ä';
							}
							else
							{
								newChar = 'å';
							}
						}
					}
					break;
				case 3: // Ctrl+C
					if (ctrlKey)
					{
						if (shiftKey ^ CapsLock)	// Upper Case
						{
							newChar = 'Ç';
						}
						else	// Lower Case
						{
							newChar = 'ç';
						}
					}
					break;
				case 5: // Ctrl+E
					if (ctrlKey)
					{
						if (altKey)
						{
							if (shiftKey ^ CapsLock)	// Upper Case
							{
								newChar = 'Ë';
							}
							else	// Lower Case
							{
								newChar = 'ë';
							}
						}
						else
						{
							if (shiftKey ^ CapsLock)	// Upper Case
							{
								newChar = 'Æ';
							}
							else	// Lower Case
							{
								newChar = 'æ';
							}
						}
					}
					break;
				case 7: // Ctrl+G
					if (ctrlKey)
					{
						// Ctrl+Alt+G toggles Greek and plain Ctrl+G turns it off; switching Greek
						// on clears Russian. The chord leaves newChar as the sentinel, so its
						// control code goes to the native control further down.
						if (altKey)
						{
							GreekCharacters = !GreekCharacters;
						}
						else
						{
							GreekCharacters = false;
						}

						if (GreekCharacters)
						{
							RussianCharacters = false;
							OnRussianCharacterChanged(EventArgs.Empty);
						}
						OnGreekCharacterChanged(EventArgs.Empty);			
					}
					break;
				case 9: // Ctrl+I
					if (ctrlKey)
					{
						if (altKey)
						{
							if (shiftKey ^ CapsLock)	// Upper Case
							{
								newChar = 'Ï';
							}
							else	// Lower Case
							{
								newChar = 'ï';
							}
						}
						else
						{
							if (shiftKey ^ CapsLock)	// Upper Case
							{
								newChar = 'İ';
							}
							else	// Lower Case
							{
								newChar = 'ı';
							}
						}
					}
					break;

				case 14: // Ctrl+N
					if (ctrlKey)
					{
						if (shiftKey ^ CapsLock)	// Upper Case
						{
							newChar = 'Ñ';
						}
						else	// Lower Case
						{
							newChar = 'ñ';
						}
					}
					break;
				case 15: // Ctrl+O
					if (ctrlKey)
					{
						if (altKey)
						{
							if (shiftKey ^ CapsLock)	// Upper Case
							{
								newChar = 'Ö';
							}
							else	// Lower Case
							{
								newChar = 'ö';
							}
						}
						else
						{
							if (shiftKey ^ CapsLock)	// Upper Case
							{
								newChar = 'Ø';
							}
							else	// Lower Case
							{
								newChar = 'ø';
							}
						}
					}
					break;
				case 18: // Ctrl+R
					if (ctrlKey)
					{
						if (altKey)
						{
							// Ctrl+R works like Ctrl+G, for Russian.
							RussianCharacters = !RussianCharacters;
						}
						else
						{
							RussianCharacters = false;
						}

						if (RussianCharacters)
						{
							GreekCharacters = false;
							OnGreekCharacterChanged(EventArgs.Empty);
						}
						OnRussianCharacterChanged(EventArgs.Empty);
					}
					break;
				case 19: // Ctrl+S
					if (ctrlKey)
					{
						newChar = 'ß';
					}
					break;
				case 21: // Ctrl+U
					if (ctrlKey)
					{
						if (altKey)
						{
							if (shiftKey ^ CapsLock)	// Upper Case
							{
								newChar = 'Ü';
							}
							else	// Lower Case
							{
								newChar = 'ü';
							}
						}
						else
						{
							if (shiftKey ^ CapsLock)	// Upper Case
							{
								newChar = 'Ů';
							}
							else	// Lower Case
							{
								newChar = 'ů';
							}
						}
					}
					break;
				case 25: // Ctrl+Y
					if (ctrlKey)
					{
						if (shiftKey ^ CapsLock)	// Upper Case
						{
							newChar = 'Ÿ';
						}
						else	// Lower Case
						{
							newChar = 'ÿ';
						}
					}
					break;
				case 96: // Shift+~ 
					// Key codes 96 and 126 are backtick and tilde. With caps lock on they trade
					// places, so unshifted gives '~' and shifted gives '`'.
					if ( !shiftKey && CapsLock)
					{
						newChar = '~';
					}
					break;
				case 126: // ~ 
					if ( CapsLock && shiftKey)
					{
						newChar = '`';
					}
					break;
			}

			// When set to true it marks a key to be dropped: e.Handled is set below, but no
			// character is added.
			bool inserted = false;
			if (FolderProof)
			{
				if (e.KeyChar.ToString().IndexOfAny(InvalidFolderChars) >=0)
				{
					inserted = true;
					newChar = e.KeyChar;
				}
			}

			// In cassette-scan mode the hyphen is dropped the same way.
			if (CassetteCodeScanProof && (e.KeyChar == '-'))
			{
				inserted = true;
				newChar = e.KeyChar;
			}

			// With no replacement chosen, this decides whether to insert the typed key manually or
			// hand it to the native control.
			if(!inserted && newChar == ' ')
			{
				if(!IsCharacterAcuteGrave(e.KeyChar))
				{
					if((UpperCase && (e.KeyChar > 31)) || (Numeric && CharIsNumeric(e.KeyChar)))
					{
						// Char.ToUpper leaves digits and the dot as typed, so in Numeric mode they
						// are inserted unchanged.
						newChar = Char.ToUpper(e.KeyChar);
					}
					else
					{
						// Everything else goes to the native control, including Backspace and the
						// Ctrl+G and Ctrl+R codes.
						base.OnKeyPress (e);
						return;
					}
				} 
				else
				{
					// Accent-capable letters are inserted manually so the fusion step below can
					// act on them.
					if(UpperCase)
					{
						newChar = Char.ToUpper(e.KeyChar);
					}
					else
					{
						newChar = e.KeyChar;
					}
				}
			}	

			if (SelectionLength > 0)
			{
				// A selection is deleted before inserting, and the caret is then put back at pos.
				Text = Text.Remove(SelectionStart,SelectionLength);
				SelectionStart = pos;
			}

			
			// The number of characters after the caret, used to rebuild the text around the new
			// one.
			int afterCharCount = this.Text.Length - this.SelectionStart;

			// At MaxLength nothing is inserted and e.Handled stays false.
			if (this.Text.Length < this.MaxLength) 
			{
				if (this.SelectionStart == 0)
				{
					if (!inserted)
					{
						this.Text = newChar.ToString() + this.Text;
					}
				}
				else if (afterCharCount == 0)
				{
					// The text already ends at the caret, so this keeps it as is before appending.
					this.Text = this.Text.Substring(0,this.SelectionStart);
					if (!inserted)
					{
						this.Text = this.Text + newChar.ToString();
					}
				}
				else
				{
					if (!inserted)
					{
						this.Text = this.Text.Substring(0,this.SelectionStart) + newChar.ToString() + this.Text.Substring(this.SelectionStart,afterCharCount);
					}
					else
					{
						// A dropped key in mid-text rebuilds the same text without it.
						this.Text = this.Text.Substring(0,this.SelectionStart) + this.Text.Substring(this.SelectionStart,afterCharCount);
					}
				}
				if (!inserted)
				{
					this.SelectionStart = pos + 1 ;
				}
				// Stops the native control from inserting the key a second time.
				e.Handled = true;

				if (this.Text.Length > 1)
				{
					// tPos is the character before the one just typed. An accent mark there is
					// fused with the new letter; for example, typing u after ^ gives 'û'.
					int tPos = this.SelectionStart - 2 ;
					if (tPos >= 0)
					{
						switch (this.Text[tPos])
						{
							case '\'' :
								this.Text = FixAcuteChar(this.Text,tPos+1, out pos);
								this.SelectionStart = pos;
								break;
							case '`' :
								this.Text = FixGraveChar(this.Text,tPos+1, out pos);
								this.SelectionStart = pos;
								break;
							case '^' :
								this.Text = FixRoofChar(this.Text,tPos+1, out pos);
								this.SelectionStart = pos;
								break;
							case '~' :
								this.Text = FixTildeChar(this.Text,tPos+1, out pos);
								this.SelectionStart = pos;
								break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Finds the predecessor of aControl, meaning the control whose NextControl is aControl. It
		/// searches the parent Form, or the grandparent when the parent is not a Form, and only if
		/// that container is a Form or Panel. It scans children and grandchildren, and the first
		/// SIPNumUpDown, SIPTextBox or ColoredButton linking to aControl wins; otherwise it returns
		/// null.
		/// </summary>
		Control GetLastControl(Control aControl)
		{
			if (aControl.Parent is SIPNumUpDown)
			{
				// A box inside a SIPNumUpDown is linked through the updown, so the search looks
				// for the updown itself.
				aControl = aControl.Parent;
			}

			Control myParent = aControl.Parent;
			if (!(myParent is Form))
			{
				myParent = myParent.Parent;
			}

			if ((myParent is Form) || (myParent is Panel))
			{ 
				foreach (Control newControl in myParent.Controls)
				{
					if (newControl is SIPNumUpDown)
					{
						if (aControl.Equals((newControl as SIPNumUpDown).NextControl))
						{
							return newControl;
						}
					}
					else if (newControl is SIPTextBox)
					{
						if (aControl.Equals((newControl as SIPTextBox).NextControl))
						{
							return newControl;
						}
					}
					else if (newControl is ColoredButton)
					{
						if (aControl.Equals((newControl as ColoredButton).NextControl))
						{
							return newControl;
						}
					}

					foreach (Control myControl in newControl.Controls)
					{
						if (myControl is SIPNumUpDown)
						{
							if (aControl.Equals((myControl as SIPNumUpDown).NextControl))
							{
								return myControl;
							}
						}
						else if (myControl is SIPTextBox)
						{
							if (aControl.Equals((myControl as SIPTextBox).NextControl))
							{
								return myControl;
							}
						}
						else if (myControl is ColoredButton)
						{
							if (aControl.Equals((myControl as ColoredButton).NextControl))
							{
								return myControl;
							}
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Only SIPTextBox and ColoredButton links are followed. Any other control, including
		/// SIPNumUpDown, ends the walk with null.
		/// </summary>
		Control GetNextControl(Control aControl)
		{
			Control c = null;
			if (aControl is SIPTextBox)
			{
				c = (aControl as SIPTextBox).NextControl;
			}
			else if (aControl is ColoredButton)
			{
				c = (aControl as ColoredButton).NextControl;
			}

			return c;
		}

		/// <summary>
		/// Walks backward through predecessors until it finds one that is visible and enabled. It
		/// returns this when the walk comes back here or back to the first hidden predecessor, and
		/// null when the chain ends. Example: in A→B→this with B hidden, B is skipped and A is
		/// returned.
		/// </summary>
		Control LastAvailableControl()
		{
			Control aControl = GetLastControl(this);
			Control firstControl = null;
			if (aControl == null)
			{
				return null;
			}
			else if (this.Equals(aControl))
			{
				return aControl;
			}

			if ((!aControl.Visible) || (!aControl.Enabled))
			{
				firstControl = aControl;
			}
			while ((aControl != null) && ((!aControl.Visible) || (!aControl.Enabled)))
			{
				aControl = GetLastControl(aControl);
				if (aControl == null)
				{
					return null;
				}

				if (this.Equals(aControl))
				{
					return aControl;
				}
				else if (firstControl != null)
				{
					if (firstControl.Equals(aControl))
					{
						return this;
					}
				}
			}

			return aControl;
		}

		/// <summary>
		/// Walks NextControl links forward, skipping hidden or disabled controls. It returns
		/// aControl if the walk comes back to it, and null if the chain ends.
		/// </summary>
		Control NextAvailableControl(Control aControl)
		{
			Control returnControl = GetNextControl(aControl);

			if (aControl.Equals(returnControl))
			{
				return returnControl;
			}
			else if (returnControl == null)
			{
				return null;
			}

			while ((returnControl != null) && ((!returnControl.Visible) || (!returnControl.Enabled)))
			{
				returnControl = GetNextControl(returnControl);
				if (returnControl == null)
				{
					return null;
				}
				if (aControl.Equals(returnControl))
				{
					return returnControl;
				}
			}

			return returnControl;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{		
			// Shift, Caps Lock and Escape are consumed here, so they skip the click sound and
			// base.OnKeyDown.
			switch (e.KeyValue)
			{
				case 16 :	// Shift Key
					shiftKey = true;
					break;
				case 20 :	// Caps Lock
					CapsLock = !CapsLock;
					break;
				case 27 :	// Escape key: restore the text and pass the key to the form
					this.Text = editString ;
					this.Select(TextLength,0);

					// The owning form is the parent, or the grandparent when the box sits on a
					// Panel. Other nestings restore the text but forward no Escape.
					if (this.Parent is Form)
					{
						SendKeys.theForm = this.Parent as Form;
						SendKeys.Send('\u001B'.ToString());
					}
					else if ((this.Parent is Panel) && (this.Parent.Parent is Form))
					{
						SendKeys.theForm = this.Parent.Parent as Form;
						SendKeys.Send('\u001B'.ToString());
					}
					break;
				default:
					// Every other key plays the click sound, which Sound.Silent mutes by default,
					// before normal handling.
					Sound.PlayClick();
					base.OnKeyDown(e);
					break;
			}

			// Alt and Ctrl are refreshed on every key down, so the OnKeyPress that follows sees
			// the modifiers of the current chord.
			altKey = e.Alt;
			ctrlKey = e.Control;
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp(e);
			
			switch(e.KeyValue)
			{
				// If Enter leads to an enabled OK key button, it is also clicked, so Enter in the
				// last field submits.
				case 13 :
					// Enter moves straight to NextControl without skipping hidden or disabled
					// controls as Tab does, and it sets the target's LastControl back link.
					if (NextControl != null)
					{ 
						NextControl.Focus();

						if (NextControl is TextBox)
						{
							((TextBox)NextControl).SelectAll();
							if (NextControl is SIPTextBox)
							{
								((SIPTextBox)NextControl).LastControl = this;
							}
						}
						if (NextControl is ColoredButton)
						{
							((ColoredButton)NextControl).LastControl = this;
							if ((NextControl as ColoredButton).Type == KeyType.OK && NextControl.Enabled)
							{
								 (NextControl as ColoredButton).DoClick();
							}
						}
					}
					break;
				case 16 :
					// Clearing shiftKey here ends the Shift state that OnKeyPress and Shift+Tab
					// read.
					shiftKey = false;
					break;
			}
			altKey = e.Alt;
			ctrlKey = e.Control;

		}
	}
}
