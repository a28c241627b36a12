using System;
using System.Runtime.InteropServices;
using System.IO;

namespace ShootinGallery {
	public class SmallSound {
		/// Flags for the PlaySound API
		private enum Flags : int {
			SND_SYNC = 0x0000,     //play synchronously (default)
			SND_ASYNC = 0x0001,    //play asynchronously
			SND_NODEFAULT = 0x0002,    //silence (!default) if sound not found
			SND_MEMORY = 0x0004,    //pszSound points to a memory file
			SND_LOOP = 0x0008,    //loop the sound until next sndPlaySound
			SND_NOSTOP = 0x0010,    //don't stop any currently playing sound

			SND_NOWAIT = 0x00002000, //don't wait if the driver is busy
			SND_ALIAS = 0x00010000, //name is a registry alias
			SND_ALIAS_ID = 0x00110000, //alias is a predefined ID
			SND_FILENAME = 0x00020000, //name is file name
			SND_RESOURCE = 0x00040004, //name is resource name or atom
		};

		//	Native	Function	to	Play a	Sound
		[DllImport("CoreDll.DLL", EntryPoint = "PlaySound", SetLastError = true)]
		extern static int WCE_PlaySound(string szSound, IntPtr hMod, int flags);

		//	Overload	to	support	in	memory	sounds
		[DllImport("CoreDll.DLL", EntryPoint = "PlaySound", SetLastError = true)]
		extern static int WCE_PlaySoundBytes(byte[] szSound, IntPtr hMod, int flags);

		//The bytes to be used when creating SmallSound from bytes
		private byte[] m_soundBytes;
		//The path to the soundfile, when SmallSound is created from path
		private string m_fileName;
		//The bytes of the clip playing now stay pinned, since PlaySound reads them after it returns
		private static GCHandle s_playing;


		//	Construct	the	sound	to	be	played	from	a path
		public SmallSound(string fileName) {
			m_fileName = fileName;
		}

		//	Construct	the	sound	to	be	played	from	an in-memory	array	of	bytes
		public SmallSound(byte[] soundBytes) {
			m_soundBytes = soundBytes;
		}
		/// <summary>
		/// Reads from the stream's current position into a buffer sized by Length, so the stream
		/// must support Length.
		/// </summary>
		public SmallSound(Stream stream) {
			m_soundBytes = new byte[stream.Length];
			stream.Read(m_soundBytes, 0, (int)stream.Length);
		}

		//	This	method	plays	the current	sound
		public void Play() {
			// A file name takes precedence over bytes. Both play asynchronously, so Play returns
			// at once and a later Play replaces the sound that is playing.
			if (m_fileName != null)
				WCE_PlaySound(m_fileName, IntPtr.Zero, (int)Flags.SND_FILENAME | (int)Flags.SND_ASYNC);
			else {
				GCHandle previous = s_playing;
				s_playing = GCHandle.Alloc(m_soundBytes, GCHandleType.Pinned);
				WCE_PlaySoundBytes(m_soundBytes, IntPtr.Zero, (int)Flags.SND_MEMORY | (int)Flags.SND_ASYNC);
				// The new clip has replaced the one before, which may now move.
				if (previous.IsAllocated) previous.Free();
			}
		}

		//Stop all sounds. Since this SmallSound doesn't loop you could actually
		//just call the native function directly with no path and 0 for the flags
		//to achieve the same effect :)
		public static void Stop() {
			WCE_PlaySound(null, IntPtr.Zero, 0);
		}

	}
}
