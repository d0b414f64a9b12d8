// Stand-in for NGUI's example inventory InvBaseItem: an item kind, its slot, level range and model.
using UnityEngine;

public class InvBaseItem {
	public enum Slot { None, Weapon, Shield, Body, Shoulders, Bracers, Boots, Trinket }

	public int id;
	public string name;
	public Slot slot = Slot.None;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
	public GameObject attachment;
}
