// Stand-in for the Unity engine's scene loading: the host registers the scenes, each built in code.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement {
	public enum LoadSceneMode { Single, Additive }

	public struct Scene {
		public string name;
		public int buildIndex;
	}

	public static class SceneManager {
		static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		static Scene active;
		static int? pending;
		// While a scene is built, its scripts wait for their Awake until all its objects are made.
		internal static bool loading;

		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		/// <summary>
		/// The host adds the scenes in build index order.
		/// </summary>
		public static void AddScene(string name, Action build) {
			scenes.Add((name, build));
		}

		public static Scene GetActiveScene() {
			return active;
		}

		public static void LoadScene(int sceneBuildIndex) {
			pending = sceneBuildIndex;
		}

		public static void LoadScene(string sceneName) {
			pending = scenes.FindIndex(s => s.name == sceneName);
		}

		// At the end of the frame: every object but the kept ones goes, the new scene is built and woken.
		internal static void LoadPending() {
			if(pending == null) {
				return;
			}
			int index = pending.Value;
			pending = null;
			if(index < 0 || index >= scenes.Count) {
				Console.WriteLine("scene: not in the build");
				return;
			}
			foreach(GameObject g in GameObject.scene.ToArray()) {
				if(!g.transform.root.gameObject.kept) {
					Object.DestroyNow(g);
				}
			}
			loading = true;
			scenes[index].build();
			loading = false;
			active = new Scene { name = scenes[index].name, buildIndex = index };
			foreach(GameObject g in GameObject.scene.ToArray()) {
				g.WakeUp();
			}
			Console.WriteLine("scene: " + active.name);
			sceneLoaded?.Invoke(active, LoadSceneMode.Single);
		}
	}
}
