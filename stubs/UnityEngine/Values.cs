// Stand-in for the Unity engine's plain values, attributes and random numbers.
using System;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;
		public static readonly Vector3 zero = new Vector3(0, 0, 0);
		public static readonly Vector3 one = new Vector3(1, 1, 1);
		public static readonly Vector3 up = new Vector3(0, 1, 0);

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d) {
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public override string ToString() {
			return "(" + x + ", " + y + ", " + z + ")";
		}
	}

	public struct Quaternion {
		public static readonly Quaternion identity = new Quaternion();
	}

	public struct Color {
		public float r, g, b, a;
		public static readonly Color red = new Color { r = 1, a = 1 };
		public static readonly Color green = new Color { g = 1, a = 1 };
		public static readonly Color grey = new Color { r = 0.5f, g = 0.5f, b = 0.5f, a = 1 };
	}

	public class HideInInspector : Attribute {
	}

	public static class Random {
		// Seeded by the environment variable RANDOM_SEED when it is set, so that a run can be repeated.
		static readonly System.Random random = int.TryParse(Environment.GetEnvironmentVariable("RANDOM_SEED"), out int seed) ? new System.Random(seed) : new System.Random();

		// From min to max, max left out.
		public static int Range(int min, int max) {
			return random.Next(min, max);
		}
	}
}
