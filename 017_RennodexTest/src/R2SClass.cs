/*
 * Builds an in-memory table whose columns are Time plus the BlackMean, VISMean, UVMean, BlackMax,
 * VISMax and UVMax columns. It is filled in advance with twenty numbered rows and two summary
 * rows, which gives 22 rows in all.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace RennodexTest
{
	class R2SClass : DataTable
	{

		public static string BlackMean = "BlackMean";
		public static string VISMean = "VISMean";
		public static string UVMean = "UVMean";
		public static string BlackMax = "BlackMax";
		public static string VISMax = "VISMax";
		public static string UVMax = "UVMax";

		public static string TableTime = "Time";

		public R2SClass(string theName)
			: base(theName)
		{
			// Every column is typed as string, so the numbers and the labels share the Time
			// column.
			this.Columns.Add(new DataColumn(TableTime, System.Type.GetType("System.String")));
			this.Columns.Add(new DataColumn(BlackMean, System.Type.GetType("System.String")));
			this.Columns.Add(new DataColumn(VISMean, System.Type.GetType("System.String")));
			this.Columns.Add(new DataColumn(UVMean, System.Type.GetType("System.String")));
			this.Columns.Add(new DataColumn(BlackMax, System.Type.GetType("System.String")));
			this.Columns.Add(new DataColumn(VISMax, System.Type.GetType("System.String")));
			this.Columns.Add(new DataColumn(UVMax, System.Type.GetType("System.String")));
			DataRow row;
			for (int i = 0; i < 20; i++)
			{
				row = this.NewRow();
				// Time holds the values 1 to 20, stored as text; the other cells start as empty
				// strings.
				row[TableTime] = i + 1;
				row[BlackMean] = "";
				row[VISMean] = "";
				row[UVMean] = "";
				row[BlackMax] = "";
				row[VISMax] = "";
				row[UVMax] = "";
				this.Rows.Add(row);
			}
			// Rows 21 and 22 are labelled Total and Noise; their value cells are left as DBNull,
			// not empty strings.
			row = this.NewRow();
			row[TableTime] = "Total";
			this.Rows.Add(row);

			row = this.NewRow();
			row[TableTime] = "Noise";
			this.Rows.Add(row);

		}
	}
}
