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

    void Update()
    {
        timeleft -= Time.unscaledDeltaTime;
        accum += 1.0f / Time.unscaledDeltaTime;
        ++frames;

        if (timeleft <= 0.0f)
        {
            DebugHUD.Log("fps", "FPS " + (accum / frames).ToString("F1"));
            timeleft = updateInterval;
            accum = 0;
            frames = 0;
        }
    }
}
