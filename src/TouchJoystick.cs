/*
 * Holds sprites, a damping factor and drag state for a touch joystick; axis can be read from
 * outside but is set only inside.
 */
using UnityEngine;

public class TouchJoystick :  MonoBehaviour 
{
    public  Sprite  back;
    public  Sprite  thumb;

    public float damping = 5.0f;

    //pos offset
    private Vector2  centerPoint;

    public Vector2  axis { get; private set; }


    private Vector2  size;
    private Vector2  targetAxis;
    private bool     thumbDrag;
    private float    radius;

    private int  touchID;
}
