/*
 * Builds every object of the "Game" level in one call to Build, which Host.Begin registers under
 * that name. Build lays the ground and water colliders, makes the player through Player and hangs
 * the camera from it, and fills the enemy generator with prefabs made by Enemy. It then builds the
 * UI, whose buttons all call one GameplayClickHandler, and ends with the joystick and the settings
 * switches. The GameController receives the references Build sets: player, enemyGenerator,
 * helpLabel, pausePanel and adventuresPanel. Camera finds its target by child index, so it depends
 * on Player creating the player's children in a fixed order.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level "Game": terrain and water, the player and its family, the camera, the enemy generator
/// with its prefabs, the gameplay buttons and panels, the joystick and the scene switches.
/// </summary>
public static class GameLevel {
	/// <summary>
	/// Enemy prefabs are put on this layer, and the player's enemyLayer mask is built from it as 1
	/// &lt;&lt; 8, so both uses stay in step through this one constant.
	/// </summary>
	public const int kEnemyLayer = 8;

	public static void Build() {
		// The box is 1 high and centred at y -0.5, so its top is at y 0; the player starts just
		// above it at 0.45.
		GameObject terrain = Host.Go("Terrain", null, 0, -0.5f, 0);
		terrain.tag = "Terrain";
		terrain.AddComponent<BoxCollider>().size = new Vector3(400, 1, 400);
		terrain.AddComponent<Terrain>();
		// Centred at z 25 and 20 deep, the water spans z 15 to 35 across the full 400-wide ground;
		// 1.2 high and centred at -0.4, its top is at y 0.2, just over the terrain's surface.
		GameObject water = Host.Go("Water", null, 0, -0.4f, 25);
		water.tag = "Water";
		water.AddComponent<BoxCollider>().size = new Vector3(400, 1.2f, 20);

		GameController game = new GameObject("GameController").AddComponent<GameController>();
		// The player must exist before Camera runs, since the camera is parented to it and aims at
		// one of its children.
		KTPlayer player = Player();
		game.player = player;
		Camera(player);

		game.enemyGenerator = new GameObject("EnemyGenerator").AddComponent<EnemyGenerator>();
		game.enemyGenerator.enemyCount = 3;
		game.enemyGenerator.minDistance = 8;
		game.enemyGenerator.maxDistance = 14;
		// Nine land prefabs, three of them bosses with 100 health; WolfMate shares the wolf type
		// and differs only by its extra tag. The water list below holds five, two of them bosses.
		game.enemyGenerator.landEnemies = new[] { Enemy("Fox", Constants.EnemyType.kEnemyFox, 40), Enemy("Moose", Constants.EnemyType.kEnemyMoose, 60),
			Enemy("Wolf", Constants.EnemyType.kEnemyWolf, 40), Enemy("Bear", Constants.EnemyType.kEnemyBear, 80), Enemy("Rabbit", Constants.EnemyType.kEnemyRabbit, 20),
			Enemy("WolfMate", Constants.EnemyType.kEnemyWolf, 40, Constants.ExtraType.kExtraMate), Enemy("FoxBoss", Constants.EnemyType.kEnemyFox, 100, boss: true),
			Enemy("MooseBoss", Constants.EnemyType.kEnemyMoose, 100, boss: true), Enemy("WolfBoss", Constants.EnemyType.kEnemyWolf, 100, boss: true) };
		game.enemyGenerator.waterEnemies = new[] { Enemy("SeaLion", Constants.EnemyType.kEnemySeaLion, 40), Enemy("Orca", Constants.EnemyType.kEnemyOrca, 60),
			Enemy("Fish", Constants.EnemyType.kEnemyFish, 20), Enemy("SeaLionBoss", Constants.EnemyType.kEnemySeaLion, 100, boss: true),
			Enemy("OrcaBoss", Constants.EnemyType.kEnemyOrca, 100, boss: true) };

		Transform ui = Host.Go("UI").transform;
		GameplayClickHandler handler = ui.gameObject.AddComponent<GameplayClickHandler>();
		Transform hud = Host.Go("Hud", ui).transform;
		// Button names and handler method names alternate, and the loop steps by two, so the array
		// must keep an even length or buttons[i + 1] runs past the end. This makes six HUD
		// buttons.
		string[] buttons = { "Attack", "AttackClicked", "Pause", "PauseClicked", "Camera", "CameraClicked", "Call", "CallClicked", "MoreGames", "ShowMoreGames", "Upgrades", "UpgradesClicked" };
		for (int i = 0; i < buttons.Length; i += 2) Host.Button(buttons[i], hud, handler, buttons[i + 1]);
		game.helpLabel = Host.Label("HelpLabel", hud);
		// The pause panel's Home and Restart buttons call the same handler methods as the
		// adventures panel's Home and Restart buttons, so both panels share that behaviour.
		game.pausePanel = Host.Go("PausePanel", ui);
		Host.Button("Resume", game.pausePanel.transform, handler, "ResumeClicked");
		Host.Button("PauseHome", game.pausePanel.transform, handler, "HomeClicked");
		Host.Button("PauseRestart", game.pausePanel.transform, handler, "RestartClicked");

		AdventuresPanel panel = Host.Go("AdventuresPanel", ui).AddComponent<AdventuresPanel>();
		panel.titleLabel = Host.Label("Title", panel.transform);
		panel.headingLabel = Host.Label("Heading", panel.transform);
		panel.descriptionLabel = Host.Label("Description", panel.transform);
		panel.stars = new UISprite[3];
		for (int i = 0; i < 3; i++) {
			panel.stars[i] = Host.Go("Star" + (i + 1), panel.transform).AddComponent<UISprite>();
			panel.stars[i].spriteName = "Star";
		}
		// Host.Button returns the new GameObject, so GetComponent fetches the UIButton it added.
		panel.restartButton = Host.Button("Restart", panel.transform, handler, "RestartClicked").GetComponent<UIButton>();
		panel.homeButton = Host.Button("Home", panel.transform, handler, "HomeClicked").GetComponent<UIButton>();
		panel.playButton = Host.Button("Play", panel.transform, handler, "AdventuresPlayClicked").GetComponent<UIButton>();
		game.adventuresPanel = panel;

		// Joystick and Switches make their own root objects outside "UI", so Host.Show never lists
		// them as screens, though it still reports their Text components.
		Joystick();
		Switches(player);
	}

	/// <summary>
	/// Children are added in a fixed order: Model (index 0), CameraTarget (1), then Family1 to
	/// Family4 (2 to 5). Camera relies on index 1 being CameraTarget. The ±190 movement limits keep
	/// the player inside the 400-wide ground, whose edges are at ±200.
	/// </summary>
	private static KTPlayer Player() {
		GameObject go = Host.Go("Player", null, 0, 0.45f, 0);
		go.AddComponent<Rigidbody>();
		go.AddComponent<BoxCollider>().size = new Vector3(1, 1, 2);
		KTPlayer player = go.AddComponent<KTPlayer>();
		player.xDownLimit = player.zDownLimit = -190;
		player.xUpLimit = player.zUpLimit = 190;
		player.sphereRadius = 15;
		// With kEnemyLayer 8 the mask is 256, selecting only the enemy layer.
		player.enemyLayer = 1 << kEnemyLayer;
		player.model = Host.Go("Model", go.transform);
		Host.Animation(player.model, "idle", "walk", "run", "attack1", "attack2", "damage", "death", "swim");
		player.startingClip = new[] { Host.Sound("Howl1"), Host.Sound("Howl2") };
		player.attackingClip = new[] { Host.Sound("Bite1"), Host.Sound("Bite2") };
		player.runningClip = Host.Sound("Run");
		player.swimmingClip = Host.Sound("Swim");
		// The death sound is 2 seconds long; the other sounds keep Sound's default of 1.
		player.deathClip = Host.Sound("Death", 2);
		Host.Go("CameraTarget", go.transform, 0, 1, 0);
		player.familyMembers = new FamilyMember[4];
		// The x offset i * 2 - 3 gives -3, -1, 1 and 3, so the four family members stand in a row
		// 4 units behind the player.
		for (int i = 0; i < 4; i++) player.familyMembers[i] = Host.Go("Family" + (i + 1), go.transform, i * 2 - 3, 0, -4).AddComponent<FamilyMember>();
		return player;
	}

	/// <summary>
	/// The camera starts 40 up and 60 back from the player, pitched 40 degrees, and KTCamera aims
	/// at CameraTarget, which sits 1 unit above the player's origin. KTCamera is given two offset
	/// and rotation pairs: a near one (0,4,-8) at 15 degrees and a top one (0,12,-2) at 80 degrees.
	/// </summary>
	private static void Camera(KTPlayer player) {
		GameObject go = Host.Go("Main Camera", player.transform, 0, 40, -60);
		go.tag = "MainCamera";
		go.transform.localEulerAngles = new Vector3(40, 0, 0);
		go.AddComponent<UnityEngine.Camera>();
		go.AddComponent<CameraCulling>();
		KTCamera camera = go.AddComponent<KTCamera>();
		camera.target = player.transform.GetChild(1);
		camera.speed = 2;
		camera.targetPos = new Vector3(0, 4, -8);
		camera.targetRotation = new Vector3(15, 0, 0);
		camera.topTargetPos = new Vector3(0, 12, -2);
		camera.topTargetRotation = new Vector3(80, 0, 0);
	}

	/// <summary>
	/// Bosses bite for 10 and others for 5; runSpeed 4 replaces Enemy's default of 6. The four
	/// animation names must match the clip names passed to Host.Animation, since
	/// Enemy.PlayAnimation skips any name that has no clip. The finished object is made a prefab
	/// for the generator.
	/// </summary>
	private static GameObject Enemy(string name, Constants.EnemyType type, int health, Constants.ExtraType extra = Constants.ExtraType.kExtraNone, bool boss = false) {
		GameObject go = new GameObject(name);
		go.layer = kEnemyLayer;
		go.AddComponent<BoxCollider>();
		go.AddComponent<Renderer>();
		Host.Animation(go, "idle", "run", "attack", "death");
		Enemy enemy = go.AddComponent<Enemy>();
		enemy.type = type;
		enemy.extra = extra;
		enemy.isBoss = boss;
		enemy.health = health;
		enemy.biteDamage = boss ? 10 : 5;
		enemy.runSpeed = 4;
		enemy.idleAnim = "idle";
		enemy.runAnim = "run";
		enemy.attackAnim = "attack";
		enemy.deathAnim = "death";
		Engine.MakePrefab(go);
		return go;
	}

	private static void Joystick() {
		GameObject canvas = new GameObject("Joystick");
		canvas.AddComponent<Canvas>();
		TouchJoystickU5 stick = canvas.AddComponent<TouchJoystickU5>();
		stick.back = (RectTransform)new GameObject("Back", typeof(RectTransform)).transform;
		stick.back.parent = canvas.transform;
		// The back sits at screen point (150,150) with a 200 by 200 rect centred on it; Host.Stick
		// takes half this width, 100, times the canvas scaleFactor as the stick radius.
		stick.back.position = new Vector3(150, 150, 0);
		stick.back.rect = new Rect(-100, -100, 200, 200);
		stick.thumb = new GameObject("Thumb", typeof(RectTransform)).AddComponent<Button>();
		// The thumb starts at the centre of the back.
		stick.thumb.transform.parent = stick.back;
		stick.thumb.transform.localPosition = Vector3.zero;
		canvas.AddComponent<JoystickAndButtonController>().joystick = stick;
	}

	private static void Switches(KTPlayer player) {
		GameObject sky = new GameObject("Sky");
		// Host.Show finds this TOD_Sky to report the time of day.
		sky.AddComponent<TOD_Sky>();
		sky.AddComponent<TOD_Time>();
		Transform canvas = new GameObject("Switches").transform;
		Switch<TimeSwitcher>("TimeSwitch", canvas, "Time");
		Switch<TimeFlowSwitcher>("TimeFlowSwitch", canvas, "Time flow: ON");
		Switch<TreesSwitcher>("TreesSwitch", canvas, "Trees: ON");
		Switch<DetailsSwitcher>("DetailsSwitch", canvas, "Details: HIGH");
		Switch<FogSwitcher>("FogSwitch", canvas, "Fog");
		// Switch returns the added switcher, so its fields can be set in the same statement; here
		// the rocks object becomes the one this switch toggles.
		Switch<GameObjectSwitcher>("ObjectSwitch", canvas, "Rocks: ON").obj = Host.Go("Rocks");
		SpawnPoints spawn = new GameObject("SpawnPoints").AddComponent<SpawnPoints>();
		spawn.player = player.gameObject;
		// The two spawn points are 10 units either side of the origin, at the player's starting
		// height of 0.45.
		spawn.points = new[] { Host.Go("Spawn1", spawn.transform, 10, 0.45f, 0).transform, Host.Go("Spawn2", spawn.transform, -10, 0.45f, 0).transform };
		GameObject respawn = Host.Go("Respawn", canvas);
		// The Respawn button is a uGUI Button, so Host.Click invokes its onClick directly, which
		// calls RespawnPlayer.
		respawn.AddComponent<Button>().onClick.AddListener(spawn.RespawnPlayer);
		Host.Go("RespawnText", respawn.transform).AddComponent<Text>().text = "Respawn";
		DebugHUD hud = Host.Go("DebugHUD", canvas).AddComponent<DebugHUD>();
		hud.gameObject.AddComponent<Text>();
		hud.keepActive = false;
	}

	/// <summary>
	/// Makes a uGUI Button named name with a child Text named name + "Text" showing text, then adds
	/// the switcher T to the button and returns it.
	/// </summary>
	private static T Switch<T>(string name, Transform canvas, string text) where T : MonoBehaviour {
		GameObject go = Host.Go(name, canvas);
		go.AddComponent<Button>();
		Host.Go(name + "Text", go.transform).AddComponent<Text>().text = text;
		return go.AddComponent<T>();
	}
}
