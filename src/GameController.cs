/*
 * Holds the round state for the game scene and exposes itself through a static reference that
 * other scripts reach with SharedController. Start seeds health from stamina. A wild game starts
 * at once, while an adventure shows its start panel and waits for AdventuresPlayClicked. Once the
 * game is started and interactive, Update turns the virtual joystick into player moves, EnemyBite
 * lowers health until PlayerDied, and EnemyKilled counts down the adventure's targets until
 * CompleteAdventure. The enemy generator starts only after both CallEnemyGenerator and StartGame
 * have run, in either order.
 */
using UnityEngine;

/// <summary>
/// Runs the level "Game": the round's start, the joystick, the player's health, an adventure's
/// kills, and the adventure, pause and help screens.
/// </summary>
public class GameController : MonoBehaviour {
	
	#region //-----Vars-----//
	public KTPlayer player;
	public EnemyGenerator enemyGenerator;
	public AdventuresPanel adventuresPanel;
	public GameObject pausePanel;
	public UILabel helpLabel;
	
	private static GameController sharedController;
	
	private bool canInteract = false;
	private bool hasGameStarted = false;
	private bool usingControls = false;
	private bool isPaused = false;
	private bool isCompleted = false;
	private bool isGeneratorCalled = false;
	private int health;
	private int maxHealth;
	private int adventureLevel;
	private Constants.AdventuresData adventure;
	private int[] killsLeft;
	#endregion
	
	#region //-----Monobehaviour methods-----//
	void Awake() {
		sharedController = this;
	}
	
	void OnDestroy() {
		// Clears the reference only if it is still this one, so a controller destroyed after
		// another has registered leaves the newer one in place.
		if(sharedController == this) {
			sharedController = null;
		}
	}
	
	void Start() {
		maxHealth = Controller.GetStamina();
		health = maxHealth;
		if(pausePanel) {
			pausePanel.SetActive(false);
		}
		
		if(IsAdventure()) {
			adventureLevel = Controller.GetAdventureLevel();
			adventure = Controller.GetAdventure(adventureLevel);
			// A copy, so counting kills down leaves the array from KillCount untouched.
			killsLeft = (int[])adventure.KillCount().Clone();
			adventuresPanel.Init(Constants.AdventuresPanelType.kAdventuresPanelStart, AdventureTitle(), adventure.Heading(), adventure.Description(), 0);
		} else {
			if(adventuresPanel) {
				adventuresPanel.gameObject.SetActive(false);
			}
			StartGame();
		}
	}
	
	void Update() {
		if(hasGameStarted && canInteract) {
			Vector2 movingVec = new Vector2(VirtualInput.GetAxis(VirtualInput.Axis.Horizontal), VirtualInput.GetAxis(VirtualInput.Axis.Vertical));
			float magnitude = movingVec.magnitude;
			// Stick magnitude picks the state: below 0.1 idle, below 0.6 walking, otherwise
			// running, so 0.3 walks and 0.8 runs.
			usingControls = magnitude >= 0.1f;
			if(magnitude < 0.1f) {
				// Idling here would cut the damage animation short; the player ends it itself.
				if(player.State != Constants.PlayerState.kPlayerTakingDamage) {
					player.Move(movingVec, Constants.PlayerState.kPlayerIdle);
				}
			} else if(magnitude < 0.6f) {
				player.Move(movingVec, Constants.PlayerState.kPlayerWalking);
			} else {
				player.Move(movingVec, Constants.PlayerState.kPlayerRunning);
			}
		} else {
			usingControls = false;
		}
	}
	#endregion
	
	#region //-----Private Methods-----//
	private bool IsAdventure() {
		return Controller.GetGameType() == Constants.GameType.kGameTypeAdventures;
	}
	
	private string AdventureTitle() {
		return IsAdventure() ? "Adventure " + adventureLevel : "Wild Play";
	}
	
	private void StartGame() {
		hasGameStarted = true;
		canInteract = true;
		player.StartCoroutine(player.SetupStartingSound());
		// Covers the case where CallEnemyGenerator arrived before the game started.
		if(isGeneratorCalled) {
			enemyGenerator.StartGenerating();
		}
	}
	
	private void PlayerDied() {
		player.Die();
		canInteract = false;
		Camera.main.GetComponent<KTCamera>().RotateEndCamera();
		adventuresPanel.Init(Constants.AdventuresPanelType.kAdventuresPanelFailed, AdventureTitle(), string.Empty, "You have been defeated!", 0);
	}
	
	private void CompleteAdventure() {
		isCompleted = true;
		canInteract = false;
		player.Move(Vector2.zero, Constants.PlayerState.kPlayerIdle);
		
		// Uses integer thirds of max health: with maxHealth 90, health 70 gives 210 > 180 for 3
		// stars, 40 gives 120 > 90 for 2, and 20 gives 1.
		int stars = health * 3 > maxHealth * 2 ? 3 : (health * 3 > maxHealth ? 2 : 1);
		Controller.CompleteAdventure(adventureLevel);
		adventuresPanel.Init(Constants.AdventuresPanelType.kAdventuresPanelCompleted, AdventureTitle(), adventure.Heading(), "Completed! Bonus: " + adventure.BonusValue() + " points", stars);
	}
	
	private void HideHelpMessage() {
		helpLabel.gameObject.SetActive(false);
	}
	
	private void LoadLevel(string level) {
		// Time.timeScale is global and survives a level load, so a paused game would otherwise
		// start the next level frozen.
		Time.timeScale = 1;
		Application.LoadLevel(level);
	}
	#endregion
	
	#region //-----Public Methods-----//
	public static GameController SharedController() {
		return sharedController;
	}
	
	public bool CanInteract {
		get {
			return canInteract;
		}
	}
	
	public bool HasGameStarted {
		get {
			return hasGameStarted;
		}
	}
	
	public bool UsingControls {
		get {
			return usingControls;
		}
	}
	
	public int Health {
		get {
			return health;
		}
	}
	
	public void EnemyBite(Enemy enemy) {
		if(!hasGameStarted || !canInteract || !player.CanTakeDamage()) return;
		health -= enemy.biteDamage;
		player.TakeDamage();
		if(health <= 0) {
			// Clamped so Health never reports below zero.
			health = 0;
			PlayerDied();
		}
	}
	
	public void EnemyKilled(Enemy enemy) {
		if(!IsAdventure() || !hasGameStarted || !canInteract || isCompleted) return;
		Constants.EnemyType[] targets = adventure.TargetType();
		bool isDone = true;
		// Every index whose target type matches and still needs kills goes down by one, and the
		// adventure is done only when all counts reach zero; with counts 2 and 1 for two types,
		// three matching kills complete it.
		for(int i=0; i<targets.Length; i++) {
			if(targets[i] == enemy.type && killsLeft[i] > 0) {
				killsLeft[i]--;
			}
			if(killsLeft[i] > 0) {
				isDone = false;
			}
		}
		if(isDone) {
			CompleteAdventure();
		}
	}
	
	//--------An adventure's enemies wait for its Play
	public void CallEnemyGenerator() {
		isGeneratorCalled = true;
		if(hasGameStarted) {
			enemyGenerator.StartGenerating();
		}
	}
	
	public void PauseGame(bool pause) {
		// Unpausing a game that is not paused is ignored, so a stray resume cannot hand
		// interaction back, for example after the player died.
		if(!pause && !isPaused) return;
		isPaused = pause;
		canInteract = !pause;
		Time.timeScale = pause ? 0 : 1;
		pausePanel.SetActive(pause);
	}
	
	public void HomePressed() {
		LoadLevel("Menu");
	}
	
	public void RestartPressed() {
		LoadLevel("Game");
	}
	
	public void UpgradesPressed() {
		Controller.SetOpenUpgrades(true);
		LoadLevel("Menu");
	}
	
	public void AdventuresPlayClicked() {
		if(!IsAdventure()) return;
		if(!hasGameStarted) {
			adventuresPanel.gameObject.SetActive(false);
			StartGame();
		} else if(isCompleted) {
			// Adventure levels run from 1 to GetAdventuresCount, so finishing the last one returns
			// to the menu instead of loading a next level.
			if(adventureLevel < Controller.GetAdventuresCount()) {
				Controller.SetAdventureLevel(adventureLevel + 1);
				LoadLevel("Game");
			} else {
				LoadLevel("Menu");
			}
		}
	}
	
	public void AskForHelp() {
		if(!hasGameStarted || !canInteract) return;
		Constants.HelpState helpState = player.CallFamilyMembers();
		string message = "Family is coming!";
		if(helpState == Constants.HelpState.kHelpNoFamily) {
			message = "No family to help!";
		} else if(helpState == Constants.HelpState.kHelpNoEnemy) {
			message = "No enemy nearby!";
		}
		helpLabel.text = message;
		helpLabel.gameObject.SetActive(true);
		// Restarting the timer makes a repeated request keep its message for a full two seconds.
		CancelInvoke("HideHelpMessage");
		Invoke("HideHelpMessage", 2f);
	}
	#endregion
}
