// Stand-in for the Unity engine's Android bridge, and for the device behind it: each object
// remembers the class and arguments that made it, and Call prints the call with its arguments.
using System;

namespace UnityEngine {
	public class AndroidJavaObject : IDisposable {
		readonly string className;
		readonly object[] args;

		public AndroidJavaObject(string className, params object[] args) {
			this.className = className;
			this.args = args;
		}

		public void Call(string methodName, params object[] args) {
			Console.WriteLine("android: " + this + "." + methodName + "(" + string.Join(", ", args) + ")");
		}

		// A static field stands for itself, a string its name.
		public T GetStatic<T>(string fieldName) {
			return (T)(typeof(T) == typeof(string) ? className + "." + fieldName : (object)new AndroidJavaObject(className + "." + fieldName, null));
		}

		public T CallStatic<T>(string methodName, params object[] args) {
			return (T)(object)new AndroidJavaObject(className + "." + methodName, args);
		}

		// No Java reference stands behind the object, so there is nothing to release.
		public void Dispose() {
		}

		public override string ToString() {
			return args == null ? className : className + "(" + string.Join(", ", args) + ")";
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className, null) {
		}
	}
}
