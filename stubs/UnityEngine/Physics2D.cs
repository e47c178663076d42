// Stand-in for the Unity engine's 2D physics: the part that the host drives, with no solver. Bodies
// turn under torque; the host says what touches what.
using System.Collections.Generic;

namespace UnityEngine {
	public class Rigidbody2D : Component {
		// In degrees, not wrapped.
		public float rotation;
		// In degrees per second.
		public float angularVelocity;
		public bool isKinematic;

		public void AddTorque(float torque) {
			// A body of unit inertia: the torque, in radians, speeds up its turning for this frame.
			if(!isKinematic) {
				angularVelocity += torque * 57.29578f * Time.deltaTime;
			}
		}

		internal void Step() {
			if(!isKinematic) {
				rotation += angularVelocity * Time.deltaTime;
			}
		}
	}

	public class Joint2D : Behaviour {
	}

	public class SpringJoint2D : Joint2D {
		public float frequency;
	}

	public class Collider2D : Behaviour {
		public bool isTrigger;
		// The colliders that touch this one, as the host says.
		public readonly HashSet<Collider2D> touching = new HashSet<Collider2D>();

		public bool IsTouchingLayers(int layerMask) {
			foreach(Collider2D c in touching) {
				if(c && c.gameObject.activeInHierarchy && (layerMask & 1 << c.gameObject.layer) != 0) {
					return true;
				}
			}
			return false;
		}
	}

	public class Collision2D {
		public GameObject gameObject;
		public Collider2D collider;
	}

	public struct LayerMask {
		public int value;

		public static implicit operator int(LayerMask mask) {
			return mask.value;
		}

		public static implicit operator LayerMask(int value) {
			return new LayerMask { value = value };
		}
	}
}
