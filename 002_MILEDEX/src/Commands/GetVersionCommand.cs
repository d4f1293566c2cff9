/*
 * Holds up to 128 version words from the controller and formats the first six as readable text;
 * the array travels as one space-separated string.
 */
using System.Xml;
using System.Text ;

namespace MILEDEX.Commands
{
	/// <summary>
	/// Summary description for GetVersionCommand.
	/// </summary>
	/// 
	
	public class GetVersionCommand : Command
    {
		#region Constructor
		public GetVersionCommand()
		{
			HardwareVersion = new ushort[128];		//mSHardwareVersion[128]
		}

		#endregion

		#region Command overrides
		protected override void AssignTo(Command dest)
		{
			// Copies element by element into dest's own array, which its constructor also sized to
			// 128.
			for(int i=0; i<this.HardwareVersion.Length; i++)
			{
				ushort v = HardwareVersion[i];
				((GetVersionCommand)dest).HardwareVersion[i] = v;
			}

			base.AssignTo (dest);
		}

		internal override void DecodeSpecial(string fieldName, string theValue)
		{
			// fieldName is ignored; values beyond 128 are dropped, missing ones keep their old
			// value, and an empty string throws FormatException from ushort.Parse.
			string[] values = theValue.Split(' ');
			for(int i=0; i<values.Length && i<HardwareVersion.Length; i++)
			{
				HardwareVersion[i] = ushort.Parse(values[i]);
			}
		}

		internal override void EncodeSpecial(XmlTextWriter xWtr, string fieldName)
		{
			xWtr.WriteString(string.Join(" ", HardwareVersion));
		}
		#endregion
		public ushort[] HardwareVersion ;		//mSHardwareVersion[128]

		public string HardwareVersionString
		{
			get
			{
				string theString = "Unknown version";

				if(HardwareVersion.Length > 15)
				{
					StringBuilder sb = new StringBuilder();

					sb.AppendFormat("Assembly version = {0}.{1}.{2}.{3}\r\n", HardwareVersion[0], HardwareVersion[1],
						HardwareVersion[2], HardwareVersion[3]);
					sb.AppendFormat("MSP version = {0}.{1}\r\n", HardwareVersion[4], HardwareVersion[5]);

					theString = sb.ToString();
				}
				return theString;
			}
		}
	}
}
