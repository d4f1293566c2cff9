using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Media;

namespace MILEDEX.WinCEControls
{
	/// <summary>
	/// Plays wave files from one fixed folder. The sound is muted by default.
	/// </summary>
	public class Sound
	{
		internal class Helpers
		{
			[Flags]
			public enum PlaySoundFlags : int
			{
				SND_SYNC = 0x0000,
				SND_ASYNC = 0x0001,
				SND_NODEFAULT = 0x0002,
				SND_MEMORY = 0x0004,
				SND_LOOP = 0x0008,
				SND_NOSTOP = 0x0010,
				SND_NOWAIT = 0x00002000,
				SND_ALIAS = 0x00010000,
				SND_ALIAS_ID = 0x00110000,
				SND_FILENAME = 0x00020000,
				SND_RESOURCE = 0x00040004
			}

			[DllImport("Kernel32", EntryPoint = "PlaySound")]
			public static extern bool PlaySound(string szSound, IntPtr hMod, PlaySoundFlags flags);
		}

		private static bool _silent = true;
		public static bool Silent
		{
			get { return _silent; }
			set {_silent = value; }
		}

		public static string ClickFile = "menusel.wav";

		public static void Play(string strFileName)
		{
			Play(strFileName, false);
		}

		/// <summary>
		/// alwaysSound plays the file even when Silent is set. A failed load or play is traced
		/// and not thrown, so a missing sound never stops the program.
		/// </summary>
		public static void Play(string strFileName, bool alwaysSound)
		{
			if (!alwaysSound)
			{
				if (_silent)
				{
					return;
				}
			}

			try
			{
				SoundPlayer soundPlayer = new SoundPlayer(Path.Combine(@"C:\MDIA\MCU",
					strFileName));
				// SoundPlayer.Play plays asynchronously, so the key handler does not wait for the
				// sound. The file is loaded first, so a missing file throws here (Mono loads it on its own
				// thread in Play, where nothing catches it).
				soundPlayer.Load();
				soundPlayer.Play();
			}
			catch (Exception e)
			{
				System.Diagnostics.Trace.WriteLine(string.Format("Trouble with Wave file {0}, {1} ", strFileName, e.Message), "Sound Error");
			}
		}

		public static void PlayQuestion() 
		{
			Play("question.wav");
		}

		public static void PlayMenuSelect() 
		{
			Play("menusel.wav");
		}

		public static void PlayClick()
		{
			Play(ClickFile);
		}
	}
}
