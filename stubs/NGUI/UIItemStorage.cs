// Stand-in for NGUI's example inventory UIItemStorage: maxItemCount numbered item places.
using System.Collections.Generic;
using UnityEngine;

public class UIItemStorage : MonoBehaviour {
	public int maxItemCount = 8;

	private Dictionary<int, InvGameItem> mItems = new Dictionary<int, InvGameItem>();

	public InvGameItem GetItem(int slot) {
		InvGameItem item;
		return mItems.TryGetValue(slot, out item) ? item : null;
	}

	public InvGameItem Replace(int slot, InvGameItem item) {
		if (slot < 0 || slot >= maxItemCount) return item;
		InvGameItem previous = GetItem(slot);
		mItems[slot] = item;
		return previous;
	}
}
