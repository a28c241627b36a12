/*
 * Each named effect loads its embedded .wav from the Shootin assembly into a new SmallSound and
 * plays it asynchronously, but only while Settings.SoundOn is set. InitSounds plays every effect
 * once with the output muted, then stops them and restores the saved volume.
 */
using System;
using System.Reflection;
using OpenGLES;
using System.Runtime.InteropServices;
using Microsoft.WindowsCE.Forms;

namespace ShootinGallery {
	public class Sounds {
		private Sounds() { }

		/// <summary>
		/// Each step adds 0x33 to every byte. Values above int.MaxValue need unchecked casts, so
		/// the top three are negative ints.
		/// </summary>
		public enum Volumes {
			OFF = 0x00000000,
			LOW = 0x33333333,
			NORMAL = 0x66666666,
			MEDIUM = unchecked((int)0x99999999),
			HIGH = unchecked((int)0xCCCCCCCC),
			VERY_HIGH = unchecked((int)0xFFFFFFFF)
		}

		public static void Shotgun1() {
			if (Settings.SoundOn) {
				SmallSound snd = new SmallSound(
							Assembly.Load("Shootin").GetManifestResourceStream("ShootinGallery.SND.shotgun1.wav"));
				snd.Play();
			}
		}

		public static void Pop() {
			if (Settings.SoundOn) {
				SmallSound snd = new SmallSound(
							Assembly.Load("Shootin").GetManifestResourceStream("ShootinGallery.SND.pop.wav"));
				snd.Play();
			}
		}

		public static void Waa() {
			if (Settings.SoundOn) {
				SmallSound snd = new SmallSound(
							Assembly.Load("Shootin").GetManifestResourceStream("ShootinGallery.SND.waa.wav"));
				snd.Play();
			}
		}

		public static void BeepBoopBoop() {
			if (Settings.SoundOn) {
				SmallSound snd = new SmallSound(
							Assembly.Load("Shootin").GetManifestResourceStream("ShootinGallery.SND.beepboopboop.wav"));
				snd.Play();
			}
		}
		public static void Silence() {
			if (Settings.SoundOn) {
				SmallSound.Stop();
			}
		}

		[DllImport("coredll.dll", EntryPoint = "waveOutSetVolume", SetLastError = true)]
		public static extern Int32 waveOutSetVolume(
			IntPtr device,
			Int32 volume
		);

		[DllImport("coredll.dll", EntryPoint = "waveOutGetVolume", SetLastError = true)]
		public static extern int waveOutGetVolume(IntPtr device, ref int volume);

		/// <summary>
		/// The volume is muted and restored only when it was not already zero. If SoundOn is false,
		/// nothing plays and Silence does nothing.
		/// </summary>
		public static void InitSounds() {
			int before = -2;
			waveOutGetVolume(IntPtr.Zero, ref before);
			if (before != 0)
				waveOutSetVolume(IntPtr.Zero, 0);
			Shotgun1();
			Pop();
			Waa();
			BeepBoopBoop();
			Silence();
			if (before != 0)
				waveOutSetVolume(IntPtr.Zero, before);
		}
	}
}
