// Stand-in for NGUI's example inventory InvEquipment: the item worn in each slot, shown at the attachment points below.
using System.Collections.Generic;
using UnityEngine;

public class InvEquipment : MonoBehaviour {
	private Dictionary<InvBaseItem.Slot, InvGameItem> mItems = new Dictionary<InvBaseItem.Slot, InvGameItem>();

	public InvGameItem Equip(InvGameItem item) {
		return (item != null) ? Replace(item.baseItem.slot, item) : null;
	}

	// An item that belongs in another slot is refused and handed back, as in NGUI.
	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item) {
		InvBaseItem baseItem = (item != null) ? item.baseItem : null;
		if (slot == InvBaseItem.Slot.None || (baseItem != null && baseItem.slot != slot)) return item;

		InvGameItem previous = GetItem(slot);
		mItems[slot] = item;

		foreach (InvAttachmentPoint point in GetComponentsInChildren<InvAttachmentPoint>()) {
			if (point.slot == slot) point.Attach(baseItem != null ? baseItem.attachment : null);
		}
		return previous;
	}

	public InvGameItem GetItem(InvBaseItem.Slot slot) {
		InvGameItem item;
		return mItems.TryGetValue(slot, out item) ? item : null;
	}
}
