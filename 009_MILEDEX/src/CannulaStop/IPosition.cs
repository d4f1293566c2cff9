using MILEDEX.ViewLibrary.DataClasses;

namespace MILEDEX.CannulaStop
{
	/// <summary>
	/// This interface describes objects that can report their XYZ position.
	/// </summary>
	internal interface IPosition {
		/// <summary>
		/// Implementers return their XYZ position. AutoControlSample returns a clone.
		/// </summary>
		XYZPosition GetPosition();
	}
}
