// Stand-in for the Time of Day asset's TOD_Sky: only the cycle's date and time.
using UnityEngine;

public class TOD_Sky : MonoBehaviour {
	public TOD_CycleParameters Cycle = new TOD_CycleParameters();
}

public class TOD_CycleParameters {
	public System.DateTime DateTime = new System.DateTime(2000, 1, 1, 12, 0, 0);
}
