// Builds the "Inventory" level: NGUI's inventory examples, a character equipping items from a database.
using UnityEngine;
using Slot = InvBaseItem.Slot;

/// <summary>
/// Makes three database items, a character with an attachment point and an equipment slot for each
/// item slot, a component that equips a random item, and a four-slot storage grid.
/// </summary>
public static class InventoryLevel {
	public static void Build() {
		InvDatabase db = new GameObject("ItemDatabase").AddComponent<InvDatabase>();
		db.items.Add(Item(1, "Sword", Slot.Weapon, 1, 10));
		db.items.Add(Item(2, "Shield", Slot.Shield, 5, 15));
		db.items.Add(Item(3, "Armour", Slot.Body, 10, 20));

		GameObject character = new GameObject("Character");
		InvEquipment equipment = character.AddComponent<InvEquipment>();
		// These ids match the database items below: 1 is Sword and 2 is Shield, while Armour (3)
		// is left out.
		character.AddComponent<EquipItems>().itemIDs = new int[] { 1, 2 };
		Slot[] slots = { Slot.Weapon, Slot.Shield, Slot.Body };
		for (int i = 0; i < slots.Length; i++) {
			GameObject point = new GameObject(slots[i] + "Point");
			point.transform.parent = character.transform;
			// The points are spread along x at 0.5, 0 and -0.5 for Weapon, Shield and Body, all 1
			// unit up.
			point.transform.localPosition = new Vector3(0.5f * (1 - i), 1, 0);
			point.AddComponent<InvAttachmentPoint>().slot = slots[i];

			UIEquipmentSlot slot = new GameObject(slots[i] + "Slot").AddComponent<UIEquipmentSlot>();
			slot.equipment = equipment;
			slot.slot = slots[i];
		}

		new GameObject("EquipRandomItem").AddComponent<EquipRandomItem>().equipment = equipment;

		UIItemStorage storage = new GameObject("Storage").AddComponent<UIItemStorage>();
		storage.maxItemCount = 4;
		// Slot indices run from 0 to maxItemCount - 1, here 0 to 3, and Host.Show reports each
		// slot by its object name.
		for (int i = 0; i < storage.maxItemCount; i++) {
			UIStorageSlot slot = new GameObject("StorageSlot" + i).AddComponent<UIStorageSlot>();
			slot.storage = storage;
			slot.slot = i;
		}
	}

	/// <summary>
	/// Each item's attachment is a prefab named after the item; Host.Show prints that name as the
	/// item's baseItem.name.
	/// </summary>
	private static InvBaseItem Item(int id, string name, Slot slot, int minLevel, int maxLevel) {
		GameObject model = new GameObject(name);
		Engine.MakePrefab(model);
		return new InvBaseItem { id = id, name = name, slot = slot, minItemLevel = minLevel, maxItemLevel = maxLevel, attachment = model };
	}
}
