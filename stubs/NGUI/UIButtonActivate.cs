// Stand-in for NGUI's UIButtonActivate: a click sets its target active or not, as its state says.
using UnityEngine;

public class UIButtonActivate : MonoBehaviour {
	public GameObject target;
	public bool state = true;

	private void OnClick() {
		if (target != null) target.SetActive(state);
	}
}
