using UnityEngine;

/// <summary>
/// Equipment slots are typically used with inventory screens.
/// It handles observing an inventory slot, and equipping the item being placed there.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	/// <summary>
	/// Without equipment, this slot observes nothing and Replace hands the dragged item straight
	/// back.
	/// </summary>
	public InvEquipment equipment;
	/// <summary>
	/// Chooses which equipment slot this UI element shows and replaces.
	/// </summary>
	public InvBaseItem.Slot slot;

	// Get the item this slot is hovering over
	protected override InvGameItem observedItem { get { return (equipment != null) ? equipment.GetItem(slot) : null; } }

	// Equip the dragged item
	protected override InvGameItem Replace (InvGameItem item) { return (equipment != null) ? equipment.Replace(slot, item) : item; }
}
