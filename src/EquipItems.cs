using UnityEngine;

/// <summary>
/// Example script showing how you can equip items.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			var eq = GetComponent<InvEquipment>();

			// Adds an InvEquipment if none is present, so the items always have somewhere to go.
			if (eq == null)
				eq = gameObject.AddComponent<InvEquipment>();

			// Integer Random.Range excludes its maximum, so qualities 0 to 11 are drawn.
			const int maxQualityIndex = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int itemID = itemIDs[i];
				var item = InvDatabase.FindByID(itemID);

				if (item != null)
				{
					// Random quality I chose for example purposes. In your project you can assign it any way you want.
					var quality = (InvGameItem.Quality)Random.Range(0, maxQualityIndex);
					var level = NGUITools.RandomRange(item.minItemLevel, item.maxItemLevel);
					eq.Equip( new InvGameItem(itemID, item) { quality = quality, itemLevel = level } );
				}
				else Debug.LogWarning("Can't resolve the item ID of " + itemID);
			}
		}
		// Removes this component after a single run, even when no IDs were given. The equipped
		// items remain.
		Destroy(this);
	}
}
