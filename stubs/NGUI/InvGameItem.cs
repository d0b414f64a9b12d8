// Stand-in for NGUI's example inventory InvGameItem: one item of a base kind, with quality and level.
public class InvGameItem {
	public enum Quality { Broken, Cursed, Damaged, Worn, Sturdy, Polished, Improved, Crafted, Superior, Enchanted, Epic, Legendary }

	public readonly int baseItemID;
	public readonly InvBaseItem baseItem;
	public Quality quality = Quality.Sturdy;
	public int itemLevel = 1;

	public InvGameItem(int id, InvBaseItem bi) {
		baseItemID = id;
		baseItem = bi;
	}
}
