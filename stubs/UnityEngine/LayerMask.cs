// Stand-in for Unity's LayerMask.
namespace UnityEngine {
	public struct LayerMask {
		public int value;

		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
	}
}
