using System;

namespace MILEDEX.Common
{
	public class RackCodeException : System.ApplicationException
	{
		/// <summary>
		/// Only a message-taking constructor exists, so every throw carries a message.
		/// </summary>
		public RackCodeException(string message) : base(message) //To force error message
		{
		}
	}
}
