using System;
using MILEDEX.Commands;

namespace MILEDEX.TcpTunnel
{
	/// <summary>
	/// Delegate of on command events.
	/// </summary>
	public delegate void OnCommandDelegate( Command aCommand, int itemId );
}
