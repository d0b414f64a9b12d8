/*
 * Tweens the camera linearly over one second to targetPos and targetAngles in local space, then
 * hands control to SmoothFollow; IsAnimDone reports whether that hand-off has happened.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour {
	
	private bool isAnimDone = false;
	public Vector3 targetPos;
	public Vector3 targetAngles;
	// Use this for initialization
	void Start () {
		isAnimDone = false;
		
		iTween.MoveTo(gameObject, iTween.Hash("time", 1.0f, "islocal", true, "x", targetPos.x, "y", targetPos.y, "z", targetPos.z, 
                                      "easetype", iTween.EaseType.linear, "onCompleteTarget", gameObject, "onComplete", "MovementComplete"));
        
        iTween.RotateTo(gameObject, iTween.Hash("time", 1.0f, "islocal", true, "x", targetAngles.x, "y", targetAngles.y, "z", targetAngles.z, 
                                      "easetype", iTween.EaseType.linear, "onCompleteTarget", gameObject, "onComplete", "MovementComplete"));
		
	}
	
	/// <summary>
	/// Both tweens name this method as their completion callback, so it can run once per tween; the
	/// first run sets the flag and enables SmoothFollow.
	/// </summary>
	void MovementComplete () 
	{
		isAnimDone = true;
		gameObject.GetComponent<SmoothFollow>().enabled = true;
	}
	
	public bool IsAnimDone
	{
		get
		{
			return isAnimDone;
		}
	}
}
