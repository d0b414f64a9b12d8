/*
 * Toggles the first TOD_Time found in the scene on and off from a button, labeling the button Time
 * flow ON or OFF.
 */
using UnityEngine;

public class TimeFlowSwitcher : MonoBehaviour 
{
	void Start () 
	{
        UnityEngine.UI.Button button = GetComponent<UnityEngine.UI.Button> ();
        UnityEngine.UI.Text label = GetComponentInChildren<UnityEngine.UI.Text> ();
        // Looked up once at start, and every later click uses this reference.
        TOD_Time timeSwitch = FindObjectOfType<TOD_Time>();
      
        button.onClick.AddListener (delegate() 
        {
            bool state = !timeSwitch.enabled;
            timeSwitch.enabled = state;
            label.text = "Time flow: " + ((state) ? "ON" : "OFF");
        });
	}
}
