/*
 * Drives one helper through a small state machine. Help sends it Running toward a live enemy plus
 * an offset, arrival switches it to Attacking, and bites repeat every biteInterval while the enemy
 * stays close. Update dispatches on state, UpdateHelping handles the chase and the bites, and
 * RunTo does the movement for both the chase and the return. When the target dies or goes missing,
 * or BecomeIdle is called, the member either runs back to its start point, kept relative to its
 * parent, or idles where it is. In the Dead state, Help and BecomeIdle do nothing.
 */
using UnityEngine;

/// <summary>
/// On a call runs to an enemy, bites it until it dies and runs back to where it stood.
/// </summary>
public class FamilyMember : MonoBehaviour {
	
	#region //-----Vars-----//
	public int biteDamage = 10;
	public float biteInterval = 1f;
	public float runSpeed = 6f;
	
	public string idleAnim, runAnim, attackAnim;
	
	/// <summary>
	/// Arrival needs 0.1 units but the chase only restarts beyond 0.5, so an enemy shifting
	/// slightly does not flip the member between running and biting.
	/// </summary>
	private const float kReachDistance = 0.1f;
	private const float kLoseDistance = 0.5f;
	
	private Constants.FamilyMemberState state = Constants.FamilyMemberState.kFamilyMemberIdle;
	private Transform myTransform;
	private Animation myAnimation;
	/// <summary>
	/// Stored as a local position so the home point moves with the parent.
	/// </summary>
	private Vector3 startingLocalPos;
	private Enemy targetEnemy;
	private Vector3 targetOffset;
	private int damageFactor;
	private float biteTimer;
	#endregion
	
	#region //-----Monobehaviour methods-----//
	void Awake() {
		myTransform = transform;
		myAnimation = GetComponentInChildren<Animation>();
		startingLocalPos = myTransform.localPosition;
	}
	
	void Update() {
		if(state == Constants.FamilyMemberState.kFamilyMemberRunning || state == Constants.FamilyMemberState.kFamilyMemberAttacking) {
			UpdateHelping();
		} else if(state == Constants.FamilyMemberState.kFamilyMemberRunningBack) {
			Vector3 home = myTransform.parent != null ? myTransform.parent.TransformPoint(startingLocalPos) : startingLocalPos;
			if(RunTo(home)) {
				state = Constants.FamilyMemberState.kFamilyMemberIdle;
				PlayAnimation(idleAnim);
			}
		}
	}
	#endregion
	
	#region //-----Private Methods-----//
	private void UpdateHelping() {
		if(targetEnemy == null || targetEnemy.State == Constants.EnemyState.kEnemyDead) {
			BecomeIdle(true, true);
			return;
		}
		
		Vector3 targetPos = targetEnemy.transform.position + targetOffset;
		if(state == Constants.FamilyMemberState.kFamilyMemberRunning) {
			if(RunTo(targetPos)) {
				state = Constants.FamilyMemberState.kFamilyMemberAttacking;
				// Zero makes the first bite land on the next attacking frame, once deltaTime is
				// subtracted.
				biteTimer = 0;
			}
		} else if(Vector3.Distance(myTransform.position, targetPos) > kLoseDistance) {
			state = Constants.FamilyMemberState.kFamilyMemberRunning;
			PlayAnimation(runAnim);
		} else {
			biteTimer -= Time.deltaTime;
			if(biteTimer <= 0) {
				biteTimer = biteInterval;
				PlayAnimation(attackAnim);
				// Example: biteDamage 10, damageFactor 2 and biteInterval 1 deal 20 damage each
				// second while in range.
				targetEnemy.ApplyDamage(biteDamage * damageFactor);
			}
		}
	}
	
	//--------Moves a step toward the point; true once it is there
	private bool RunTo(Vector3 point) {
		Vector3 direction = point - myTransform.position;
		// Flattened so the member only turns about the vertical axis; the move below still uses
		// the full point, height included.
		direction.y = 0;
		// Skips near-zero directions, which LookRotation cannot orient by.
		if(direction.sqrMagnitude > 0.0001f) {
			myTransform.rotation = Quaternion.LookRotation(direction);
		}
		myTransform.position = Vector3.MoveTowards(myTransform.position, point, runSpeed * Time.deltaTime);
		return Vector3.Distance(myTransform.position, point) <= kReachDistance;
	}
	
	private void PlayAnimation(string animName) {
		if(myAnimation != null && !string.IsNullOrEmpty(animName) && myAnimation.GetClip(animName) != null) {
			myAnimation.CrossFade(animName);
		}
	}
	#endregion
	
	#region //-----Public Methods-----//
	public Constants.FamilyMemberState State {
		get {
			return state;
		}
	}
	
	public bool IsHelping {
		get {
			return state == Constants.FamilyMemberState.kFamilyMemberRunning || state == Constants.FamilyMemberState.kFamilyMemberAttacking;
		}
	}
	
	public bool Help(int damageFactor, Vector3 offset, Transform target) {
		// A member already helping refuses a new target and keeps its current one, and the caller
		// sees false.
		if(state == Constants.FamilyMemberState.kFamilyMemberDead || IsHelping || target == null) {
			return false;
		}
		Enemy enemy = target.GetComponent<Enemy>();
		if(enemy == null || enemy.State == Constants.EnemyState.kEnemyDead) {
			return false;
		}
		targetEnemy = enemy;
		targetOffset = offset;
		this.damageFactor = damageFactor;
		state = Constants.FamilyMemberState.kFamilyMemberRunning;
		PlayAnimation(runAnim);
		return true;
	}
	
	//--------Unforced, a member biting a living enemy keeps at it
	public void BecomeIdle(bool isForcing, bool runBack) {
		if(state == Constants.FamilyMemberState.kFamilyMemberDead) return;
		if(!isForcing && state == Constants.FamilyMemberState.kFamilyMemberAttacking && targetEnemy != null && targetEnemy.State != Constants.EnemyState.kEnemyDead) return;
		targetEnemy = null;
		if(runBack) {
			state = Constants.FamilyMemberState.kFamilyMemberRunningBack;
			PlayAnimation(runAnim);
		} else {
			state = Constants.FamilyMemberState.kFamilyMemberIdle;
			PlayAnimation(idleAnim);
		}
	}
	#endregion
}
