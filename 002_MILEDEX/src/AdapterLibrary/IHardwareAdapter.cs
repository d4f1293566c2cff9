using System;
using MILEDEX.Commands;

namespace MILEDEX.AdapterLibrary
{
	/// <summary>
	/// Description of IHardwareAdapter.
	/// </summary>
	public interface IHardwareAdapter
	{
		void RunCommand( Command aCommand );
		/// <summary>
		/// Turns a raw detector count into a scaled value.
		/// </summary>
		double DoubleFromDetector( UInt32 counts );
	}
}
