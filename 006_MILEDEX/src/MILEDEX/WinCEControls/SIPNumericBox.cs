/*
 * Provides a text box that keeps a clamped double alongside its text, plus a helper that parses
 * numbers written with either decimal separator. OnKeyPress filters typed characters, and each
 * text change is parsed into _value through InvariantParse.DoParse and SetValue(double). The Up
 * and Down keys step the value within Minimum and Maximum. Assigning Value writes the clamped
 * number back to Text, which reruns OnTextChanged. The AlreadyInTextChanging flag makes any text
 * change raised while one is being handled return early.
 */
namespace MILEDEX.WinCEControls
{
	using System;
	using System.Windows.Forms;

	public class SIPNumericBox : SIPTextBox
	{
		private bool AlreadyInTextChanging = false;
		private bool _rollOver = false;
		public SIPNumericBox()
		{
		}

		public bool RollOver
		{
			get { return _rollOver;}
			set { _rollOver=value;}
		}

		public bool SetValue()
		{
			// Empty text resets Value to Minimum, which is double.MinValue unless set, and reports
			// false.
			if (this.Text == "")
			{
				Value = Minimum;
				return false;
			}
			// Text is parsed with either decimal separator. On success the clamped number is
			// written back to Text.
			bool MyOut = SetValue(InvariantParse.DoParse(this.Text));
			if(MyOut)
			{	
				this.Text = _value.ToString();
			}
			return MyOut;
		}

		/// <summary>
		/// Clamps into Minimum to Maximum and returns true when the stored value changed or had to
		/// be clamped, but false when the result is NaN. With a range of 0 to 10, passing 15 stores
		/// 10 and returns true, while passing the current value stores it again and returns false.
		/// </summary>
		public bool SetValue(double value)
		{
			bool MyOut = (_value != value);
			if (value < _minimum)
			{
				_value=_minimum;
				MyOut = true;
			}
			else
			{	
				if (value > _maximum)
				{
					_value=_maximum;
					MyOut = true;
				}
				else
				{
					_value=value;
				}
			}
			MyOut = MyOut && !double.IsNaN(_value);
			return MyOut;
		}


		private bool _IntegerOnly = true;
		public bool IntegerOnly
		{
			get{return _IntegerOnly;}
			set{_IntegerOnly = value;}
		}

		double _value;
		public double Value
		{
			get{return _value;}
			set
			{
				if (SetValue(value))
				{
					this.Text=_value.ToString();
				}
			}
		}
		public bool ValueIsValid
		{
			get{return !double.IsNaN(_value);}
		}

		double _minimum=double.MinValue;
		public double Minimum
		{
			get{return _minimum;}
			set
			{
				// Raising Minimum above Maximum drags Maximum up to it, so Minimum 5 with Maximum
				// 3 makes both 5. The nested Maximum setter then finds no conflict, so the setters
				// stop there, and Value is clamped into the new range.
				_minimum = value;
				if (_maximum < _minimum)
				{
					Maximum=_minimum;
				}
				if (Value > _maximum)
				{
					Value=_maximum;
				}
				if (Value < _minimum)
				{
					Value=_minimum;
				}
			}
		}

		double _maximum=double.MaxValue;
		public double Maximum
		{
			get{return _maximum;}
			set
			{
				_maximum = value;
				if (_minimum > _maximum)
				{
					Minimum=_maximum;
				}
				if (Value > _maximum)
				{
					Value=_maximum;
				}
				if (Value < _minimum)
				{
					Value=_minimum;
				}
			}
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			// Setting Handled blocks a character. Control keys and digits pass through; a minus
			// passes only when none is present, Minimum is negative and the caret is at the start;
			// one decimal separator passes only when IntegerOnly is false.
			switch (e.KeyChar)
			{
				case (char)8:
				// Backspace key pressed
				case (char)9:
				// Tab key pressed
				case (char)13:
				// Enter key pressed
				case (char)27:
				// Escape key pressed.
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
				// Number key pressed.
				base.OnKeyPress(e);
				break;

				case '-':
				if (this.Text.IndexOf('-') > -1)
				{
					e.Handled=true;
					break;
				}
				if (_minimum >= 0)
				{
					e.Handled=true;
					break;
				}
				if (SelectionStart == 0)
				{
					base.OnKeyPress (e);
				}
				else
				{
					e.Handled=true;
				}
				break;

				case ',':
				case '.':
				if (_IntegerOnly)
				{
					e.Handled=true;
					break;
				}
				if(this.Text.IndexOf(".") > 0) 
				{
					e.Handled=true; 
					break;
				}
				if(this.Text.IndexOf(",") > 0)
				{
					e.Handled=true; 
					break;
				}
				// Decimal separator pressed
				base.OnKeyPress (e);
				break;


				default:
				e.Handled=true;
				break;

			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Up:
				// The increment is clamped by SetValue, so with Maximum 10, Up from 9.5 gives 10.
				// Up at the maximum jumps to Minimum when RollOver is set and otherwise stays.
				if (Value < _maximum)
				{
					Value++;
				}
				else
				{
					if (RollOver)
					{
						Value = Minimum;
					}
					else
					{
						Value = Maximum;
					}
				}
				break;

				case Keys.Down:
				if (Value > _minimum)
				{
					Value--;
				}
				else
				{
					if (RollOver)
					{
						Value = Maximum;
					}
					else
					{
						Value = Minimum;
					}
				}
				break;
			}
			base.OnKeyDown (e);
		}

		/// <summary>
		/// Steps the value as the Up or Down arrow key does (used by SIPNumUpDown's buttons).
		/// </summary>
		internal void Step(Keys key)
		{
			OnKeyDown(new KeyEventArgs(key));
		}

		protected override void OnTextChanged(EventArgs e)
		{
			if (AlreadyInTextChanging)
			{
				return;
			}

			AlreadyInTextChanging=true;

			try
			{
				string MyText = this.Text;
					bool MyHandled = true;
					try
					{
						// DoParse returns 0 for text it cannot parse, so such text sets the value
						// to 0 clamped into range; NaN is stored only if DoParse itself throws.
						MyHandled = SetValue(InvariantParse.DoParse(MyText));
					}
					catch
					{
						_value = double.NaN;
					}
			}
			finally
			{
				// Runs in finally so TextChanged is raised and the flag cleared even when parsing
				// throws.
				base.OnTextChanged (e);
				AlreadyInTextChanging = false;
			}

		}

		protected override void OnLostFocus(EventArgs e)
		{
			// Text is rewritten with the clamped number when focus leaves and it holds a number
			// outside the range.
			if (InvariantParse.DoParse(this.Text) != _value)
			{
				this.Text = _value.ToString();
			}
			base.OnLostFocus (e);
		}

		public bool IsWithinMinMax
		{
			// A NaN Value fails neither comparison and so reports true; ValueIsValid is the check
			// for NaN.
			get
			{
				if (Value < Minimum)
				{
					return false;
				}
				if (Value > Maximum)
				{
					return false;
				}
				return true;
			}
		}


	}

	public class InvariantParse
	{
		/// <summary>
		/// Swaps whichever of '.' and ',' the culture's currency format does not use for the one it
		/// does, then parses with the current culture. With a comma culture, "3.5" becomes "3,5"
		/// and parses as 3.5; text that still fails to parse returns 0.
		/// </summary>
		public static double DoParse(string s)
		{
			string decimalSeparator = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator;
			string wrongDecimalSeparator = "";
			if (decimalSeparator == ".")
			{
				wrongDecimalSeparator = ",";
			}
			else
			{
				wrongDecimalSeparator = ".";
			}

			if (s.IndexOf(wrongDecimalSeparator) >= 0)
			{
				s = s.Replace(wrongDecimalSeparator,decimalSeparator);
			}
			double d=0;
			try
			{
				d = Double.Parse(s);
			}
			catch
			{
			}
			return d;
		}
	}
}
