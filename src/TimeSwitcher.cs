/*
 * Steps the sky's time of day through four fixed hours on each button click and shows the matching
 * name on the label.
 */
using UnityEngine;


public class TimeSwitcher : MonoBehaviour {

    int[]    times = new int[] {0,6,12,18};
    string[] names = new string[] {"night", "sunrise", "noon", "dusk"};

    /// <summary>
    /// Starts at the last index, so the first click wraps to 0, which is hour 0 and the name night.
    /// </summary>
    private int lastStep = 3;
    // Use this for initialization
    void Start () 
    {
        UnityEngine.UI.Button button = GetComponent<UnityEngine.UI.Button> ();
        UnityEngine.UI.Text label = GetComponentInChildren<UnityEngine.UI.Text> ();
        TOD_Sky  sky = FindObjectOfType<TOD_Sky>();
        
        button.onClick.AddListener (delegate() 
        {
                lastStep++;
                lastStep = lastStep >=  times.Length ? 0 : lastStep;               
                // Only the hour changes; the date stays fixed and minutes and seconds stay at
                // zero.
                sky.Cycle.DateTime = new System.DateTime(1, 1, 1, times[lastStep], 0, 0);
                label.text = names[lastStep];
                
            });
    }
}
