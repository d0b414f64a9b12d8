/*
 * Button toggles global scene fog and shows the new state, ON or OFF, on its child label.
 */
using UnityEngine;
using UnityEngine.UI;

public class FogSwitcher : MonoBehaviour {

	void Start () {
		var button = GetComponent<Button>();
		var label = GetComponentInChildren<Text>();
		button.onClick.AddListener(() => {
			var toggle = !RenderSettings.fog;
			RenderSettings.fog = toggle;
			label.text = "Fog: " + (toggle ? "ON" : "OFF");
		});
	}
}
