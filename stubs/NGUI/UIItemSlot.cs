// Stand-in for NGUI's example inventory UIItemSlot: a click picks up the slot's item or puts down the one held.
using UnityEngine;

public abstract class UIItemSlot : MonoBehaviour {
	public static InvGameItem mDraggedItem;

	protected abstract InvGameItem observedItem { get; }

	protected abstract InvGameItem Replace(InvGameItem item);

	protected void OnClick() {
		if (mDraggedItem != null) mDraggedItem = Replace(mDraggedItem);
		else if (observedItem != null) mDraggedItem = Replace(null);
	}
}
