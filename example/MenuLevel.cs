/*
 * Builds the "Menu" level: a root holding Menu and the MenuClickHandler that every button calls, a
 * "Main" screen under "UI", the sub-screens stored on Menu, the boss gallery and the camera.
 * Screen makes each sub-screen from name and method pairs and hides it. Activate adds NGUI's
 * UIButtonActivate, so a few buttons open or close a screen by themselves. Host.Click finds
 * buttons by the names given here, and the method names must match methods on MenuClickHandler.
 */
using UnityEngine;

/// <summary>
/// The level "Menu": its screens and buttons, wired as the scene's editor wiring would be.
/// </summary>
public static class MenuLevel {
	public static void Build() {
		GameObject root = new GameObject("Menu");
		Menu menu = root.AddComponent<Menu>();
		MenuClickHandler handler = root.AddComponent<MenuClickHandler>();
		handler.menu = menu;
		// QualityButton shares the root with the handler, which reaches it through qualityButton;
		// its label is attached once the main buttons exist.
		handler.qualityButton = root.AddComponent<QualityButton>();
		Transform ui = Host.Go("UI").transform;
		Transform main = Host.Go("Main", ui).transform;
		// Names and method names alternate, making nine main buttons; each method name is used
		// exactly as written.
		string[] mainButtons = { "WildPlay", "WildPlayClicked", "Family", "FamilyClicked", "MoreGames", "MoreGamesClocked", "Kills", "KillsClicked",
			"Upgrades", "UpgradesClicked", "HowToPlay", "HowToPlayClicked", "Boss", "BossPressed", "Quality", "ChangeQuality", "RewardedVideo", "ShowRewardedVideo" };
		for (int i = 0; i < mainButtons.Length; i += 2) Host.Button(mainButtons[i], main, handler, mainButtons[i + 1]);
		handler.qualityButton.label = Host.Label("QualityLabel", main);

		menu.familyMenu = Screen("FamilyMenu", ui, handler, "FamilyBack", "FamilyBackClicked");
		menu.killsMenu = Screen("KillsMenu", ui, handler, "KillsBack", "KillsBackClicked");
		menu.howToPlayMenu = Screen("HowToPlayMenu", ui, handler, "HowToPlayBack", "HowToPlayBackClicked");
		// The upgrades screen's Back button comes first, so it is child 0, which the Activate call
		// below depends on.
		menu.upgradesMenu = Screen("UpgradesMenu", ui, handler, "UpgradesBack", "UpgradesBackClicked", "StrengthUpgrade", "StrengthUpgradeClicked",
			"SpeedUpgrade", "SpeedUpgradeClicked", "StaminaUpgrade", "StaminaUpgradeClicked");
		Transform upgrades = menu.upgradesMenu.transform;
		menu.strengthLabel = Host.Label("StrengthLabel", upgrades);
		menu.speedLabel = Host.Label("SpeedLabel", upgrades);
		menu.staminaLabel = Host.Label("StaminaLabel", upgrades);
		menu.pointsLabel = Host.Label("PointsLabel", upgrades);
		// The popup is a child of the upgrades screen, so it can only appear while that screen is
		// shown.
		menu.upgradesPopup = Screen("UpgradesPopup", upgrades, handler, "PopupOk", "UpgradesPopupClicked");
		Host.Label("PopupMessage", menu.upgradesPopup.transform, "Not enough points!");
		menu.battlesMenu = Screen("BattlesMenu", ui, handler, "BattlesBack", "BattlesBackClicked");
		// The six battle buttons each call their own method, Battle1Clicked to Battle6Clicked.
		for (int i = 1; i <= 6; i++) Host.Button("Battle" + i, menu.battlesMenu.transform, handler, "Battle" + i + "Clicked");
		menu.adventuresMenu = Screen("AdventuresMenu", ui, handler, "AdventuresBack", "AdventuresBackClicked");
		// One button per adventure, LevelButton_1 to LevelButton_12 for the twelve in Controller,
		// all calling LevelButtonClicked.
		for (int i = 1; i <= Controller.GetAdventuresCount(); i++) Host.Button("LevelButton_" + i, menu.adventuresMenu.transform, handler, "LevelButtonClicked");
		// The Battles and Adventures buttons have no handler method; clicking them shows their
		// screen directly, since state is true.
		Activate(Host.Go("Battles", main), menu.battlesMenu, true);
		Activate(Host.Go("Adventures", main), menu.adventuresMenu, true);
		// Child 0 is the Back button Screen made first; with state false, clicking it hides the
		// upgrades screen.
		Activate(upgrades.GetChild(0).gameObject, menu.upgradesMenu, false);

		menu.bossMenu = Screen("BossMenu", ui, handler, "BossBack", "BossBackPressed");
		BossScript boss = menu.bossMenu.AddComponent<BossScript>();
		boss.foxAnimation = Boss("Fox", menu.bossMenu);
		boss.mooseAnimation = Boss("Moose", menu.bossMenu);
		boss.wolfAnimation = Boss("Wolf", menu.bossMenu);
		boss.bearAnimation = Boss("Bear", menu.bossMenu);
		boss.seaLionAnimation = Boss("SeaLion", menu.bossMenu);
		boss.orcaAnimation = Boss("Orca", menu.bossMenu);
		// Every boss uses the clip names "idle" and "death", which match the clips Boss gives each
		// model.
		boss.foxIdleAnim = boss.mooseIdleAnim = boss.wolfIdleAnim = boss.bearIdleAnim = boss.seaLionIdleAnim = boss.orcaIdleAnim = "idle";
		boss.foxDeathAnim = boss.mooseDeathAnim = boss.wolfDeathAnim = boss.bearDeathAnim = boss.seaLionDeathAnim = boss.orcaDeathAnim = "death";
		boss.msgLabel = Host.Label("BossMessage", menu.bossMenu.transform, "All bosses beaten!");
		// Hidden at the start.
		boss.msgLabel.gameObject.SetActive(false);
		boss.audioSource = menu.bossMenu.AddComponent<AudioSource>();
		boss.audioSource.clip = Host.Sound("Fanfare", 3);
		menu.bossScript = boss;

		GameObject camera = Host.Go("Main Camera", null, 0, 10, -20);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		// The camera starts at (0,10,-20); CameraMove is given a closer spot at (0,3,-10), pitched
		// 10 degrees.
		CameraMove move = camera.AddComponent<CameraMove>();
		move.targetPos = new Vector3(0, 3, -10);
		move.targetAngles = new Vector3(10, 0, 0);
		SmoothFollow follow = camera.AddComponent<SmoothFollow>();
		follow.target = Host.Go("Stage").transform;
		// SmoothFollow starts disabled, aimed at an empty "Stage" object.
		follow.enabled = false;
	}

	//--------A screen, hidden at first, with its buttons as name/handler pairs
	private static GameObject Screen(string name, Transform parent, MenuClickHandler handler, params string[] buttons) {
		GameObject screen = Host.Go(name, parent);
		for (int i = 0; i < buttons.Length; i += 2) Host.Button(buttons[i], screen.transform, handler, buttons[i + 1]);
		// Hiding comes after the buttons are added; Host.Show skips inactive screens.
		screen.SetActive(false);
		return screen;
	}

	//--------Makes a button open or close its target, as NGUI's UIButtonActivate
	private static void Activate(GameObject button, GameObject target, bool state) {
		UIButtonActivate activate = button.AddComponent<UIButtonActivate>();
		activate.target = target;
		activate.state = state;
	}

	private static Animation Boss(string name, GameObject screen) {
		// Each boss model is a child of the boss screen with only idle and death clips.
		return Host.Animation(Host.Go(name, screen.transform), "idle", "death");
	}
}
