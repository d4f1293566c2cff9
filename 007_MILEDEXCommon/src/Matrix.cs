/*
 * 3×3 integer matrix used by the rack code converter. It unpacks nine 5-bit fields of a 45-bit
 * value into cells and packs them back. It also multiplies, transposes and reduces modulo a
 * number. Each operation returns a new matrix and leaves the original unchanged.
 */
using System;

namespace MILEDEX.Common
{
	class Matrix
	{
		const int LAG_SIZE = 5;
		/// <summary>
		/// Each cell carries 5 bits, so values from 0 to 31.
		/// </summary>
		const int BITMASK_DATA = 0x1F;

		public int[,]	data = new int[3,3];

		public enum CodeMatrix
		{
			encode,
			inverse,
		};


		public Matrix()
		{
		}


		/// <summary>
		/// The lowest 5 bits go to data[2,2], then data[2,1], and so on backwards, so data[0,0]
		/// takes bits 40 to 44. Bits above 44 are ignored.
		/// </summary>
		public Matrix(ulong dataCode)
		{
			int	index = 0;
			for(int row = 2; row >= 0; row--)
			{
				for(int col = 2; col >= 0; col--)
				{
					data[row,col] = (int)((dataCode & (((ulong)BITMASK_DATA) << (index*LAG_SIZE))) >> ((index)*LAG_SIZE));
					index++;
				}
			}
		}


		/// <summary>
		/// Multiplying these two matrices gives the exact identity, so each one undoes the other.
		/// </summary>
		public Matrix(CodeMatrix multiplyMatrix)
		{
			switch(multiplyMatrix)
			{
				case CodeMatrix.encode:
					this.data[0,0] = 2;
					this.data[0,1] = 2;
					this.data[0,2] = 1;
					this.data[1,0] = 1;
					this.data[1,1] = 3;
					this.data[1,2] = 1;
					this.data[2,0] = 6;
					this.data[2,1] = 1;
					this.data[2,2] = 2;
					break;

				case CodeMatrix.inverse:
					this.data[0,0] =  5;
					this.data[0,1] = -3;
					this.data[0,2] = -1;
					this.data[1,0] =  4;
					this.data[1,1] = -2;
					this.data[1,2] = -1;
					this.data[2,0] = -17;
					this.data[2,1] = 10;
					this.data[2,2] = 4;
					break;
					
			}
		}


		/// <summary>
		/// Exact inverse of the ulong constructor, but only while every cell is in 0 to 31. A
		/// larger cell would spill into the bits of its neighbour.
		/// </summary>
		public ulong DataCode()
		{
			ulong	dataCode = 0;
			int		index = 0;
			for(int row = 2; row >= 0; row--)
			{
				for(int col = 2; col >= 0; col--)
				{
					dataCode += ((ulong)this.data[row,col]) << (index*LAG_SIZE);
					index++;
				}
			}
			return dataCode;
		}


		/// <summary>
		/// String represantion.
		/// Example: [1, 2, 3; 4, 5, 6; 7, 8, 9] (row)(1st row; 2nd row; 3rd row;)
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return $"[{data[0, 0]}, {data[0, 1]}, {data[0, 2]} ; {data[1, 0]}, {data[1, 1]}, {data[1, 2]} ; {data[2, 0]}, {data[2, 1]}, {data[2, 2]}]";
		}


		/// <summary>
		/// Standard product this × m, with no modulo applied.
		/// </summary>
		public Matrix Multiply(Matrix m)
		{
			Matrix newMatrix = new Matrix();
			for(int i = 0; i < 3; i++)
			{
				for(int j = 0; j < 3; j++)
				{
					int	sum = 0;
					for(int k = 0; k < 3; k++)
					{
						sum += this.data[i,k] * m.data[k,j];
					}
					newMatrix.data[i,j] = sum;
				}
			}
			return newMatrix;
		}

		public Matrix Transpose()
		{
			Matrix transposedMatrix = new Matrix();
			for(int i = 0; i < 3; i++)
			{
				for(int j = 0; j < 3; j++)
				{
					transposedMatrix.data[j,i] = this.data[i,j];
				}
			}

			return transposedMatrix;
		}


		/// <summary>
		/// Maps negative remainders into range. For example, -3 % 32 is -3, which becomes 29, so
		/// every cell ends up in 0 to modulo-1.
		/// </summary>
		public Matrix Mod(int modulo)
		{
			Matrix newMatrix = new Matrix();
			for(int i = 0; i < 3; i++)
			{
				for(int j = 0; j < 3; j++)
				{
					int	value = this.data[i,j] % modulo;
					if (value < 0)
					{
						newMatrix.data[i,j] = value + modulo;
					}
					else
					{
						newMatrix.data[i,j] = value;
					}
				}
			}
			return newMatrix;
		}
	}
}
