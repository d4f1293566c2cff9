namespace MILEDEX.RemoteViewClient
{
	/// <summary>
	/// The remote data client the core sends its data to (IViewController.SetRemoteClient).
	/// DefaultPort is the port it listens on unless the parameters name another one; it is the
	/// default of the remote data port on the parameters page.
	/// </summary>
	public static class RemoteViewClient
	{
		public const int DefaultPort = 14000;
	}
}
