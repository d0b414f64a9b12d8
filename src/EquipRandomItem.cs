using UnityEngine;

/// <summary>
/// Example script showing how you can, at start, equip a random item from the database.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()	// For any sort of an example you will likely want some kind of a trigger
	{
		// Does nothing when no equipment target is set.
		if (equipment == null) return;
		var itemDatabase = InvDatabase.list[0]; // NOTE: You can have more than one database. For the sake of simplicity we use the 1st one.
		var items = itemDatabase.items;

		// With an empty item list nothing is equipped, and indexing the list would throw.
		if (items.Count == 0) return;
		
		// Random quality I chose for example purposes. In your project you can assign it any way you want
		const int maxQualityIndex = 12;
		
		// Random item I chose for example purposes. In your project you can assign it any way you want
		var itemID = Random.Range(0, items.Count);
		var baseItem = items[itemID];

		// Integer Random.Range excludes 12, so qualities 0 to 11 are drawn.
		var quality = (InvGameItem.Quality)Random.Range(0, maxQualityIndex);
		// The level is drawn within the base item's own level range.
		var level = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
		var item = new InvGameItem(itemID, baseItem) { quality = quality, itemLevel = level };
		equipment.Equip( item );
	}
}
