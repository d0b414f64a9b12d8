using UnityEngine;

public class HUDFPS : MonoBehaviour
{
    public  float updateInterval = 0.5f; 
    
    private float accum = 0; // FPS accumulated over the interval
    private int frames = 0; // Frames drawn over the interval 
    private float timeleft; // Left time for current interval 
       
    void Start()
    {
        // The first interval runs for the full updateInterval.
        timeleft = updateInterval;
    }
}
