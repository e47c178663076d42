// Stand-in for the Unity engine's sound, animation, camera and resources: what a player would see or
// hear is printed, a line each, on standard output.
using System;
using System.IO;

namespace UnityEngine {
	public class AudioClip : Object {
		// In seconds.
		public float length;

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float pitch = 1;
		public float volume = 1;

		public void Play() {
			PlayOneShot(clip);
		}

		public void PlayOneShot(AudioClip clip) {
			Console.WriteLine("sound: " + clip?.name);
		}
	}

	public class Animator : Behaviour {
		// The last state played.
		public string state;

		public void Play(string stateName) {
			state = stateName;
			Console.WriteLine("animator " + name + ": " + stateName);
		}
	}

	public class Camera : Behaviour {
		public static Camera main {
			get { return GameObject.scene.Find(g => g.tag == "MainCamera" && g.activeInHierarchy)?.GetComponent<Camera>(); }
		}

		// Screen units are world units from the camera's position.
		public Vector3 WorldToScreenPoint(Vector3 position) {
			return position - transform.position;
		}
	}

	// Draws nothing: there is no editor view.
	public static class Gizmos {
		public static Color color;

		public static void DrawWireSphere(Vector3 center, float radius) {
		}

		public static void DrawWireCube(Vector3 center, Vector3 size) {
		}

		public static void DrawLine(Vector3 from, Vector3 to) {
		}
	}

	public class Font : Object {
	}

	public static class Resources {
		/// <summary>
		/// Loads Resources/<path>.wav beside the program, its length read from the WAV header; null
		/// when there is none.
		/// </summary>
		public static T Load<T>(string path) where T : Object {
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".wav");
			if(!File.Exists(file)) {
				return null;
			}
			byte[] wav = File.ReadAllBytes(file);
			// Bytes per second at 28, the data's size at 40 in a canonical header.
			return new AudioClip { name = Path.GetFileName(path), length = (float)BitConverter.ToInt32(wav, 40) / BitConverter.ToInt32(wav, 28) } as T;
		}
	}
}
