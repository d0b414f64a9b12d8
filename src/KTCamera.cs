/*
 * Drives the scene camera through its stages: an intro glide from the start pose to the back view,
 * player-driven orbiting around the target that eases back when input stops, a switch between back
 * and top views, and end-sequence modes that follow a ragdoll or orbit on their own. LateUpdate
 * runs each stage every frame from the enum state plus the startingRotation, rotateEndCamera and
 * isIndependent flags. SetUpDiffs and SetMinMaxPositions re-record the camera's pose whenever it
 * settles into a view, and RevertCamera later steers back toward that recorded pose. When the
 * intro ends, the player's CameraRotationComplete is called.
 */
using UnityEngine;

public class KTCamera : MonoBehaviour {
	
	#region //--------------------------Variables-------------------------//
	
	
	//--------Normal variables to be for camera target and speed (which is for rotating)
	public Transform target;
	public float speed;
	public bool changeZPos; // for second island
	public Vector3 targetPos;
	public Vector3 targetRotation;
	public Vector3 topTargetPos;
	public Vector3 topTargetRotation;
	
	public Transform targetTransform;
	
	
	//--------Variables to be used to get back to original rotation after user swipe
		private Vector3 posDiff = Vector3.zero;
		/// <summary>
		/// Together with posDiff, this holds the camera's local offset from the target, captured by
		/// SetUpDiffs when a view settles; RevertCamera adds them back onto the target's current
		/// local pose.
		/// </summary>
		private Vector3 angleDiff = Vector3.zero;
		/// <summary>
		/// Set by RotateCamera and cleared by RevertCamera once the camera is within 0.05 units of
		/// its recorded pose, so easing back runs only after the user has actually orbited.
		/// </summary>
		private bool shouldRevert  = false;
	
	/// <summary>
	/// Set true in Start and cleared when the intro glide snaps into place; live rotation is
	/// blocked while it is true.
	/// </summary>
	[HideInInspector]
	public bool startingRotation = false;
	/// <summary>
	/// Range recorded from the camera's local y by SetMinMaxPositions.
	/// </summary>
	private float minYPos;
	private float maxYPos;
	
	//--------Variables for locking the camera's position in the ragdoll movement(end sequence)
	private bool  isIndependent = false;
	/// <summary>
	/// Assigned by SetupForRagdoll; read only while isIndependent is true.
	/// </summary>
	private Transform ragdoll;
	private Vector3  rPosDiff = Vector3.zero;
	private Vector3  rAngleDiff = Vector3.zero;
	
	private bool shouldChangeZPos;
	private bool rotateEndCamera;
	/// <summary>
	/// Live rotation runs only in kCameraBack or kCameraTop; kCameraRotating means
	/// ChangeCameraAngles is moving toward targetState.
	/// </summary>
	private Constants.CameraState state; //var for storing the rotating state, to check if the user has rotated and then start the reversion if bneeded
		/// <summary>
		/// The view that ChangeCameraAngles is heading to; it is copied into state when the move
		/// finishes.
		/// </summary>
		private Constants.CameraState targetState;
	private Transform myTransform;
	
	#endregion
	
	#region //--------------------------Monobehaviour Methods-------------------------//
	
	/// <summary>
	/// Offsets are recorded here against the starting pose and recorded again when the intro
	/// finishes, so reverting always aims at the settled view.
	/// </summary>
	void Start () {
		state = Constants.CameraState.kCameraStarting;
		startingRotation = true;
		myTransform = transform;
		
		SetUpDiffs();
		SetMinMaxPositions();
	}
	
	/// <summary>
	/// Offsets are plain per-component subtractions of local position and local Euler angles, so
	/// they are meaningful only relative to the target's local space.
	/// </summary>
	private void SetUpDiffs(){
		posDiff = new Vector3(myTransform.localPosition.x - target.localPosition.x, 
									myTransform.localPosition.y - target.localPosition.y, 
									myTransform.localPosition.z - target.localPosition.z);
		angleDiff = new Vector3(myTransform.localEulerAngles.x - target.localEulerAngles.x, 
									myTransform.localEulerAngles.y - target.localEulerAngles.y, 
									myTransform.localEulerAngles.z - target.localEulerAngles.z);
	}
	
	/// <summary>
	/// Stage order matters: the intro glide runs first, then live orbit or a view switch, then
	/// ragdoll following, which sets world position last and so overrides the earlier moves.
	/// </summary>
	void LateUpdate () {
		if(target == null) return;
		
		// Orbit input is checked only when this call returns false.
		bool shouldReturn = GetToRotate();
		if(!shouldReturn){
			if((state == Constants.CameraState.kCameraBack ||
				state == Constants.CameraState.kCameraTop)){
				CheckForLiveRotation();
			}
 		}
		// Runs alongside the live-rotation check because the two require different states.
		if(state == Constants.CameraState.kCameraRotating){
			ChangeCameraAngles();
		}
		CheckForRagdollMovement();
		// Set once by RotateEndCamera and never cleared, so the end orbit continues every frame
		// after that.
		if(rotateEndCamera){
			CheckForPreDefinedRotation();
		}
	}
	
	#endregion
	#region //--------------------------Private Methods-------------------------//
	/// <summary>
	/// Lerping by Time.deltaTime is an exponential approach: at 60 fps the factor is about 0.017,
	/// so each frame covers roughly 1.7% of the distance still left.
	/// </summary>
	private bool GetToRotate(){
		bool coverageAchieved = false;
		if(startingRotation){
			myTransform.localPosition = Vector3.Lerp(myTransform.localPosition, targetPos, Time.deltaTime*1f);
			
			float positionCoverage = Vector3.Distance(targetPos, myTransform.localPosition);
			
			// Rotation starts easing only in the last 25 units of the glide, and fog is switched
			// on at the same point.
			if(positionCoverage <= 25){
				if(!RenderSettings.fog) {
					RenderSettings.fog = true;
				}
				myTransform.localRotation = Quaternion.Lerp(myTransform.localRotation, Quaternion.Euler(targetRotation), Time.deltaTime*1f);
			
				// Lerping never quite arrives, so below 0.1 units the pose is snapped exactly, the
				// offsets and y-range are re-recorded, the player is told, and the back view
				// becomes active.
				if(positionCoverage < 0.1f){
					myTransform.localEulerAngles = targetRotation;
					myTransform.localPosition = targetPos;
					coverageAchieved = false;
					startingRotation = false;
					SetUpDiffs();
					SetMinMaxPositions();
					GameController.SharedController().player.CameraRotationComplete();
					state = Constants.CameraState.kCameraBack;
				}
				else
					coverageAchieved = false;
			}
			else 
				coverageAchieved = false;
		}
		return coverageAchieved;
	}
	#region //-------------------------Ragdoll Movement--------------------------//
	/// <summary>
	/// The turn is a fixed number of degrees per frame (2.5 on iOS and Android, 1 elsewhere), so
	/// its angular speed follows the frame rate.
	/// </summary>
	void CheckForPreDefinedRotation(){
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
			myTransform.RotateAround(target.position, Vector3.down, 2.5f);
		else
			myTransform.RotateAround(target.position, Vector3.down, 1f);
	}
	
	/// <summary>
	/// On desktop, input comes from the left mouse button and mouse X; on iOS and Android it comes
	/// from a single moving touch. In both cases it is ignored while the on-screen controls are in
	/// use, and releasing input hands over to RevertCamera.
	/// </summary>
	private void CheckForLiveRotation(){
		if(startingRotation) return;
		if(Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android){
			//--------------Mouse rotation--------
			if(Input.GetMouseButton(0) && !GameController.SharedController().UsingControls){
				RotateCamera(Input.GetAxis("Mouse X"), false);
			}
			else 
			//----------Revert Camera on mouse button up-----
			if(posDiff != Vector3.zero && !GameController.SharedController().UsingControls && shouldRevert){
				RevertCamera();
			}
		}
		else {
			if(!GameController.SharedController().UsingControls && Input.touchCount == 1){
				Touch touch = Input.GetTouch(0);
			    if (touch.phase == TouchPhase.Moved) {
			        // The delta is negated and the touch path turns about Vector3.down, so a drag
			        // to the right turns the camera the same way as the mouse path, which turns
			        // about Vector3.up.
			        RotateCamera(-touch.deltaPosition.x * 0.1f, true);
			    }
			} 
			else 
			//--------Revert camera on touches completion--------
			if(posDiff != Vector3.zero && !GameController.SharedController().UsingControls && shouldRevert){
				// Reverting is skipped while posDiff is still zero.
				RevertCamera();
			}
		}
	}
	
	
	
	private void CheckForRagdollMovement(){
		if(isIndependent){
			Vector3 newPos = new Vector3(ragdoll.position.x + rPosDiff.x, 
									ragdoll.position.y + rPosDiff.y, 
									ragdoll.position.z + rPosDiff.z);
			myTransform.position = newPos;
			myTransform.LookAt(ragdoll.position);
		}
	}
	
	private void DeAttachCamera(){
		myTransform.parent = GameController.SharedController().player.transform.parent;
		target = target.parent;
		SetUpDiffs();
	}
	
	#endregion
	//---------------Main rotation method for rotation around main character
	private void RotateCamera(float val, bool touch){
		
		// Orbiting is refused until the game has started and interaction is allowed.
		if(!GameController.SharedController().CanInteract || !GameController.SharedController().HasGameStarted) return;
		
		// The y-range is re-recorded only when an orbit begins from rest, not on every frame of a
		// continuous drag.
		if(!shouldRevert)
			SetMinMaxPositions();
		
		Vector3 rotationAxis = Vector3.zero;
		
		Vector3 targetPos = target.position;
		//------Setting up axis for rotation of the camera
		if(touch){
			rotationAxis = Vector3.down;	
		}else{
			rotationAxis = Vector3.up;
		}
		
		//-----For second island
		if(changeZPos){
			targetPos = targetTransform.position;
		}
		
		// The world position used as the pivot is also the one that val times speed degrees turn
		// around.
		myTransform.RotateAround(targetPos, rotationAxis, val * speed);
		
		// Marks that the camera has left its recorded pose, so release of input starts easing
		// back.
		shouldRevert = true;
	}
	
	private void RevertCamera(){
		//------Getting the desired position according to pos/angle diffs for smooth rotation
		Vector3 position = new Vector3(target.localPosition.x + posDiff.x, 
									target.localPosition.y + posDiff.y, 
									target.localPosition.z + posDiff.z);
		
		// Position and rotation both ease at three times delta time, faster than the intro glide.
		myTransform.localPosition = Vector3.Lerp(myTransform.localPosition, position, Time.deltaTime*3f);
		
		Vector3 angle = new Vector3(target.localEulerAngles.x + angleDiff.x, 
									target.localEulerAngles.y + angleDiff.y, 
									target.localEulerAngles.z + angleDiff.z);
		myTransform.localRotation = Quaternion.Slerp(myTransform.localRotation, Quaternion.Euler(angle), Time.deltaTime*3f);
		
		// Only position distance ends the revert; rotation may still be a little off when
		// shouldRevert clears.
		if(Vector3.Distance(myTransform.localPosition, position) < 0.05f){
			shouldRevert = false;
		}
	}
	
	
	//finding the min and max values of y for the camera
	private void SetMinMaxPositions(){
		// The band runs 0.9 below to 0.6 above the current local y; for example, y = 5 gives 4.1
		// to 5.6.
		minYPos = myTransform.localPosition.y - 0.9f;
		maxYPos = myTransform.localPosition.y + 0.6f;
	}
	
	/// <summary>
	/// Picks the back or top pose from targetState, eases toward it at twice delta time, and snaps
	/// once within 0.1 units.
	/// </summary>
	private void ChangeCameraAngles(){
		Vector3 localTargetPos = Vector3.zero;
		Vector3 localTargetRotation = Vector3.zero;
		if(targetState == Constants.CameraState.kCameraBack){
			localTargetPos = targetPos;
			localTargetRotation = targetRotation;
		} else if(targetState == Constants.CameraState.kCameraTop){
			localTargetPos = topTargetPos;
			localTargetRotation = topTargetRotation;
		}
		myTransform.localPosition = Vector3.Lerp(myTransform.localPosition, localTargetPos, Time.deltaTime*2f);
		myTransform.localRotation = Quaternion.Lerp(myTransform.localRotation, Quaternion.Euler(localTargetRotation), Time.deltaTime*2f);
		
		float positionCoverage = Vector3.Distance(myTransform.localPosition, localTargetPos);
		
		// After snapping, the offsets and y-range are re-recorded so later orbit reverts return to
		// the new view rather than the old one.
		if(positionCoverage <= 0.1f){
			state = targetState;
			myTransform.localPosition = localTargetPos;
			myTransform.localEulerAngles = localTargetRotation;
			SetUpDiffs();
			SetMinMaxPositions();
		}
	}
	
	/// <summary>
	/// Toggles only from a settled view; calls made during the intro or mid-switch are ignored.
	/// </summary>
	public void SwitchCamera(){
		if(state == Constants.CameraState.kCameraBack){
			state = Constants.CameraState.kCameraRotating;
			targetState = Constants.CameraState.kCameraTop;
		} else if(state == Constants.CameraState.kCameraTop){
			state = Constants.CameraState.kCameraRotating;
			targetState = Constants.CameraState.kCameraBack;
		}
			
	}
	
	#region //----------------------------Public Methods----------------------------//
	/// <summary>
	/// Stores the world offset from the ragdoll once; CheckForRagdollMovement then keeps that
	/// offset every frame and looks at the ragdoll.
	/// </summary>
	public void SetupForRagdoll(Transform trg){
		ragdoll = trg;
		rPosDiff = new Vector3(transform.position.x - trg.position.x, 
									transform.position.y - trg.position.y, 
									transform.position.z - trg.position.z);
		rAngleDiff = new Vector3(transform.eulerAngles.x - trg.eulerAngles.x, 
									transform.eulerAngles.y - trg.eulerAngles.y, 
									transform.eulerAngles.z - trg.eulerAngles.z);
		isIndependent = true;
	}
	
	/// <summary>
	/// One-way switch that enables the per-frame orbit in CheckForPreDefinedRotation.
	/// </summary>
	public void RotateEndCamera(){
		rotateEndCamera = true;
	}
	#endregion
	#endregion
}
