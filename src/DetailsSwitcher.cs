/*
 * Button cycles terrain detail density through low, medium and high, and updates its label on each
 * click.
 */
using UnityEngine;
using UnityEngine.UI;

public class DetailsSwitcher : MonoBehaviour {

	int lastStep = 0;
	float[] times = { 0.2f, 0.5f, 1.0f };
	string[] names = { "LOW", "MED", "HIGH" };

	void Start () {
		var button = GetComponent<Button>();
		var label = GetComponentInChildren<Text>();
		var terrain = FindObjectOfType<Terrain>();

		button.onClick.AddListener(() => {
			lastStep++;
			// Wraps around past the last entry, so from index 2 a click returns to 0 (density 0.2,
			// LOW).
			lastStep = lastStep >= times.Length ? 0 : lastStep;
			terrain.detailObjectDensity = times[lastStep];
			label.text = "Details: " + names[lastStep];
		});
	}
}
