using System;

namespace MILEDEX.Common
{
	sealed class Base32
	{
		/// <summary>
		/// Any value above 31 has no symbol and throws RackCodeException, so callers must reduce
		/// cells modulo 32 before calling.
		/// </summary>
		public static char ConvertToChar(uint no)
		{
			switch(no)
			{
				case  0:	return '2';
				case  1:	return '3';
				case  2:	return '4';
				case  3:	return '5';
				case  4:	return '6';
				case  5:	return '7';
				case  6:	return '8';
				case  7:	return '9';
				case  8:	return 'A';
				case  9:	return 'B';
				case 10:	return 'C';
				case 11:	return 'D';
				case 12:	return 'E';
				case 13:	return 'F';
				case 14:	return 'G';
				case 15:	return 'H';
				case 16:	return 'J';
				case 17:	return 'K';
				case 18:	return 'L';
				case 19:	return 'M';
				case 20:	return 'N';
				case 21:	return 'P';
				case 22:	return 'Q';
				case 23:	return 'R';
				case 24:	return 'S';
				case 25:	return 'T';
				case 26:	return 'U';
				case 27:	return 'V';
				case 28:	return 'W';
				case 29:	return 'X';
				case 30:	return 'Y';
				case 31:	return 'Z';
				default:	throw new RackCodeException("Invalid char");
			}

		}


		public static uint ConvertToNo(char ch)
		{
			// The input is upper-cased first, so 'a' and 'A' both give 8. The characters 0, 1, I,
			// O and any other character outside the alphabet throw RackCodeException.
			switch(Char.ToUpper(ch))
			{
				case '2':	return  0;
				case '3':	return  1;
				case '4':	return  2;
				case '5':	return  3;
				case '6':	return  4;
				case '7':	return  5;
				case '8':	return  6;
				case '9':	return  7;
				case 'A':	return  8;
				case 'B':	return  9;
				case 'C':	return 10;
				case 'D':	return 11;
				case 'E':	return 12;
				case 'F':	return 13;
				case 'G':	return 14;
				case 'H':	return 15;
				case 'J':	return 16;
				case 'K':	return 17;
				case 'L':	return 18;
				case 'M':	return 19;
				case 'N':	return 20;
				case 'P':	return 21;
				case 'Q':	return 22;
				case 'R':	return 23;
				case 'S':	return 24;
				case 'T':	return 25;
				case 'U':	return 26;
				case 'V':	return 27;
				case 'W':	return 28;
				case 'X':	return 29;
				case 'Y':	return 30;
				case 'Z':	return 31;
				default:	throw new RackCodeException("Invalid char");
			}

		}


		/// <summary>
		/// Round-trips every value from 0 to 31 through both conversions and returns false at the
		/// first value that does not come back unchanged.
		/// </summary>
		internal static bool	Test()
		{
			for(uint i = 0; i < 32; i++)
			{
				if (ConvertToNo(ConvertToChar(i)) != i)
					return false;
			}

			return true;
		}
	}
}
