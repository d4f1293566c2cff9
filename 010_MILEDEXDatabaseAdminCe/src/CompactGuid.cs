using System;

namespace CompactGuid
{
	/// <summary>
	/// New Guids for the database keys (Admission.UniqueID): random, with the last six bytes taken
	/// from the time of creation (days since 1900, then 1/300 s of the day), so that the SQL index,
	/// which orders uniqueidentifiers on those bytes first, grows at its end and stays compact.
	/// </summary>
	public static class CompactGuid
	{
		public static Guid NewGuid()
		{
			byte[] guid = Guid.NewGuid().ToByteArray();
			DateTime now = DateTime.UtcNow;
			byte[] days = BitConverter.GetBytes((now - new DateTime(1900, 1, 1)).Days);
			byte[] ticks = BitConverter.GetBytes((int)(now.TimeOfDay.TotalMilliseconds * 0.3));
			Array.Reverse(days);
			Array.Reverse(ticks);
			Array.Copy(days, days.Length - 2, guid, 10, 2);
			Array.Copy(ticks, 0, guid, 12, 4);
			return new Guid(guid);
		}
	}
}
