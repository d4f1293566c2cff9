using System;
using System.Xml.Serialization;

namespace MILEDEX.Commands
{
	/// <summary>
	/// Delegate of commandlistener
	/// </summary>
	public delegate void CommandListenerDelegate( Command aCommand );
}
