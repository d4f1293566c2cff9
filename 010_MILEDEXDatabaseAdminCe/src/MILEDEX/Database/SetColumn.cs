using System.Data;

namespace MILEDEX.Database
{
	/// <summary>
	/// One "column = value" pair of an UPDATE (RennodexDBAdmin.UpdateTable); Size is the nvarchar length.
	/// </summary>
	public class SetColumn
	{
		public string Name;
		public SqlDbType DbType;
		public int Size;
		public object Value;

		public SetColumn(string name, SqlDbType dbType, int size, object value)
		{
			Name = name;
			DbType = dbType;
			Size = size;
			Value = value;
		}
	}
}
