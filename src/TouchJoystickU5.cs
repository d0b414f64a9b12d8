/*
 * Drives an on-screen joystick. While the thumb is held, Update moves it toward the pointer, kept
 * within a circle as wide as the back rectangle, and sends the axis to VirtualInput. Releasing the
 * thumb snaps it home and zeroes the axes.
 */
using UnityEngine;

public class TouchJoystickU5 : MonoBehaviour 
{
    //set it over inspector
    public RectTransform  back;
    public UnityEngine.UI.Button thumb;
    
    private Vector2  centerPoint; //pos offset     
    public  Vector2  axis { get; private set; }   
    
    private Vector2  size;
    private bool     thumbDrag;
    private float    radius;
    
    private int      touchID;
    
    private Vector3  thumbStartPosition;
    
    void Start ()
    {
        axis       = new Vector2 ();
        size       = new Vector2 (back.rect.width, back.rect.height);
		// Scaling by the root canvas factor puts size, and so radius, in screen pixels, the same
		// units as Input.mousePosition.
		size      *= back.transform.root.GetComponent<Canvas>().scaleFactor;

        radius     = size.x /  2;

        // Captured once as the joystick centre; release returns the thumb here.
        thumbStartPosition = thumb.transform.position;
    }
    
    void Update ()
    {       
        if (thumbDrag) 
        {
            // calculate thumb position relative 
            
            Vector3 localThumbPos = CalculateThumbPosition(Input.mousePosition, thumbStartPosition, radius);
            
            thumb.transform.position = localThumbPos;                     
          
        

            VirtualInput.SetAxis(VirtualInput.Axis.Horizontal, axis.x);
            VirtualInput.SetAxis(VirtualInput.Axis.Vertical, axis.y);
        }
    }

    /// <summary>
    /// axis comes from the unclamped offset divided by radius. With radius 100, an offset of
    /// (30,40) gives axis (0.3,0.4) and returns the pointer position itself. An offset of (200,0)
    /// gives axis (2,0) and places the thumb at centre plus (100,0).
    /// </summary>
    Vector3  CalculateThumbPosition (Vector3 inputPosition, Vector3 centerPoint, float localRadius)
    {
        //actual distance
				var actualPos = new Vector3(
					inputPosition.x - centerPoint.x,
					inputPosition.y - centerPoint.y);

        axis =  new Vector2(actualPos.x / localRadius, 
                            actualPos.y / localRadius);
        if  (Vector3.Magnitude(actualPos) > localRadius)
        {
            float  magY = actualPos.y / Vector3.Magnitude (actualPos);
            float  magX = actualPos.x / Vector3.Magnitude (actualPos);
           
         
          
          
            var clampedAxis = new Vector3(localRadius * magX, localRadius * magY, 0.0f);
			var constraintThumbPos = new Vector3(clampedAxis.x + centerPoint.x,  clampedAxis.y + centerPoint.y, 0.0f);
            return constraintThumbPos;
        }
        return inputPosition;
    }
    
    public	void	OnThumbPress ()
   {
        thumbDrag = true;
        touchID = -1; 
   }
    
    public	void	OnThumbRelease ()
    {
        thumbDrag = false; 
           
        // Update writes axes only while dragging, so without the zeroing here the last values
        // would stay in VirtualInput.
        thumb.transform.position = thumbStartPosition;
        //immediatly reset
        axis = Vector2.zero;

        VirtualInput.SetAxis(VirtualInput.Axis.Horizontal, axis.x);
        VirtualInput.SetAxis(VirtualInput.Axis.Vertical, axis.y);          
    }
}
