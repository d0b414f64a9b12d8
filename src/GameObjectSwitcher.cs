/*
 * Turns a button into an on/off toggle for one object: each click flips the object's active state
 * and relabels the button with its name and ON or OFF.
 */
using UnityEngine;

public class GameObjectSwitcher : MonoBehaviour 
{
    public GameObject obj;

	void Start () 
        {
        UnityEngine.UI.Button button = GetComponent<UnityEngine.UI.Button> ();
        UnityEngine.UI.Text label = GetComponentInChildren<UnityEngine.UI.Text> ();

        button.onClick.AddListener (delegate() 
        {
                bool state = !obj.activeSelf;
                obj.SetActive(state);
                label.text = obj.name + ": " + ((state) ? "ON" : "OFF");               

            });
	}
}
