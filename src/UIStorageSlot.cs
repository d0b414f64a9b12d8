using UnityEngine;

/// <summary>
/// Storage slots are typically used with inventory screens.
/// It attaches itself to the specified item and listens for the 'OnDrop' event,
/// equipping the selected storage slot with the item being dropped.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
	/// <summary>
	/// Without storage, this slot shows nothing and Replace returns the dropped item unchanged.
	/// </summary>
	public UIItemStorage storage;
	/// <summary>
	/// Index into the storage that this UI slot mirrors. Defaults to the first entry.
	/// </summary>
	public int slot = 0;

	// Get the item this slot is hovering over
	protected override InvGameItem observedItem { get { return (storage != null) ? storage.GetItem(slot) : null; } }

	// Equip the dragged item
	protected override InvGameItem Replace (InvGameItem item) { return (storage != null) ? storage.Replace(slot, item) : item; }
}
