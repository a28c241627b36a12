/*
 * Plays sound files through the aygshell Snd calls on thread-pool threads. Each PlaySound first
 * stops any sound in the process, then a worker plays the file synchronously and passes the file
 * name to the optional callback. Byte arrays are first written to uniquely named .mp3 files under
 * StartupPath, which ClearSounds deletes. If TestMusic's SndStop throws, later playback and stops
 * are skipped.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.IO;

namespace ShootinGallery {
	public class Sound {
		private enum SND : uint {
			SYNC = 0x000,
			ASYNC = 0x001,
			NODEFAULT = 0x002,
			MEMORY = 0x004,
			LOOP = 0x008,
			NOSTOP = 0x010,
			NOWAIT = 0x00002000,
			ALIAS = 0x00010000,
			ALIAS_ID = 0x00110000,
			FILENAME = 0x00020000,
			RESOURCE = 0x00040004
		}
		private const int SND_SCOPE_PROCESS = 0x00000001;

		private static string _startupPath;
		private static bool musicBroken = false;

		[DllImport("aygshell.dll", EntryPoint = "SndPlaySync", SetLastError = true)]
		private static extern IntPtr SndPlaySync(String pszSoundFile, uint dwFlags);

		[DllImport("aygshell.dll", EntryPoint = "SndOpen")]
		private static extern uint SndOpen(string pszSoundFile, ref IntPtr phSound);
		[DllImport("aygshell.dll", EntryPoint = "SndPlayAsync")]
		private static extern uint SndPlayAsync(IntPtr hSound, uint dwFlags);
		[DllImport("aygshell.dll", EntryPoint = "SndClose")]
		private static extern uint SndClose(IntPtr hSound);
		[DllImport("aygshell.dll", EntryPoint = "SndStop")]
		private static extern uint SndStop(int SoundScope, IntPtr hSound);
		public static string StartupPath { get { return _startupPath; } set { _startupPath = value; } }

		private static Random _random = new Random();

		public static void PlaySound(string fileName) {
			PlaySound(fileName, null);
		}

		/// <summary>
		/// A throwing SndStop marks the music calls unusable for the rest of the process, and
		/// nothing resets musicBroken.
		/// </summary>
		public static void TestMusic() {
			try {
				SndStop(SND_SCOPE_PROCESS, IntPtr.Zero);
			}
			catch(Exception) {
				musicBroken = true;
			}
		}

		public static void PlaySound(string fileName, WaitCallback callback) {
			if(musicBroken) return;
			SndStop(SND_SCOPE_PROCESS, IntPtr.Zero);
			System.Threading.ThreadPool.QueueUserWorkItem(new WaitCallback(playSoundProcess), new object[] { fileName, callback });
		}

		/// <summary>
		/// The state is the two-element array built in PlaySound, holding the file name and then
		/// the callback. The callback runs on the same worker only after SndPlaySync returns.
		/// </summary>
		private static void playSoundProcess(object o) {
			object[] oo = (object[])o;
			string fileName = (string)oo[0];
			WaitCallback callback = (WaitCallback)oo[1];
			SndPlaySync(fileName, 0);
			if(callback != null) callback.Invoke(fileName);
		}

		public static void ClearSounds() {
			if(musicBroken == false)
				SndStop(SND_SCOPE_PROCESS, IntPtr.Zero);
			try {
				string[] fileNames = Directory.GetFiles(StartupPath, "*.mp3");
				foreach(string f in fileNames) File.Delete(f);
			} catch { }
		}
		public static void StopSounds() {
			if(musicBroken == false)
				SndStop(SND_SCOPE_PROCESS, IntPtr.Zero);
		}

		public static void PlaySound(byte[] mp3, WaitCallback callback) {
			// StartupPath must be set first. Names take the form path\ticks-random.mp3, and the
			// file is written even when musicBroken is set.
			string fileName = string.Format("{0}\\{1}-{2}.mp3", StartupPath, DateTime.Now.Ticks, _random.Next());
			using(FileStream stream = File.Create(fileName)) {
				stream.Write(mp3, 0, mp3.Length);
			}

			PlaySound(fileName, callback);
		}
	}
}
