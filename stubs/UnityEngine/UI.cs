// Stand-in for the Unity engine's UI: plain values that the host shows.
namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text;
	}

	public class Button : Behaviour {
		public bool interactable = true;
	}
}
