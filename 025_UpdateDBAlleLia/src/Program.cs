using System;
using System.Windows.Forms;

namespace UpdateDB_AlleLia
{
	static class Program
	{
		/// <summary>
		/// Automatic mode (FormUpdateDB_Load): each flag is set by its own name given as an argument,
		/// e.g. "UpdateDB.exe RunAutomatically UpdateGLY UpdateGLT UpdateSyringeSpeed".
		/// </summary>
		public static bool RunAutomatically, UpdateGLY, UpdateGLT, UpdateSyringeSpeed;

		[STAThread]
		static void Main(string[] args)
		{
			RunAutomatically = Array.IndexOf(args, "RunAutomatically") >= 0;
			UpdateGLY = Array.IndexOf(args, "UpdateGLY") >= 0;
			UpdateGLT = Array.IndexOf(args, "UpdateGLT") >= 0;
			UpdateSyringeSpeed = Array.IndexOf(args, "UpdateSyringeSpeed") >= 0;
			Application.Run(new FormUpdateDB());
		}
	}
}
