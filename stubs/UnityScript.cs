// Stand-in for the Unity engine's UnityScript.Lang.Array: only the members this project calls.
namespace UnityScript.Lang {

	public class Array {
		private object[] items;

		public Array (object[] items) {
			this.items = items;
		}

		public object this[int index] {
			get { return items[index]; }
			set { items[index] = value; }
		}

		public int length {
			get { return items.Length; }
		}
	}
}
