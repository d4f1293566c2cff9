/*
 * Converts a rack type, an expiry month and a unique number into a 9-character code and back.
 * Encode packs the fields plus a checksum into 45 bits (8+9+20+8) and loads them as nine 5-bit
 * matrix cells. It then scrambles the cells twice by multiplying by a fixed matrix, transposing
 * and reducing modulo 32, and writes each cell as a Base32 character. Decode parses the characters
 * back into cells and applies the inverse matrix the same way twice. It then unpacks the fields
 * and rejects the code if the checksum does not match.
 */
using System;

namespace MILEDEX.Common
{
	public abstract class RackCodeConverter
	{
		const int	TYPE_CODE_BITSIZE = 8;
		public const int TYPE_CODE_MAXVALUE = 255;

		const uint	NO_OF_AVALIABLE_CHARS = 32;
		/// <summary>
		/// 9 characters of 5 bits each give exactly the 45 packed bits.
		/// </summary>
		const uint	CODE_LENGTH = 9;					/* XXXXXXXXX -> XXX-XXX-XXX */

		const uint	EXPIRE_DATE_BITSIZE = 9;
		public const int EXPIRE_DATE_MAXVALUE = 511;		/* ((2^expDateBits) - 1)	*/
		const uint	FIRST_EXPIRE_YEAR = 2004;
		const uint	NO_OF_MONTHS_PER_YEAR = 12;

		const int	UNIQUE_NO_BITSIZE = 20;
		public const int UNIQUE_NO_MAXVALUE = 1048575;		/* ((2^uniqueNoBits) - 1)	*/

		const int	CHECKSUM_BITSIZE = 8;				/* To be comparable to the old v2.x and before, */
														/* rack code scheme, which was just a sum       */

		/* expires max in year (FIRST_EXPIRE_YEAR + ((2^EXPIRE_DATE_BITSIZE)/NO_OF_MONTHS_PER_YEAR))		*/
		/*          ( 2004    +  (511/12)) = 2004 + 42,58... = 2046																		*/

		const ulong BITMASK_RACK_TYPE		= (((ulong)1 << TYPE_CODE_BITSIZE)   - 1);
		const ulong BITMASK_EXPIRE_DATE		= (((ulong)1 << (int)EXPIRE_DATE_BITSIZE) - 1);
		const ulong	BITMASK_UNIQUE_CODE		= (((ulong)1 << UNIQUE_NO_BITSIZE)   - 1);
		const ulong	BITMASK_CHECKSUM		= (((ulong)1 << CHECKSUM_BITSIZE)    - 1);

		/// <summary>
		/// Bit layout: rack type in bits 37 to 44, expiry in 28 to 36, unique number in 8 to 27,
		/// and the checksum in 0 to 7.
		/// </summary>
		const int	RACKTYPE_SHIFT			= (int)(EXPIRE_DATE_BITSIZE+UNIQUE_NO_BITSIZE+CHECKSUM_BITSIZE);
		const int	EXPIRE_DATE_SHIFT		= (UNIQUE_NO_BITSIZE+CHECKSUM_BITSIZE);
		const int	UNIQUE_NO_SHIFT			= (CHECKSUM_BITSIZE);
		const int	CHECKSUM_SHIFT			= (0);     
	 
                    
		private static uint	CalculateCheckSum(uint rackType, uint expireDateCode, uint uniqueCode)
		{
			// Reduces modulo 255, so the checksum is 0 to 254. For example, 10 + 100 + 1000 =
			// 1110, and 1110 % 255 is 90.
			return (rackType + expireDateCode + uniqueCode) % (uint)BITMASK_CHECKSUM;
		}
                    

		/// <summary>
		/// Counts months from January of FIRST_EXPIRE_YEAR. For example, six years and two months
		/// later gives 6 × 12 + 2 = 74. The day of the month is dropped.
		/// </summary>
		public static uint	EncodeExpireDate(DateTime expireDate)
		{
			// int minus uint is computed as long, so an earlier year gives a negative result and
			// throws.
			if ((expireDate.Year - FIRST_EXPIRE_YEAR) < 0)
			{
				throw new RackCodeException("Expire date too early");
			}
			return (uint)((expireDate.Year - (int)FIRST_EXPIRE_YEAR) * NO_OF_MONTHS_PER_YEAR + ((uint)(expireDate.Month - 1)));
		}

		/// <summary>
		/// Always returns the first day of the decoded month.
		/// </summary>
		public static DateTime DecodeExpireDate(uint code)
		{
			int		decodedYear  = (int)(code / NO_OF_MONTHS_PER_YEAR);
			int		decodedMonth = (int)((code % NO_OF_MONTHS_PER_YEAR) + 1);
			return new DateTime((int)(FIRST_EXPIRE_YEAR + decodedYear), decodedMonth, 1);
		}

                            

		/// <summary>
		/// The expiry is encoded before the range check, so an expiry date that is too early throws
		/// before the other checks run. actualExpireDate returns the first of the encoded month,
		/// which is the value Decode will later give back.
		/// </summary>
		public static void	Encode(uint rackCode, DateTime expireDate, uint uniqueNo, out string code, out DateTime actualExpireDate)
		{
			uint	encodedExpireDate = 0;
			uint	uniqueCode = 0;
			ulong	dataCode = 0;

			encodedExpireDate = EncodeExpireDate(expireDate);
			if ((rackCode > TYPE_CODE_MAXVALUE) || (uniqueNo > UNIQUE_NO_MAXVALUE) || (encodedExpireDate > EXPIRE_DATE_MAXVALUE))
			{
				throw new RackCodeException("Parameters out of range");
			}

			encodedExpireDate &= ((uint)EXPIRE_DATE_MAXVALUE);

			actualExpireDate = DecodeExpireDate(encodedExpireDate);

			uint	rack = (uint)(rackCode & BITMASK_RACK_TYPE);
			uint	expireDateCode = encodedExpireDate;
			uniqueCode = (uint)(uniqueNo & BITMASK_UNIQUE_CODE);

			uint	checkSum = CalculateCheckSum(rack, expireDateCode, uniqueCode);

			// rackCode is used unmasked here, which is fine because the range check above keeps it
			// at 255 or less.
			dataCode = ((ulong)(rackCode)<<RACKTYPE_SHIFT) + ((ulong)(expireDateCode)<<EXPIRE_DATE_SHIFT) + ((ulong)uniqueCode<<UNIQUE_NO_SHIFT) + checkSum;
			Matrix		data = new Matrix(dataCode);

			Matrix encodeMatrix = new Matrix(Matrix.CodeMatrix.encode);

			// The second round is applied to the transposed result of the first. The whole step is
			// EᵀDE modulo 32, where E is the encode matrix and D the data matrix.
			for(int i = 0; i < 2; i++)
			{
				data = data.Multiply(encodeMatrix);
				data = data.Transpose();
				data = data.Mod((int)NO_OF_AVALIABLE_CHARS);
			}

			code = "";

			for(int row = 0; row < 3; row++)
			{
				for(int col = 0; col < 3; col++)
				{
					// Characters are written row by row, so data[0,0], which holds the top bits,
					// becomes the first character.
					code = code + Base32.ConvertToChar((uint)(data.data[row,col] % NO_OF_AVALIABLE_CHARS)).ToString();
				}
			}
		}

		#region Public
					

		/// <summary>
		/// Recursive integer power that Parse uses for powers of 32. 32 to the 8th is 2 to the
		/// 40th, which fits in ulong.
		/// </summary>
		protected static ulong	Power(uint theBase, uint thePower)
		{
			if (thePower == 0)
			{
				return 1;
			}
			return (theBase * Power(theBase, (thePower-1)));
		}
                    
		//
		// Formatting of indata is XXXXXXXXX or XXX-XXX-XXX
		//
 		private static Matrix Parse(string code)
		{
			// Only the count of dash-separated parts is checked, so "XXXX-XX-XXX" is also
			// accepted.
			if (code.Length == 11) // XXX-XXX-XXX
			{
				string[] splitCode = code.Split(new char[] {'-'});
				if (splitCode.Length != 3)
					throw new RackCodeException("Bad code format. Should be XXX-XXX-XXX or XXXXXXXXX");
				code = splitCode[0] + splitCode[1] + splitCode[2];
			}

			if (code.Length != CODE_LENGTH)
			{
				throw new RackCodeException("Bad code length");
			}
                
			ulong	hexData = 0;
                
            // The last character is the least significant. The first character therefore lands in
            // data[0,0], the same order Encode writes in.
            for(int chCounter = code.Length-1; chCounter >= 0; chCounter--)
			{
				char	ch = code[chCounter];
				// Characters outside the alphabet throw from ConvertToNo, and lowercase letters
				// are accepted.
				hexData += Base32.ConvertToNo(ch) * Power(Convert.ToUInt32(NO_OF_AVALIABLE_CHARS), (uint)(code.Length - 1 - chCounter));  
			}
			  
			return new Matrix(hexData);			
		}
                    

		public static void	Decode(string code, out uint rackType, out uint uniqueNo, out DateTime expireDate)
		{
			Matrix decodingMatrix = Parse(code);                                        
			Matrix originalMatrix = new Matrix(Matrix.CodeMatrix.inverse);

			for(int i = 0; i < 2; i++)
			{
				decodingMatrix = decodingMatrix.Multiply(originalMatrix);
				decodingMatrix = decodingMatrix.Transpose();
				decodingMatrix = decodingMatrix.Mod((int)NO_OF_AVALIABLE_CHARS);
			}

			ulong	dataCode = decodingMatrix.DataCode();

			rackType			  = (uint)((dataCode & (BITMASK_RACK_TYPE << RACKTYPE_SHIFT))		>> RACKTYPE_SHIFT);
			uint	uniqueCode    = (uint)((dataCode & (BITMASK_UNIQUE_CODE << UNIQUE_NO_SHIFT))	>> UNIQUE_NO_SHIFT);
			uint	expireDateCode= (uint)((dataCode & (BITMASK_EXPIRE_DATE << EXPIRE_DATE_SHIFT))	>> EXPIRE_DATE_SHIFT);
			uint	checkSum	  = (uint)((dataCode & (BITMASK_CHECKSUM << CHECKSUM_SHIFT))		>> CHECKSUM_SHIFT);
                        
			// Check
			if (checkSum != CalculateCheckSum(rackType, expireDateCode, uniqueCode))
			{
				throw new RackCodeException("Checksum mismatch");
			}

			expireDate		= DecodeExpireDate((uint)expireDateCode);
			uniqueNo		= (uint)uniqueCode;
		}

		/// <summary>
		/// Checks Base32, then expiry codes 0 to 510 (511 itself is not tested), then random round
		/// trips. Exceptions thrown by Encode are not caught; only a failing Decode is turned into
		/// false.
		/// </summary>
		public static bool Test(int noOfRandomTests)
		{
			if (!Base32.Test())
			{
				return false;
			}
			// test encoding decoding of all combinations in expiredate  
			for(uint i = 0; i < EXPIRE_DATE_MAXVALUE; i++)
			{
				if (EncodeExpireDate(DecodeExpireDate(i)) != (uint)i)
				{
					return false;                                                      
				}
			}

			// test random combination of rackCode/expireDate/uniqueNo
			Random	rand = new Random();
			for(int i = 0; i < noOfRandomTests; i++)
			{
				// Convert.ToUInt32 rounds to the nearest integer, so the maximum values can also
				// be drawn.
				uint	rackCode   = Convert.ToUInt32(rand.NextDouble() * TYPE_CODE_MAXVALUE);
				uint	expDate    = Convert.ToUInt32(rand.NextDouble() * EXPIRE_DATE_MAXVALUE);
				uint	uniqueCode = Convert.ToUInt32(rand.NextDouble() * UNIQUE_NO_MAXVALUE);

				string	code;
				DateTime	encodedExpireDate;
				Encode(rackCode, RackCodeConverter.DecodeExpireDate(expDate), uniqueCode, out code, out encodedExpireDate);

				uint		decRackCode;
				uint		decUniqueCode;
				DateTime	decExpireDate;

				try
				{
					Decode(code, out decRackCode, out decUniqueCode, out decExpireDate);
				}
				catch
				{
					return false;
				}

				if (rackCode != decRackCode || uniqueCode != decUniqueCode || !decExpireDate.Equals(encodedExpireDate))
					return false;
			}

			return true;
		}
		#endregion
	}
}
