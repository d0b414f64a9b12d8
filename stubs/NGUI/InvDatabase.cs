// Stand-in for NGUI's example inventory InvDatabase: the base items, found by id across every enabled database.
using System.Collections.Generic;
using UnityEngine;

public class InvDatabase : MonoBehaviour {
	private static List<InvDatabase> mList = new List<InvDatabase>();

	public List<InvBaseItem> items = new List<InvBaseItem>();

	public static List<InvDatabase> list {
		get { mList.RemoveAll(db => !db); return mList; }
	}

	private void OnEnable() {
		if (!mList.Contains(this)) mList.Add(this);
	}

	private void OnDisable() {
		mList.Remove(this);
	}

	public static InvBaseItem FindByID(int id) {
		foreach (InvDatabase db in list) {
			foreach (InvBaseItem item in db.items) {
				if (item != null && item.id == id) return item;
			}
		}
		return null;
	}
}
