/*
 * Drives the whole game through text commands to Host.Run (click, wait, stick, drag, load) and
 * checks the scene objects, labels, animations, state enums and saved progress that result. xUnit
 * builds a fresh GameTests for every fact, so the constructor runs Host.Begin before each test's
 * first command. Play fails a test at the first reply that mentions an error. Until and
 * AttackUntil step play time until a condition holds or a cap runs out, and leave the final assert
 * to the caller. The facts cover menus, bosses, upgrades, movement, combat, help calls,
 * adventures, pause, water, camera, ads and bad commands.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using S = Constants.PlayerState;

public class GameTests : TestBase {
	public GameTests() { Host.Begin(); }

	/// <summary>
	/// Commands run in order, and Assert throws at the first reply that contains "error" anywhere,
	/// so later commands in the same call never run.
	/// </summary>
	static void Play(params string[] commands) { foreach (string c in commands) Assert.DoesNotContain("error", Host.Run(c)); }
	/// <summary>
	/// Positions count as equal within 0.1 units, far looser than Vector3's ==, which needs a
	/// squared distance below 1e-10.
	/// </summary>
	static bool Near(Vector3 a, Vector3 b) { return Vector3.Distance(a, b) < 0.1f; }
	/// <summary>
	/// Found by name through GameObject.Find, which in Unity returns only active objects, so a
	/// closed menu counts as not shown.
	/// </summary>
	static bool Shown(string name) { return GameObject.Find(name) != null; }
	static string Text(string label) { return GameObject.Find(label).GetComponent<UILabel>().text; }
	static GameController Game { get { return GameController.SharedController(); } }
	static KTPlayer Player { get { return Game.player; } }
	static bool Anim(string clip) { return Player.model.GetComponent<Animation>().IsPlaying(clip); }
	/// <summary>
	/// done() is checked before each 1/60 s frame, so a condition that already holds runs no frame;
	/// a cap of 3 seconds allows about 180 frames.
	/// </summary>
	static void Until(System.Func<bool> done, float seconds) { for (float t = 0; t < seconds && !done(); t += 1f / 60) Engine.RunFrame(1f / 60); }
	/// <summary>
	/// At most 40 attacks spaced 0.6 s apart, about 24 s of play; it can give up without failing,
	/// which is why callers assert the condition afterwards.
	/// </summary>
	static void AttackUntil(System.Func<bool> done) { for (int i = 0; i < 40 && !done(); i++) Play("click Attack", "wait 0.6"); }
	/// <summary>
	/// First throws when no enemy exists, so callers wait several seconds into the round before
	/// calling it.
	/// </summary>
	static Enemy Nearest() { return Game.enemyGenerator.Enemies.OrderBy(e => Vector3.Distance(e.transform.position, Player.transform.position)).First(); }

	[Fact]
	public void MenuScreensOpenAndClose() {
		// Each of these four screens opens on its button and closes on its Back button, one at a
		// time.
		foreach (string screen in new[] { "Family", "Kills", "HowToPlay", "Boss" }) {
			Play("click " + screen);
			Assert.True(Shown(screen + "Menu"));
			Play("click " + screen + "Back");
			Assert.False(Shown(screen + "Menu"));
		}
		// Battles and Adventures may be open together; closing both and then opening Upgrades must
		// leave neither shown.
		Assert.False(Shown("BattlesMenu") || Shown("AdventuresMenu"));
		Play("click Battles", "click Adventures");
		Assert.True(Shown("BattlesMenu") && Shown("AdventuresMenu"));
		Play("click BattlesBack", "click AdventuresBack", "click Upgrades");
		Assert.False(Shown("BattlesMenu") || Shown("AdventuresMenu"));
		Play("click UpgradesBack");
		Assert.False(Shown("UpgradesMenu"));
	}

	[Fact]
	public void KilledBossesLieDeadOnTheBossScreen() {
		Play("click WildPlay", "wait 7");
		// An enemy is placed two units in front of the player, and the kill that AttackUntil waits
		// for must unlock the fox boss but not the moose.
		Object.Instantiate(Game.enemyGenerator.landEnemies[6], Player.transform.position + Vector3.forward * 2, Quaternion.identity);
		AttackUntil(() => Controller.IsFoxBossUnlocked());
		Assert.True(Controller.IsFoxBossUnlocked());
		Assert.False(Controller.IsMooseBossUnlocked());
		Play("load Menu", "click Boss");
		BossScript boss = Object.FindObjectOfType<BossScript>();
		// On the boss screen the killed fox plays its death clip while the unkilled moose idles,
		// and no sound plays yet.
		Assert.True(boss.foxAnimation.IsPlaying("death") && boss.mooseAnimation.IsPlaying("idle"));
		Assert.False(boss.audioSource.isPlaying);
		foreach (Constants.EnemyType t in new[] { Constants.EnemyType.kEnemyMoose, Constants.EnemyType.kEnemyWolf, Constants.EnemyType.kEnemySeaLion, Constants.EnemyType.kEnemyOrca })
			Controller.UnlockBoss(t);
		// Closing and reopening the screen reads the unlocks again; with every boss killed the
		// orca also plays death, the sound starts and BossMessage appears.
		Play("click BossBack", "click Boss");
		Assert.True(boss.orcaAnimation.IsPlaying("death") && boss.audioSource.isPlaying && Shown("BossMessage"));
		// BossMessage blinks: hidden 0.3 s after opening, shown again at 0.6 s, and gone for good
		// after a further 3 s.
		Play("wait 0.3");
		Assert.False(Shown("BossMessage"));
		Play("wait 0.3");
		Assert.True(Shown("BossMessage"));
		Play("wait 3");
		Assert.False(Shown("BossMessage"));
	}

	[Fact]
	public void UpgradesBackStepsQuality() {
		// Each trip into Upgrades and back lowers quality one step, MEDIUM then LOW, and LOW is
		// quality level 0.
		Play("click Upgrades", "click UpgradesBack");
		Assert.Equal("Quality: MEDIUM", Text("QualityLabel"));
		Play("click Upgrades", "click UpgradesBack");
		Assert.Equal("Quality: LOW", Text("QualityLabel"));
		Assert.Equal(0, QualitySettings.GetQualityLevel());
	}

	[Fact]
	public void UpgradesNeedPointsAndLastIntoTheNextRound() {
		// With no points an upgrade click opens the popup and leaves Strength at 20.
		Play("click Upgrades", "click StrengthUpgrade");
		Assert.True(Shown("UpgradesPopup"));
		Assert.Equal("Strength: 20", Text("StrengthLabel"));
		Play("click PopupOk");
		Assert.False(Shown("UpgradesPopup"));
		// 300 points buy exactly one step of each upgrade: Strength 20 to 25, Speed to 320,
		// Stamina to 110, leaving 0 points and no popup.
		Controller.AddPoints(300);
		Play("click StrengthUpgrade", "click SpeedUpgrade", "click StaminaUpgrade");
		Assert.Equal(new[] { "Strength: 25", "Speed: 320", "Stamina: 110", "Points: 0" }, new[] { Text("StrengthLabel"), Text("SpeedLabel"), Text("StaminaLabel"), Text("PointsLabel") });
		Assert.False(Shown("UpgradesPopup"));
		Play("click WildPlay", "wait 0.1");
		// The next round uses the upgrades: player damage is 27, not the label's 25, and health
		// starts at the stamina of 110.
		Assert.Equal(27, Player.DamageValue);
		Assert.Equal(110, Game.Health);
	}

	[Fact]
	public void WildPlayHandsOverControlAndTheStickMovesThePlayer() {
		// For the first 2 s the stick is ignored and no enemy exists; 5 s later the camera sits at
		// (0, 4, -8) and three enemies have spawned.
		Play("click WildPlay", "stick 0 1", "wait 2");
		Assert.Equal(S.kPlayerIdle, Player.State);
		Assert.Empty(Game.enemyGenerator.Enemies);
		Play("stick 0 0", "wait 5");
		Assert.True(Near(new Vector3(0, 4, -8), Camera.main.transform.localPosition));
		Assert.Equal(3, Game.enemyGenerator.Enemies.Count);
		// A stick of 0.3 walks forward; 0.8, 0.8 runs and turns the player to a heading between 1
		// and 90 degrees.
		Play("stick 0 0.3", "wait 0.5");
		Assert.Equal(S.kPlayerWalking, Player.State);
		Assert.True(Anim("walk") && Player.transform.position.z > 0.5f);
		Play("stick 0.8 0.8", "wait 0.5");
		Assert.Equal(S.kPlayerRunning, Player.State);
		Assert.InRange(Player.transform.eulerAngles.y, 1, 90);
		// Releasing the stick turns the player idle within 0.1 s; after a further 0.9 s the
		// position must hold still for 0.5 s.
		Play("stick 0 0", "wait 0.1");
		Assert.True(Player.State == S.kPlayerIdle && Anim("idle"));
		Play("wait 0.9");
		Vector3 halted = Player.transform.position;
		Play("wait 0.5");
		Assert.True(Near(halted, Player.transform.position));
		// The play area is narrowed to a box two units wide around the halted player, so a full
		// second of forward stick must end exactly one unit away on the larger axis.
		Player.xDownLimit = halted.x - 1; Player.xUpLimit = halted.x + 1;
		Player.zDownLimit = halted.z - 1; Player.zUpLimit = halted.z + 1;
		Play("stick 0 1", "wait 1");
		Vector3 moved = Player.transform.position - halted;
		Assert.Equal(1, System.Math.Max(Mathf.Abs(moved.x), Mathf.Abs(moved.z)), 3);
	}

	[Fact]
	public void AttackAlternatesAnimationsAndBitesEnemyToDeath() {
		// After 9.5 s an enemy is close; the first attack clip may be either one, so the test
		// records it and expects the other on the next attack 0.6 s later.
		Play("click WildPlay", "wait 9.5");
		Enemy enemy = Nearest();
		int health = enemy.health;
		Play("click Attack");
		string first = Anim("attack1") ? "attack1" : "attack2";
		Assert.True(Anim(first));
		Assert.True(enemy.health < health);
		Play("wait 0.6", "click Attack");
		Assert.True(Anim(first == "attack1" ? "attack2" : "attack1"));
		AttackUntil(() => enemy.State == Constants.EnemyState.kEnemyDead);
		Assert.Equal(Constants.EnemyState.kEnemyDead, enemy.State);
	}

	[Fact]
	public void BittenToDeathThePlayerFails() {
		Play("click WildPlay", "wait 9");
		// Left alone, the player is bitten within 3 s of the 9 s wait, and the damage clip comes
		// with the taking-damage state.
		Until(() => Game.Health < 100, 3);
		Assert.True(Game.Health < 100);
		Until(() => Anim("damage"), 3);
		Assert.Equal(S.kPlayerTakingDamage, Player.State);
		Until(() => Game.Health <= 20, 20);
		// Call at 20 health or less sends at least one family member to help.
		Play("click Call");
		Assert.Contains(Player.familyMembers, f => f.IsHelping);
		Until(() => Player.State == S.kPlayerDead, 20);
		Assert.True(Anim("death"));
		// Within 1.1 s of dying the camera moves, family stops helping, and the panel offers Home
		// but not Play with the defeat text.
		Vector3 camera = Camera.main.transform.position;
		Play("wait 1.1");
		Assert.NotEqual(camera, Camera.main.transform.position);
		Assert.DoesNotContain(Player.familyMembers, f => f.IsHelping);
		Assert.True(Shown("AdventuresPanel") && Shown("Home") && !Shown("Play"));
		Assert.Equal("You have been defeated!", Text("Description"));
	}

	[Fact]
	public void CallSendsFamilyToAnEnemyInSight() {
		// Call at the very start finds no enemy; after 8 s it finds one, and the family hurts the
		// nearest enemy within 2 s.
		Play("click WildPlay", "click Call");
		Assert.Equal("No enemy nearby!", Text("HelpLabel"));
		Play("wait 8", "click Call");
		Assert.Equal("Family is coming!", Text("HelpLabel"));
		Enemy enemy = Nearest();
		int health = enemy.health;
		Play("wait 2");
		Assert.True(enemy.health < health);
	}

	[Fact]
	public void AdventureStartsOnPlayAndCompletesWithItsKills() {
		// Level 12's button shows its own heading; loading Menu again lets level 1 be picked,
		// whose start panel hides Home.
		Play("click Adventures", "click LevelButton_12");
		Assert.Equal("Master Hunter", Text("Heading"));
		Play("load Menu", "click Adventures", "click LevelButton_1");
		Assert.Equal("Hungry Pups", Text("Heading"));
		Assert.False(Shown("Home"));
		// No enemy spawns until Play is clicked, and then only rabbits.
		Play("wait 8");
		Assert.Empty(Game.enemyGenerator.Enemies);
		Play("click Play", "wait 3");
		Assert.All(Game.enemyGenerator.Enemies, e => Assert.Equal(Constants.EnemyType.kEnemyRabbit, e.type));
		// Finishing level 1 pays a 100-point bonus, fills the third star and raises the level to
		// 2; Play then starts the next adventure with the player scaled to 1.05 and damage 24.
		AttackUntil(() => Shown("AdventuresPanel"));
		Assert.Equal("Completed! Bonus: 100 points", Text("Description"));
		Assert.Equal("Star", GameObject.Find("Star3").GetComponent<UISprite>().spriteName);
		Assert.Equal(100, Controller.GetPoints());
		Assert.Equal(2, Controller.GetLevel());
		Play("click Play", "wait 0.1");
		Assert.Equal("Sly Neighbours", Text("Heading"));
		Assert.Equal(1.05f, Player.transform.localScale.x, 3);
		Assert.Equal(24, Player.DamageValue);
	}

	[Fact]
	public void PauseRestartHomeAndUpgrades() {
		// Pausing stops time and interaction; Resume restores both.
		Play("click WildPlay", "wait 1", "click Pause", "wait 1");
		Assert.True(Time.timeScale == 0 && Shown("PausePanel") && !Game.CanInteract);
		Play("click Resume");
		Assert.True(Time.timeScale == 1 && !Shown("PausePanel") && Game.CanInteract);
		// Off Android two restarts request no interstitial; on Android the two further restarts
		// request exactly one, not one each. Application.platform stays Android for the rest of
		// the test.
		int restarts = Controller.GetRestartCount(), ads = AdManager.interstitialRequests;
		Play("click Pause", "click PauseRestart", "wait 0.1", "click Pause", "click PauseRestart");
		Assert.Equal(restarts + 2, Controller.GetRestartCount());
		Assert.Equal(ads, AdManager.interstitialRequests);
		Application.platform = RuntimePlatform.Android;
		Play("click Pause", "click PauseRestart", "click Pause", "click PauseRestart");
		Assert.Equal(ads + 1, AdManager.interstitialRequests);
		Assert.True(Game.HasGameStarted && Time.timeScale == 1);
		// Pause then Home loads the Menu scene, where WildPlay followed by Upgrades still opens
		// the upgrades menu.
		Play("click Pause", "click PauseHome");
		Assert.Equal("Menu", Application.loadedLevelName);
		Play("click WildPlay", "click Upgrades");
		Assert.True(Shown("UpgradesMenu"));
	}

	[Fact]
	public void InWaterThePlayerSwimsAmongWaterEnemies() {
		// Heading forward from the start reaches water within 4 s, where the player swims among
		// fish, orcas or sea lions, then runs again past z 35 within 6 s.
		Play("click WildPlay", "wait 7", "stick 0 1");
		Until(() => Anim("swim"), 4);
		Assert.True(Anim("swim"));
		Assert.Contains(Game.enemyGenerator.Enemies, e => e.type == Constants.EnemyType.kEnemyFish || e.type == Constants.EnemyType.kEnemyOrca || e.type == Constants.EnemyType.kEnemySeaLion);
		Until(() => Anim("run"), 6);
		Assert.True(Anim("run") && Player.transform.position.z > 35);
	}

	[Fact]
	public void CameraSwitchesViewsAndTurnsOnDrag() {
		// The Camera button moves the camera to (0, 12, -2) within 2.5 s; a drag turns it away,
		// and with no drag it returns within 2 s. On Android a drag of 30 is used.
		Play("click WildPlay", "wait 7", "click Camera", "wait 2.5");
		Transform camera = Camera.main.transform;
		Assert.True(Near(new Vector3(0, 12, -2), camera.localPosition));
		Play("drag 5", "wait 0.3");
		Assert.False(Near(new Vector3(0, 12, -2), camera.localPosition));
		Play("drag 0", "wait 2");
		Assert.True(Near(new Vector3(0, 12, -2), camera.localPosition));
		Application.platform = RuntimePlatform.Android;
		Play("drag 30", "wait 0.3");
		Assert.False(Near(new Vector3(0, 12, -2), camera.localPosition));
	}

	[Fact]
	public void AdsReachTheStandInAndGrantNothing() {
		// MoreGames requests one interstitial per click, before and after WildPlay, and
		// RewardedVideo one video, but no points are granted.
		int ads = AdManager.interstitialRequests, videos = AdManager.rewardedVideoRequests;
		Play("click MoreGames", "click RewardedVideo", "click WildPlay", "click MoreGames");
		Assert.Equal(ads + 2, AdManager.interstitialRequests);
		Assert.Equal(videos + 1, AdManager.rewardedVideoRequests);
		Assert.Equal(0, Controller.GetPoints());
	}

	[Fact]
	public void AnEarlierAdventureAddsItsBonusButKeepsTheLevel() {
		// Completing adventure 3 and then 1 leaves level 4, since the earlier one does not lower
		// it, while points sum both bonuses to 250.
		Controller.CompleteAdventure(3);
		Controller.CompleteAdventure(1);
		Assert.Equal(4, Controller.GetLevel());
		Assert.Equal(250, Controller.GetPoints());
	}

	[Fact]
	public void HostAnswersBadCommandsWithAnErrorAndReadsOn() {
		// An unknown verb, an unreadable number and a missing button each give an error reply
		// instead of throwing, and the next command still runs.
		Assert.StartsWith("error", Host.Run("jump"));
		Assert.StartsWith("error", Host.Run("wait soon"));
		Assert.StartsWith("error", Host.Run("click Nothing"));
		Assert.Equal("clicked Family", Host.Run("click Family"));
	}
}
