// Stand-in for NGUI's UIButton: on the OnClick message it runs its onClick delegates, with current set to itself.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour {
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	protected void OnClick() {
		UIButton previous = current;
		current = this;
		foreach (EventDelegate del in onClick.ToArray()) del.Execute();
		current = previous;
	}
}
