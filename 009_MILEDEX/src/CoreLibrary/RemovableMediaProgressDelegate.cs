using System;

namespace MILEDEX.CoreLibrary
{
	// Delegate for progress updates on e.g. file operations
	internal delegate void RemovableMediaProgressDelegate(int position, int estimatedTotal); 
}
