/*
 * Toggles whether the first Terrain found draws trees and foliage; each button click flips the
 * setting and updates the label to Trees ON or OFF.
 */
using UnityEngine;

public class TreesSwitcher : MonoBehaviour 
{
    
	void Start () 
    {
        UnityEngine.UI.Button button = GetComponent<UnityEngine.UI.Button> ();
        UnityEngine.UI.Text label = GetComponentInChildren<UnityEngine.UI.Text> ();
        Terrain terrain = FindObjectOfType<Terrain>();
        
        button.onClick.AddListener (delegate() 
        {
                bool state = !terrain.drawTreesAndFoliage;
                terrain.drawTreesAndFoliage = state;
                label.text = "Trees: " + ((state) ? "ON" : "OFF");               
                
            });
    }
}
