/*
 * Keeps progress and this run's choices. Stats, points, the unlocked level and boss flags live in
 * KTPlayerPrefs under string keys, and the stats and level are read through GetSetting, where a
 * zero or negative value falls back to a starting value. Attack type, restarts, game type, chosen
 * adventure and the open-upgrades flag are static fields, so they last only while the process
 * runs. Upgrades spend points; completing an adventure adds its bonus and raises the unlocked
 * level. The adventure table is 1-based, and its lookups clamp out-of-range levels.
 */
using UnityEngine;

/// <summary>
/// Settings and progress kept in KTPlayerPrefs, and this run's game type, adventure and restarts.
/// </summary>
public static class Controller {
	
	#region //-----Vars-----//
	private const string kStrengthKey = "Strength";
	private const string kSpeedKey = "Speed";
	private const string kStaminaKey = "Stamina";
	private const string kPointsKey = "Points";
	private const string kLevelKey = "Level";
	private const string kBossKey = "Boss";
	
	/// <summary>
	/// These are returned while no positive value is stored for their key.
	/// </summary>
	private const int kStrengthStart = 20;
	private const int kSpeedStart = 300;
	private const int kStaminaStart = 100;
	/// <summary>
	/// Each upgrade costs 100 points, whichever stat it raises.
	/// </summary>
	private const int kUpgradeCost = 100;
	
	private static int playerAttackType = 0;
	private static int restartCount = 0;
	private static Constants.GameType gameType = Constants.GameType.kGameTypeNormal;
	private static int adventureLevel = 1;
	private static bool openUpgrades = false;
	
	/// <summary>
	/// Twelve adventures, where level n is entry n - 1. killCount pairs by position with the target
	/// types: Forest Feast's {3, 1} means 3 rabbits and 1 fox.
	/// </summary>
	private static readonly Constants.AdventuresData[] adventures = {
		Adventure("Hungry Pups", "Hunt 2 rabbits.", 100, new int[] {2}, Constants.EnemyType.kEnemyRabbit),
		Adventure("Sly Neighbours", "Beat 2 foxes.", 120, new int[] {2}, Constants.EnemyType.kEnemyFox),
		Adventure("Forest Feast", "Hunt 3 rabbits and a fox.", 150, new int[] {3, 1}, Constants.EnemyType.kEnemyRabbit, Constants.EnemyType.kEnemyFox),
		Adventure("Rival Pack", "Beat 2 wolves.", 200, new int[] {2}, Constants.EnemyType.kEnemyWolf),
		Adventure("Fishing Trip", "Catch 3 fish.", 200, new int[] {3}, Constants.EnemyType.kEnemyFish),
		Adventure("Big Antlers", "Take down a moose.", 250, new int[] {1}, Constants.EnemyType.kEnemyMoose),
		Adventure("Wolf Trouble", "Beat 3 wolves and 2 foxes.", 300, new int[] {3, 2}, Constants.EnemyType.kEnemyWolf, Constants.EnemyType.kEnemyFox),
		Adventure("Shore Guard", "Beat 2 sea lions.", 300, new int[] {2}, Constants.EnemyType.kEnemySeaLion),
		Adventure("Bear Country", "Beat a bear.", 350, new int[] {1}, Constants.EnemyType.kEnemyBear),
		Adventure("Killer Whale", "Beat an orca.", 400, new int[] {1}, Constants.EnemyType.kEnemyOrca),
		Adventure("Forest King", "Beat 2 bears and 2 moose.", 450, new int[] {2, 2}, Constants.EnemyType.kEnemyBear, Constants.EnemyType.kEnemyMoose),
		Adventure("Master Hunter", "Beat 5 wolves, 2 sea lions and an orca.", 600, new int[] {5, 2, 1}, Constants.EnemyType.kEnemyWolf, Constants.EnemyType.kEnemySeaLion, Constants.EnemyType.kEnemyOrca),
	};
	#endregion
	
	#region //-----Settings-----//
	public static int strengthStartingValue {
		get {
			return GetStrength();
		}
	}
	
	public static int GetStrength() {
		return GetSetting(kStrengthKey, kStrengthStart);
	}
	
	public static int GetSpeed() {
		return GetSetting(kSpeedKey, kSpeedStart);
	}
	
	public static int GetStamina() {
		return GetSetting(kStaminaKey, kStaminaStart);
	}
	
	public static bool UpgradeStrength() {
		return Upgrade(kStrengthKey, kStrengthStart, 5);
	}
	
	public static bool UpgradeSpeed() {
		return Upgrade(kSpeedKey, kSpeedStart, 20);
	}
	
	public static bool UpgradeStamina() {
		return Upgrade(kStaminaKey, kStaminaStart, 10);
	}
	
	public static int GetPoints() {
		return KTPlayerPrefs.GetInt(kPointsKey);
	}
	
	public static void AddPoints(int points) {
		KTPlayerPrefs.SetInt(kPointsKey, GetPoints() + points);
	}
	
	//--------0 is never stored, so it means the starting value
	private static int GetSetting(string key, int startingValue) {
		int val = KTPlayerPrefs.GetInt(key);
		return val > 0 ? val : startingValue;
	}
	
	/// <summary>
	/// Strength rises by 5, speed by 20 and stamina by 10 per upgrade. With 250 points and no
	/// stored strength, points drop to 150 and strength becomes 20 + 5 = 25; with 99 points it
	/// returns false and nothing changes.
	/// </summary>
	private static bool Upgrade(string key, int startingValue, int step) {
		if(GetPoints() < kUpgradeCost) {
			return false;
		}
		AddPoints(-kUpgradeCost);
		KTPlayerPrefs.SetInt(key, GetSetting(key, startingValue) + step);
		return true;
	}
	#endregion
	
	#region //-----Progress-----//
	public static int GetLevel() {
		return GetSetting(kLevelKey, 1);
	}
	
	public static void CompleteAdventure(int level) {
		// The bonus is paid every time, even on replays. The unlocked level only rises: finishing
		// level 3 with level 2 unlocked stores 4, and replaying level 1 leaves it at 4.
		AddPoints(GetAdventure(level).BonusValue());
		if(GetLevel() < level + 1) {
			KTPlayerPrefs.SetInt(kLevelKey, level + 1);
		}
	}
	
	public static void UnlockBoss(Constants.EnemyType type) {
		// The key joins "Boss" with the enum's name, for example "BosskEnemyFox"; only the value 1
		// counts as unlocked.
		KTPlayerPrefs.SetInt(kBossKey + type, 1);
	}
	
	public static bool IsFoxBossUnlocked() {
		return IsBossUnlocked(Constants.EnemyType.kEnemyFox);
	}
	
	public static bool IsMooseBossUnlocked() {
		return IsBossUnlocked(Constants.EnemyType.kEnemyMoose);
	}
	
	public static bool IsWolfBossUnlocked() {
		return IsBossUnlocked(Constants.EnemyType.kEnemyWolf);
	}
	
	public static bool IsSeaLionBossUnlocked() {
		return IsBossUnlocked(Constants.EnemyType.kEnemySeaLion);
	}
	
	public static bool IsOrcaBossUnlocked() {
		return IsBossUnlocked(Constants.EnemyType.kEnemyOrca);
	}
	
	private static bool IsBossUnlocked(Constants.EnemyType type) {
		return KTPlayerPrefs.GetInt(kBossKey + type) == 1;
	}
	#endregion
	
	#region //-----This run-----//
	public static int GetPlayerAttackType() {
		return playerAttackType;
	}
	
	public static void SetPlayerAttackType() {
		// Starting from 0, this toggles between 0 and 1.
		playerAttackType = 1 - playerAttackType;
	}
	
	public static int GetAttackClipIndex() {
		// The int Range excludes its upper bound, so this gives 0 or 1, one index for each of the
		// player's two attack and start clips.
		return Random.Range(0, 2);
	}
	
	public static int GetStartClipIndex() {
		return Random.Range(0, 2);
	}
	
	public static void UpdateRestartCount() {
		restartCount++;
	}
	
	public static int GetRestartCount() {
		return restartCount;
	}
	
	public static Constants.GameType GetGameType() {
		return gameType;
	}
	
	public static void SetGameType(Constants.GameType type) {
		gameType = type;
	}
	
	public static int GetAdventureLevel() {
		return adventureLevel;
	}
	
	public static void SetAdventureLevel(int level) {
		// Clamped to 1 through 12: 0 becomes 1 and 20 becomes 12.
		adventureLevel = Mathf.Clamp(level, 1, adventures.Length);
	}
	
	public static bool ShouldOpenUpgrades() {
		return openUpgrades;
	}
	
	public static void SetOpenUpgrades(bool open) {
		openUpgrades = open;
	}
	#endregion
	
	#region //-----Adventures-----//
	public static int GetAdventuresCount() {
		return adventures.Length;
	}
	
	public static Constants.AdventuresData GetAdventure(int level) {
		// The clamp makes level 0 return the first adventure and 13 return the last.
		return adventures[Mathf.Clamp(level, 1, adventures.Length) - 1];
	}
	
	private static Constants.AdventuresData Adventure(string heading, string desc, int bonus, int[] killCount, params Constants.EnemyType[] targets) {
		// The constructor takes the kill counts before the bonus, unlike this helper; the extra
		// type is always none, with 0 as the last argument.
		return new Constants.AdventuresData(heading, desc, killCount, bonus, targets, Constants.ExtraType.kExtraNone, 0);
	}
	#endregion
}
