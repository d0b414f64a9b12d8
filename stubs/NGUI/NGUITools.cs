// Stand-in for NGUI's NGUITools: the helpers the scripts call.
using UnityEngine;

public static class NGUITools {
	public static int RandomRange(int min, int max) {
		if (min >= max) return min;
		return Random.Range(min, max + 1);
	}
}
