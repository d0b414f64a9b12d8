/*
 * Controls the player character: it turns joystick input into rigidbody velocity and turning,
 * chooses animations and looping sounds by state, and handles attacking, taking damage, death and
 * calling family members onto the nearest enemy. Movement is refused until the camera's intro
 * calls CameraRotationComplete. Each frame, Update turns the body, provokes enemies within
 * sphereRadius, clamps position to the x/z limits, faces the current bite target, tilts to the
 * slope and eases the model's local y. FixedUpdate applies velocity or jump forces.
 * SetStateAndAnim is the single gate for state changes, so attack, jump and death states are not
 * overwritten until they finish or a forced change arrives.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class KTPlayer : MonoBehaviour
{

	#region //-------------------------Vars----------------------------//
	//--------------limits vars are for setting the left right up down limits-------------
	public float xUpLimit;
	/// <summary>
	/// Together with xUpLimit and the z limits, these are world-space bounds that CheckLimits
	/// clamps the player's position to every frame.
	/// </summary>
	public float xDownLimit;
	public float zUpLimit;
	public float zDownLimit;
	
	//--------------This is for biting/hitting. It checks for enemies in this radius----------
	public float sphereRadius;
	
	/// <summary>
	/// Target local y of the model while running, used only when canFly is set.
	/// </summary>
	public float flyingModelYPos;
	public float swimmingYPos;
	
	public float runAnimSpeed = 1f;
	public float walkAnimSpeed = 1.5f;
	/// <summary>
	/// Overwritten in Start with the model's actual local y, so the inspector value is not used.
	/// </summary>
	public float groundedModelYPos = 0.04f;
	public float attackModelYPos = 0.5f;
	/// <summary>
	/// Written by ToggleAlterYPos.
	/// </summary>
	private bool canAlterYPos = true;
	public bool canFly = false;
	public bool canChangeModelPosForSwim = false;
	
	public GameObject model;
	
	public LayerMask terrainLayer, enemyLayer;
	
	public AudioClip[] startingClip;
	public AudioClip[] attackingClip;
	public AudioClip runningClip;
	public AudioClip deathClip, flyingClip, swimmingClip;
	
	/// <summary>
	/// CallFamilyMembers indexes this array with offsets 0 through 3 and treats four refusals as no
	/// family available.
	/// </summary>
	public FamilyMember[] familyMembers;
	
	//--------Attached components
	private Transform myTransform;
	private Rigidbody myRigidBody;
	private Constants.PlayerState state;
	/// <summary>
	/// Names of the model's animation states, in the order the Animation component enumerates them;
	/// the numeric indices used elsewhere refer to this list, and index 7 is the highest one used.
	/// </summary>
	private List<string> animations;
	private Vector2 movingVec;
	/// <summary>
	/// Set by CameraRotationComplete; Move ignores input until then.
	/// </summary>
	private bool isCameraRotationComplete;
	private bool isOnWater;
	/// <summary>
	/// Model local y that Update eases toward, chosen by SetGroundedPos, SetFlyingPos or
	/// SetAttackingPos.
	/// </summary>
	private float targetModelYPos;
	private float myScale;
	/// <summary>
	/// Damage dealt to each enemy in range by Attack; computed from level in Start and capped at
	/// 200.
	/// </summary>
	private int damageValue = 0;
	private Enemy rotationTargetEnemy;
	private AudioSource attackSource;
	private AudioSource runningSource;
	private AudioSource startingSource;
	
	private Collider collider;
	
	#endregion
	
	#region //--------------------------Monobehaviour methods----------------------------//
	/// <summary>
	/// Start also scales the player and sets attack strength from the level, so the level must
	/// already be available when the player spawns.
	/// </summary>
	void Start ()
	{
		myTransform = transform;
		myRigidBody = GetComponent<Rigidbody>();
		state = Constants.PlayerState.kPlayerIdle;
		animations = new List<string>();
		GetAllAnimations();
		
		// The walk and run indices assume those clips sit at positions 1 and 2 in the enumerated
		// animation list.
		model.GetComponent<Animation>()[animations[2]].speed = runAnimSpeed;
		model.GetComponent<Animation>()[animations[1]].speed = walkAnimSpeed;
		movingVec = Vector2.zero;
		isCameraRotationComplete = false;
		SetupAudioSources();
		rotationTargetEnemy = null;
		// High drag at rest stops the body sliding; DecreaseDrag removes it when movement starts.
		IncreaseDrag();
		
		groundedModelYPos = model.transform.localPosition.y;
		SetGroundedPos();
		
		//-------------Check for level and change player scale
		int currentLevel = Controller.GetLevel();
		// Scale grows 5% per level above 1 and is capped at 1.3: level 1 gives 1.0, level 5 gives
		// 1.2, and level 7 and above give 1.3.
		myScale = 1f + (currentLevel-1) * 0.05f;
		if(myScale > 1.3f) myScale = 1.3f;
		myTransform.localScale = Vector3.one * myScale;
		
		//------------------Control player power level
		int localLevel = currentLevel;
		//-------------30 levels in the first island itself
		if(localLevel > 30) localLevel = 30;
		// With a starting value of 20 at level 10 this gives 20 + (int)(20 × 0.1 × 10) = 40; at
		// the level cap of 30 it gives 80, and the result never exceeds 200.
		damageValue = Controller.strengthStartingValue + (int)(Controller.strengthStartingValue * 0.1f * localLevel);
		if(damageValue > 200) damageValue = 200;
		
		collider = GetComponent<Collider>();
	}
	
	void OnDestroy()
	{
	}
	
	void Update () {
		if(state == Constants.PlayerState.kPlayerRunning || state == Constants.PlayerState.kPlayerWalking){
			// The body turns only while walking or running, at movingVec.x times two degrees per
			// second; Move has already scaled x by speed, player scale and 0.02.
			myTransform.Rotate(0, movingVec.x * Time.deltaTime * 2, 0);
		}
		
		CheckForEnemies();
		
		CheckLimits();
		
		Look();
		
		RotateOnSlope();
		
		// Only characters that fly or change height in water ease the model's local y, at ten
		// times delta time.
		if(canFly || canChangeModelPosForSwim){
			model.transform.localPosition = Vector3.Lerp(model.transform.localPosition, new Vector3(model.transform.localPosition.x, targetModelYPos, model.transform.localPosition.z), Time.deltaTime*10f);
		}
	}
	
	/// <summary>
	/// Physics runs in FixedUpdate so velocity and forces line up with the physics step.
	/// </summary>
	void FixedUpdate(){
		DoPhysics();
	}
	
	void OnCollisionEnter (Collision other) {
		if(other.gameObject.CompareTag("Terrain") || other.gameObject.CompareTag("Water")){
			// Landing on terrain or water ends the jump-down state.
			if(state == Constants.PlayerState.kPlayerJumpingDown){
				state = Constants.PlayerState.kPlayerIdle;
			}
			
			// Entering water switches to the swimming height, moves enemy placement to water mode,
			// and plays the swim animation if the player is moving.
			if(other.gameObject.CompareTag("Water")){
				isOnWater = true;
				SetGroundedPos();
				GameController.SharedController().enemyGenerator.SetEnemyPlacementForWater();
				
				if(state == Constants.PlayerState.kPlayerWalking || state == Constants.PlayerState.kPlayerRunning){
					PlayAnimation(7);
				}
			}
		}
	}
	
	/// <summary>
	/// Leaving water undoes the water settings and restores the walk or run animation to match the
	/// current state.
	/// </summary>
	void OnCollisionExit (Collision other) {
		if(other.gameObject.CompareTag("Water")){
			isOnWater = false;
			SetGroundedPos();
			GameController.SharedController().enemyGenerator.SetEnemyPlacementForLand();
			if(state == Constants.PlayerState.kPlayerWalking){
				PlayAnimation(1);
			}else if(state == Constants.PlayerState.kPlayerRunning){
				PlayAnimation(2);
			}
		}
	}
	
	#endregion
	
	#region //----------------------Audio--------------------------//
	/// <summary>
	/// Audio sources are added as components on this object; the starting-clip source is created
	/// later by SetupStartingSound.
	/// </summary>
	private void SetupAudioSources() {
		attackSource = GetAudioSource(attackingClip[0], 1f);
		runningSource = GetAudioSource(runningClip, 0.04f, true);
	}
	
	private void PlayStartingSource(){
		startingSource.Play();
	}
	
	/// <summary>
	/// Coroutine that waits half a second, then creates and plays a source for the starting clip
	/// chosen by the controller's index.
	/// </summary>
	public IEnumerator SetupStartingSound() {
		yield return new WaitForSeconds(0.5f);
		startingSource = GetAudioSource(startingClip[Controller.GetStartClipIndex()], 1);
		PlayStartingSource();
	}
	
	/// <summary>
	/// Each call adds a new AudioSource component, so callers that make short-lived sources (as Die
	/// does) remove them.
	/// </summary>
	private AudioSource GetAudioSource(AudioClip clip, float volume, bool loop=false) {
		AudioSource source = gameObject.AddComponent<AudioSource>();
		source.clip = clip;
		source.playOnAwake = false;
		source.loop = loop;
		source.rolloffMode = AudioRolloffMode.Linear;
		source.volume = volume;
		return source;
	}
	#endregion
	
	
	#region //-------------------------Private Methods----------------------------//
	/// <summary>
	/// Chooses between the swimming and grounded height; characters that neither fly nor swim keep
	/// their current target.
	/// </summary>
	private void SetGroundedPos(){
		if(canFly || canChangeModelPosForSwim){
			if(isOnWater){
				targetModelYPos = swimmingYPos;
			} else {
				targetModelYPos = groundedModelYPos;
			}
		}
	}
	
	private void SetFlyingPos(){
		if(canFly) {
			targetModelYPos = flyingModelYPos;
		}
	}
	
	private void SetAttackingPos(){
		if(canFly)
			targetModelYPos = attackModelYPos;
	}
	
	/// <summary>
	/// Drag is dropped because DoPhysics sets velocity directly while moving. On water, animation 7
	/// and the swimming sound are used instead of the land walk.
	/// </summary>
	private void Walk(){
		DecreaseDrag();
		if(isOnWater){
			SetStateAndAnim(Constants.PlayerState.kPlayerWalking, 7);
			PlayRunningSound(true);
		} else {
			SetStateAndAnim(Constants.PlayerState.kPlayerWalking, 1);
			PlayRunningSound(false);
		}
		SetGroundedPos();
	}
	/// <summary>
	/// The flying height is applied only if SetStateAndAnim actually switched the state to running.
	/// </summary>
	private void Run(){
		DecreaseDrag();
		if(isOnWater){
			SetStateAndAnim(Constants.PlayerState.kPlayerRunning, 7);
			PlayRunningSound(true);
		} else {
			SetStateAndAnim(Constants.PlayerState.kPlayerRunning, 2);
			PlayRunningSound(false);
		}
		// While jumping, attacking or dead the state stays unchanged, so the flying height is not
		// applied.
		if(state == Constants.PlayerState.kPlayerRunning){
			SetFlyingPos();
		}
	}
	
	//-------Set player state and animation if he isnt performing some action
	//---Some states(attacking, jumping) dont get a new state so that the action completes
	private float SetStateAndAnim(Constants.PlayerState newState, int animNumber, bool isForcing=false){
		// && binds tighter than ||, so the state changes either when it differs and the current
		// state is not jumping, attacking or dead, or when forcing and not dead. A forced call
		// therefore replays the animation even if the state is unchanged. The return value is the
		// clip length, or -1 when nothing changed.
		if((state != newState) && state != Constants.PlayerState.kPlayerJumpingUp &&
			state != Constants.PlayerState.kPlayerJumpingDown &&
			state != Constants.PlayerState.kPlayerAttacking && state != Constants.PlayerState.kPlayerDead || 
			isForcing && state != Constants.PlayerState.kPlayerDead){
			// For example, Attack followed by Walk leaves state as attacking until GoToIdle forces
			// idle.
			state = newState;
			return PlayAnimation(animNumber);
		}
		return -1;
	}
	
	//------Main physics controller
	private void DoPhysics(){
		// Forward speed comes from movingVec.y, while vertical velocity is kept from the rigidbody
		// so gravity and slopes still act.
		if(state == Constants.PlayerState.kPlayerWalking || state == Constants.PlayerState.kPlayerRunning){
			Vector3 forward = transform.TransformDirection(Vector3.forward);
			
			Vector3 velocity = forward * movingVec.y;
			
			velocity.y = myRigidBody.velocity.y;
			myRigidBody.velocity = velocity;
		}
		else if(state == Constants.PlayerState.kPlayerJumpingUp){
			// Time.deltaTime inside FixedUpdate returns the fixed step, so the force is constant
			// per physics step.
			myRigidBody.AddForce(Vector3.up * Time.deltaTime * 30000f);
		}
		
		if(state == Constants.PlayerState.kPlayerJumpingDown){
			myRigidBody.AddForce(Vector3.down * Time.deltaTime * 50000f);
		}
	}
	
	/// <summary>
	/// Sets canAlterYPos back to true.
	/// </summary>
	private void ToggleAlterYPos() {
		canAlterYPos = true;
	}
	
	/// <summary>
	/// Fills animations in the Animation component's enumeration order; the indices used throughout
	/// the class depend on that order.
	/// </summary>
	private void GetAllAnimations(){
		foreach (AnimationState state in model.GetComponent<Animation>()){
			animations.Add(state.name);
		}
	}
	/// <summary>
	/// Coroutine for delayed return to idle that skips the change if the player has died in the
	/// meantime.
	/// </summary>
	private IEnumerator GoToIdle(float delay, bool isForcing = false){
		yield return new WaitForSeconds(delay);
		if(state != Constants.PlayerState.kPlayerDead){
			BecomeIdle(isForcing);
		}
	}
	/// <summary>
	/// Always forces idle after the delay; TakeDamage starts it by name so that it can stop the
	/// previous one by name.
	/// </summary>
	private IEnumerator GoToIdleForced(float delay){
		yield return new WaitForSeconds(delay);
		if(state != Constants.PlayerState.kPlayerDead){
			BecomeIdle(true);
		}
	}
	/// <summary>
	/// Cross-fades to the clip and returns its length, which the callers use to schedule the return
	/// to idle.
	/// </summary>
	private float PlayAnimation(int index){
		model.GetComponent<Animation>().CrossFade(animations[index]);
		return model.GetComponent<Animation>().GetClip(animations[index]).length;
    }
	
	private void CheckLimits(){
		//------x limits
		if(myTransform.position.x > xUpLimit){
			// Each axis is clamped on its own; y is never limited.
			myTransform.position = new Vector3(xUpLimit, myTransform.position.y, myTransform.position.z);
		}
		else if(myTransform.position.x < xDownLimit){
			myTransform.position = new Vector3(xDownLimit, myTransform.position.y, myTransform.position.z);
		}
		
		//-----z limits
		if(myTransform.position.z > zUpLimit){
			myTransform.position = new Vector3(myTransform.position.x, myTransform.position.y, zUpLimit);
		}
		else if(myTransform.position.z < zDownLimit){
			myTransform.position = new Vector3(myTransform.position.x, myTransform.position.y, zDownLimit);
		}
	}
	
	//--------Checks for enemies who can be provoked around the player in a sphere radius
	private void CheckForEnemies(){
		// Every frame, each living enemy in the sphere that is not a mate is provoked if it allows
		// it and is marked unsafe.
		if(state != Constants.PlayerState.kPlayerDead){
			Collider[] colliders = Physics.OverlapSphere(collider.bounds.center, sphereRadius, enemyLayer.value);
			
			for(int i=0; i<colliders.Length; i++){
				if(colliders[i].gameObject.GetComponent<Enemy>()){
					Enemy enemy = colliders[i].gameObject.GetComponent<Enemy>();
					// Mates are skipped entirely, so they are neither provoked nor marked unsafe.
					if(enemy.extra != Constants.ExtraType.kExtraMate) {
						if(enemy.CanProvoke()){
							enemy.Provoked(false);
						}
						enemy.IsSafe = false;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Drag is 10 at rest and 0 while moving, because DoPhysics sets velocity directly while
	/// walking or running.
	/// </summary>
	private void IncreaseDrag(){
		myRigidBody.drag = 10f;
	}
	private void DecreaseDrag(){
		myRigidBody.drag = 0f;
	}
	
	//-----------Rotate the model over slopes
	//-----For this i need a raycast to get output about the current ground orientation, then match the modell quaternion to the ground's
	private void RotateOnSlope(){
		
		// The ray is cast straight down from the collider's centre for twice its half-height, so
		// it reaches just past the feet.
		RaycastHit hit;
		Ray ray = new Ray(collider.bounds.center, Vector3.down);
		
		if(Physics.Raycast(ray, out hit, collider.bounds.extents.y * 2f) ){
			if(hit.transform.tag.Equals("Terrain")){
				// Rotates the current up vector onto the ground normal, keeping the heading, and
				// blends toward that at twice delta time.
				Quaternion slope = Quaternion.FromToRotation(transform.up, hit.normal) * myTransform.rotation;
				slope.eulerAngles = new Vector3(slope.eulerAngles.x, slope.eulerAngles.y, slope.eulerAngles.z);
				myTransform.rotation = Quaternion.Lerp(myTransform.rotation, slope, Time.deltaTime*2f);
			} else {
				// On non-terrain ground, such as water, pitch and roll are cleared at once and
				// only yaw is kept.
				myTransform.localEulerAngles = new Vector3(0, myTransform.localEulerAngles.y, 0);
			}
		}
	}
	
	//------------------Rotate the character towards the enemy while biting/hitting
	private void Look(){
		// Facing the bite target happens only while idle, taking damage or attacking, so movement
		// input is not fought.
		if(state == Constants.PlayerState.kPlayerIdle ||
			state== Constants.PlayerState.kPlayerTakingDamage ||
			state== Constants.PlayerState.kPlayerAttacking){
			if(rotationTargetEnemy != null){
				Quaternion desiredRotation = Quaternion.LookRotation(rotationTargetEnemy.transform.position - myTransform.position);
				// Only yaw is taken from the look rotation; pitch and roll stay as set by the
				// slope tilt.
				desiredRotation.eulerAngles = new Vector3(myTransform.eulerAngles.x, desiredRotation.eulerAngles.y, myTransform.eulerAngles.z);
				myTransform.rotation = Quaternion.Slerp(myTransform.rotation, desiredRotation, Time.deltaTime*5f);
			}
		}
	}
	
	/// <summary>
	/// Swaps the looping clip between running (volume 0.04) and swimming (volume 0.1). The source
	/// is stopped before a swap, then playback starts only if it is not already playing, so
	/// repeated calls do not restart the loop.
	/// </summary>
	private void PlayRunningSound(bool isSwimming){
		if(isSwimming && (runningSource.clip == runningClip)){
			runningSource.Stop();
			runningSource.volume = 0.1f;
			runningSource.clip = swimmingClip;
		}else if(!isSwimming && (runningSource.clip == swimmingClip)){
			runningSource.Stop();
			runningSource.volume = 0.04f;
			runningSource.clip = runningClip;
		}
		
		if(!runningSource.isPlaying){
			runningSource.Play();
		}
	}
	
	/// <summary>
	/// Stops the loop if it is playing.
	/// </summary>
	private void StopRunningSound(){
		if(runningSource.isPlaying){
			runningSource.Stop();
		}
	}
	#endregion
	
	#region //-------------------------Public Methods----------------------------//
	//--Turn head towards enemy on biting
	public bool MakeLookAt(Enemy enemy){
		// Returns true only when no target was set; a second request, even from the same enemy,
		// returns false and keeps the current target.
		if(rotationTargetEnemy == null){
			rotationTargetEnemy = enemy;
			return true;
		}else if(rotationTargetEnemy != enemy){
			return false;
		}
		return false;
	}
	
	//-----disable head rotation on biting stop
	public void StopLookAt(Enemy enemy){
		// Only the enemy that holds the look target can release it.
		if(rotationTargetEnemy != null && rotationTargetEnemy == enemy){
			rotationTargetEnemy = null;
		}
	}
	
	public Constants.PlayerState State {
		get {
			return state;
		}
	}
	
	/// <summary>
	/// Input scaling: with a controller speed of 10 and scale 1.2, an input of 1 gives x = 0.24 and
	/// y = 0.36.
	/// </summary>
	public void Move(Vector2 movingVal, Constants.PlayerState currentState){
		//------If camera is rotated for starting, the player is able to move
		if(isCameraRotationComplete){
			movingVec = movingVal;
			// x drives turning in Update and y drives forward speed in DoPhysics.
			movingVec.x *= Controller.GetSpeed() * myScale * 0.02f;
			movingVec.y *= Controller.GetSpeed() * myScale * 0.03f;
			if(currentState == Constants.PlayerState.kPlayerWalking){
				Walk();
			}else if(currentState == Constants.PlayerState.kPlayerRunning){
				Run();
			} else if(currentState != Constants.PlayerState.kPlayerDead){
				BecomeIdle();
			}
		}
	}
	
	/// <summary>
	/// Also used as a forced reset by GoToIdle; stops the loop sound, restores high drag and the
	/// grounded height.
	/// </summary>
	public void BecomeIdle(bool isForcing = false){
		SetStateAndAnim(Constants.PlayerState.kPlayerIdle, 0, isForcing);
		StopRunningSound();
		IncreaseDrag();
		SetGroundedPos();
	}
	
	public void Attack(){
		// Reads the current attack type before calling SetPlayerAttackType; type 1 plays animation
		// 3, any other type plays 4.
		int clipIndex = Controller.GetPlayerAttackType();
		Controller.SetPlayerAttackType();
		int animNumber = 4;
		if(clipIndex == 1){
			animNumber = 3;
		}
		// A negative length means the attack was refused (already attacking, jumping or dead), so
		// nothing below runs.
		float animLength =  SetStateAndAnim(Constants.PlayerState.kPlayerAttacking, animNumber);
		if(animLength >= 0){
			StopRunningSound();
			IncreaseDrag();
			SetAttackingPos();
			myRigidBody.velocity /= 2f;
			// Idle is forced at 83% of the clip so the state frees before the animation fully
			// ends.
			StartCoroutine(GoToIdle(animLength*0.83f, true));
			
			bool isAttacking = false;
			// Damage uses a fixed 3-unit sphere, separate from sphereRadius, and hits every living
			// enemy inside it at once.
			Collider[] colliders = Physics.OverlapSphere(collider.bounds.center, 3f, enemyLayer.value);
			for(int i=0; i<colliders.Length; i++){
				if(colliders[i].gameObject.GetComponent<Enemy>()){
					Enemy enemy = colliders[i].gameObject.GetComponent<Enemy>();
					if(enemy.State != Constants.EnemyState.kEnemyDead) {
						enemy.ApplyDamage(damageValue);
						isAttacking = true;
					}
				}
			}
			//--------If any enemy(attackable) is present around the player, then play the biting sound
			if(isAttacking){
				attackSource.clip = attackingClip[Controller.GetAttackClipIndex()];
				attackSource.Play();
			}
		}
	}
	
	public void Die(){
		// Forcing lets death replace any state; later non-forced changes are then refused.
		SetStateAndAnim(Constants.PlayerState.kPlayerDead, 6, true);
		this.GetComponent<Rigidbody>().velocity = Vector3.zero;
		StopRunningSound();
		IncreaseDrag();
		SetGroundedPos();
		AudioSource source = GetAudioSource(deathClip, 1);
		source.Play();
		// The temporary death source is removed once its clip has had time to play.
		Destroy(source, source.clip.length);
		
		// Cancelling first ensures that repeated deaths schedule only one send-back, one second
		// later.
		CancelInvoke("SendBackFamilyMembers");
		Invoke("SendBackFamilyMembers", 1);
	}
	
	/// <summary>
	/// Null entries in familyMembers are skipped.
	/// </summary>
	private void SendBackFamilyMembers(){
		for(int i=0; i<familyMembers.Length; i++){
			if(familyMembers[i]) {
				familyMembers[i].BecomeIdle(true, false);
			}
		}
	}
	
	public float GetXJoystickValue(){
		return movingVec.x;
	}
	
	//--------------Checking if player can take damage
	public bool CanTakeDamage(){
		// Only the dead state blocks damage.
		if(state == Constants.PlayerState.kPlayerDead){
			return false;
		}
		return true;
	}
	
	//--------------This takes damage on enemy attacks etc...(no need to check states for attacks and touches here as they are always causes by enemies which check themselves)
	public void TakeDamage(){
		// Damage reacts only from idle, so a hit during movement or an attack changes nothing
		// here.
		if(state == Constants.PlayerState.kPlayerIdle){
				float animLength =  SetStateAndAnim(Constants.PlayerState.kPlayerTakingDamage, 5, true);
				StopRunningSound();
				IncreaseDrag();
				SetGroundedPos();
				// The string forms of StopCoroutine and StartCoroutine are used so that a new hit
				// cancels the pending return to idle and restarts it after the new clip plus 0.05
				// s.
				StopCoroutine("GoToIdleForced");
				StartCoroutine("GoToIdleForced", animLength+0.05f);
		}
	}
	
	/// <summary>
	/// Unlocks Move and starts enemy generation.
	/// </summary>
	public void CameraRotationComplete(){
		isCameraRotationComplete = true;
		GameController.SharedController().CallEnemyGenerator();
	}
	
	/// <summary>
	/// Targets the nearest living, visible enemy within sphereRadius. If there is none the result
	/// is kHelpNoEnemy; otherwise it is kHelpOn unless all four members refuse and none is already
	/// helping, which gives kHelpNoFamily.
	/// </summary>
	public Constants.HelpState CallFamilyMembers() {
		if(state == Constants.PlayerState.kPlayerDead){
			return Constants.HelpState.kHelpNoEnemy;
		}
		Constants.HelpState helpState = Constants.HelpState.kHelpNoEnemy;
		
		Enemy targetEnemy = null;
		// -1 means no candidate yet, so the first valid enemy always wins and later ones must be
		// closer.
		float minDistance = -1;
		Collider[] colliders = Physics.OverlapSphere(collider.bounds.center, sphereRadius, enemyLayer.value);
		for(int i=0; i<colliders.Length; i++){
			if(colliders[i].gameObject.GetComponent<Enemy>()){
				Enemy enemy = colliders[i].gameObject.GetComponent<Enemy>();
				float distance = Vector3.Distance(myTransform.position, enemy.transform.position);
				if(enemy.State != Constants.EnemyState.kEnemyDead && enemy.IsVisible) {
					if(minDistance == -1 || distance < minDistance) {
						minDistance = distance;
						targetEnemy = enemy;
					}
				}
			}
		}
		
		if(targetEnemy != null){
			helpState = Constants.HelpState.kHelpOn;
			
			float[] distances = new float[familyMembers.Length];
			Vector3[] offsets = new Vector3[familyMembers.Length];
			offsets[0] = Vector3.left;
			offsets[1] = Vector3.forward;
			offsets[2] = Vector3.right;
			offsets[3] = Vector3.back;
			
			// With four members this gives -3, -1.5, 1.5, 3: after index 1 an extra 1.5 is added,
			// so 0 is skipped.
			float startingDistance = -3;
			for(int i=0; i<distances.Length; i++) {
				distances[i] = startingDistance;
				startingDistance += 1.5f;
				if(i == distances.Length / 2 - 1) {
					startingDistance += 1.5f;
				}
			}
			
			int ctr = 0;
			bool isAlreadyHelping = false;
			for(int i=0; i<familyMembers.Length; i++){
				// Each member receives its own side offset around the target; the offset array is
				// filled for indices 0 to 3.
				bool canHelp = familyMembers[i].Help(1, offsets[i], targetEnemy.transform);
				if(!canHelp){
					ctr++;
				}
				if(familyMembers[i].IsHelping) {
					isAlreadyHelping = true;
				}
			}
			// A member already helping counts as success even if every Help call returned false.
			if(isAlreadyHelping) {
				helpState = Constants.HelpState.kHelpOn;
			}else if(ctr == 4)
				helpState = Constants.HelpState.kHelpNoFamily;
			else 
				helpState = Constants.HelpState.kHelpOn;
		}
		return helpState;
	}
	
	#endregion
	
	/// <summary>
	/// Forward input scaled once more by the controller speed.
	/// </summary>
	public float Speed {
		get {
			return movingVec.y * Controller.GetSpeed();
		}
	}
	
	/// <summary>
	/// Read-only view of the level-based damage.
	/// </summary>
	public int DamageValue {
		get {
			return damageValue;
		}
	}
}
