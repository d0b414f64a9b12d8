// Stand-in for the Time of Day asset's TOD_Time: while enabled, advances its sky's time, a day per DayLengthInMinutes.
using UnityEngine;

public class TOD_Time : MonoBehaviour {
	public float DayLengthInMinutes = 30f;

	private TOD_Sky sky;

	private void Update() {
		if (!sky) sky = GetComponent<TOD_Sky>();
		if (!sky) sky = FindObjectOfType<TOD_Sky>();
		if (!sky || DayLengthInMinutes <= 0f) return;
		sky.Cycle.DateTime = sky.Cycle.DateTime.AddHours(Time.deltaTime * 24f / (DayLengthInMinutes * 60f));
	}
}
