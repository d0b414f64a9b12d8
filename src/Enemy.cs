/*
 * Runs one enemy. It starts free and safe; Provoked, or damage while still safe, binds it to the
 * GameController's player and sets it running. Update then turns and moves it toward the player on
 * the ground plane, switches it to attacking within biteDistance, and calls EnemyBite once per
 * biteInterval. When the player can no longer take damage it goes idle, and at zero health Die
 * tells the controller, unlocks the boss flag for bosses and destroys the object after 3 s.
 * MakeLookAt is called every attacking frame, and StopLookAt when it leaves that state, calms or
 * dies.
 */
using UnityEngine;

/// <summary>
/// Stands free until provoked, then runs at the player and bites it through GameController until
/// either dies.
/// </summary>
public class Enemy : MonoBehaviour {
	
	#region //-----Vars-----//
	public Constants.EnemyType type;
	public Constants.ExtraType extra;
	public bool isBoss = false;
	public int health = 100;
	public int biteDamage = 10;
	public float biteInterval = 1f;
	public float runSpeed = 6f;
	public float biteDistance = 2f;
	
	public string idleAnim, runAnim, attackAnim, deathAnim;
	
	/// <summary>
	/// Update does nothing while the state is free, idle or dead; only Provoked starts the chase.
	/// </summary>
	private Constants.EnemyState state = Constants.EnemyState.kEnemyFree;
	private bool isSafe = true;
	private float biteTimer;
	private Transform myTransform;
	private Animation myAnimation;
	private Renderer myRenderer;
	private KTPlayer player;
	#endregion
	
	#region //-----Monobehaviour methods-----//
	void Awake() {
		myTransform = transform;
		myAnimation = GetComponentInChildren<Animation>();
		myRenderer = GetComponentInChildren<Renderer>();
		PlayAnimation(idleAnim);
	}
	
	void Update() {
		// Only running and attacking enemies act each frame.
		if(state != Constants.EnemyState.kEnemyRunning && state != Constants.EnemyState.kEnemyAttacking) return;
		
		if(player == null || !player.CanTakeDamage()) {
			CalmDown();
			return;
		}
		
		Vector3 toPlayer = player.transform.position - myTransform.position;
		// Dropping the height keeps turning and movement on the ground plane; the LookRotation is
		// skipped for a near-zero direction, under 0.01 m.
		toPlayer.y = 0;
		if(toPlayer.sqrMagnitude > 0.0001f) {
			// A factor of deltaTime * 5 turns it about 8% of the remaining angle per frame at 60
			// fps.
			myTransform.rotation = Quaternion.Slerp(myTransform.rotation, Quaternion.LookRotation(toPlayer), Time.deltaTime*5f);
		}
		
		if(toPlayer.magnitude > biteDistance) {
			if(state == Constants.EnemyState.kEnemyAttacking) {
				player.StopLookAt(this);
				state = Constants.EnemyState.kEnemyRunning;
				PlayAnimation(runAnim);
			}
			// MoveTowards aims at the player's flat position and never overshoots it; at runSpeed
			// 4 and 1/60 s that is about 0.067 m a frame.
			myTransform.position = Vector3.MoveTowards(myTransform.position, myTransform.position + toPlayer, runSpeed * Time.deltaTime);
		} else {
			if(state != Constants.EnemyState.kEnemyAttacking) {
				state = Constants.EnemyState.kEnemyAttacking;
				// The timer starts at 0, so the first bite lands in the frame it comes into range,
				// and each later bite comes after biteInterval.
				biteTimer = 0;
			}
			player.MakeLookAt(this);
			biteTimer -= Time.deltaTime;
			if(biteTimer <= 0) {
				biteTimer = biteInterval;
				PlayAnimation(attackAnim);
				GameController.SharedController().EnemyBite(this);
			}
		}
	}
	#endregion
	
	#region //-----Private Methods-----//
	private void PlayAnimation(string animName) {
		// Missing or empty clip names are skipped silently.
		if(myAnimation != null && !string.IsNullOrEmpty(animName) && myAnimation.GetClip(animName) != null) {
			myAnimation.CrossFade(animName);
		}
	}
	
	private void CalmDown() {
		if(player != null) {
			player.StopLookAt(this);
		}
		state = Constants.EnemyState.kEnemyIdle;
		PlayAnimation(idleAnim);
	}
	
	private void Die() {
		health = 0;
		state = Constants.EnemyState.kEnemyDead;
		PlayAnimation(deathAnim);
		GameController controller = GameController.SharedController();
		if(controller != null) {
			controller.player.StopLookAt(this);
			controller.EnemyKilled(this);
		}
		if(isBoss) {
			Controller.UnlockBoss(type);
		}
		// The object lingers 3 s before it is destroyed.
		Destroy(gameObject, 3f);
	}
	#endregion
	
	#region //-----Public Methods-----//
	public Constants.EnemyState State {
		get {
			return state;
		}
	}
	
	public bool IsSafe {
		get {
			return isSafe;
		}
		set {
			isSafe = value;
		}
	}
	
	public bool IsVisible {
		get {
			return myRenderer != null && myRenderer.isVisible;
		}
	}
	
	public bool CanProvoke() {
		// A dead or already attacking enemy cannot be provoked, and neither can one that is no
		// longer safe.
		return isSafe && state != Constants.EnemyState.kEnemyDead && state != Constants.EnemyState.kEnemyAttacking;
	}
	
	//--------isForcing provokes it even when it is no longer safe (e.g. when bitten)
	public void Provoked(bool isForcing) {
		// Forcing skips only the CanProvoke check; a dead enemy is never provoked.
		if(state == Constants.EnemyState.kEnemyDead || (!isForcing && !CanProvoke())) return;
		GameController controller = GameController.SharedController();
		if(controller == null || !controller.player.CanTakeDamage()) return;
		isSafe = false;
		player = controller.player;
		// An enemy already attacking keeps its state and animation.
		if(state != Constants.EnemyState.kEnemyAttacking) {
			state = Constants.EnemyState.kEnemyRunning;
			PlayAnimation(runAnim);
		}
	}
	
	public void ApplyDamage(int damage) {
		if(state == Constants.EnemyState.kEnemyDead) return;
		health -= damage;
		if(health <= 0) {
			Die();
		} else if(isSafe) {
			Provoked(true);
		}
	}
	#endregion
}
