/*
 * Tests smaller scripts, each built by hand from components and run for a few frames: hashed
 * prefs, adventure panel modes, culling distances, camera move and follow, sky and scene
 * switchers, the touch joystick and its controller, spawn points, self-removing scripts, and the
 * inventory scripts for items, equipment, attachment points and slots. Switch, Item and Character
 * build a button with a child label, a database item with a prefab model, and a character with one
 * attachment point.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Slot = InvBaseItem.Slot;

public class StandInTests : TestBase {
	/// <summary>
	/// The message shows both vectors when the distance is 1e-3 or more.
	/// </summary>
	static void Near(Vector3 e, Vector3 a) { Assert.True(Vector3.Distance(e, a) < 1e-3f, e + " vs " + a); }

	static (Button, Text) Switch<T>() where T : Component {
		Button b = Make<Button>("switch");
		b.gameObject.AddComponent<T>();
		// The label is a child of the button, and tests read the switcher's output from it after
		// each click.
		return (b, Make<Text>("label", b.transform));
	}

	static InvBaseItem Item(int id, Slot slot, int min = 1, int max = 50) {
		GameObject model = new GameObject("model" + id);
		// The model is made a prefab so attaching it yields copies, named "model1(Clone)" for item
		// 1.
		Engine.MakePrefab(model);
		InvBaseItem i = new InvBaseItem { id = id, slot = slot, minItemLevel = min, maxItemLevel = max, attachment = model };
		(UnityEngine.Object.FindObjectOfType<InvDatabase>() ?? Make<InvDatabase>("db")).items.Add(i);
		return i;
	}

	static InvEquipment Character(Slot slot) {
		InvEquipment eq = Make<InvEquipment>("char");
		// The point's slot must match the item's slot for the model to be attached there.
		Make<InvAttachmentPoint>("point", eq.transform).slot = slot;
		return eq;
	}

	[Fact]
	public void KTPlayerPrefsStoreHashedInts() {
		KTPlayerPrefs.SetInt("k", 7);
		KTPlayerPrefs.SetString("s", "v");
		Assert.Equal(7, KTPlayerPrefs.GetInt("k"));
		Assert.Equal(0, PlayerPrefs.GetInt("k"));
		Assert.Equal("", PlayerPrefs.GetString("k"));
		Assert.Equal("v", KTPlayerPrefs.GetString("s"));
		Assert.Equal(0, KTPlayerPrefs.GetInt("none"));
		KTPlayerPrefs.Reset();
		Assert.Equal(0, KTPlayerPrefs.GetInt("k"));
		Assert.Equal("", KTPlayerPrefs.GetString("s"));
	}

	/// <summary>
	/// The panel starts inactive with every star "star"; Init must show it and set title and
	/// description, here with a count of 2.
	/// </summary>
	static AdventuresPanel Panel(Constants.AdventuresPanelType type, bool playShown) {
		AdventuresPanel p = Make<AdventuresPanel>("panel");
		p.titleLabel = Make<UILabel>("title", p.transform);
		p.headingLabel = Make<UILabel>("heading", p.transform);
		p.descriptionLabel = Make<UILabel>("desc", p.transform);
		p.stars = new UISprite[3];
		for (int i = 0; i < 3; i++) (p.stars[i] = Make<UISprite>("star" + i, p.transform)).spriteName = "star";
		p.restartButton = Make<UIButton>("Restart", p.transform);
		p.homeButton = Make<UIButton>("Home", p.transform);
		p.playButton = Make<UIButton>("Play", p.transform);
		p.playButton.gameObject.SetActive(playShown);
		p.gameObject.SetActive(false);
		Frames(0.05f);
		p.Init(type, "T", "H", "D", 2);
		Assert.True(p.gameObject.activeSelf);
		Assert.Equal("T", p.titleLabel.text);
		Assert.Equal("D", p.descriptionLabel.text);
		return p;
	}

	[Fact]
	public void AdventuresPanelInitShowsEachMode() {
		AdventuresPanel s = Panel(Constants.AdventuresPanelType.kAdventuresPanelStart, true);
		// Start mode hides Home, Restart and the stars and shows the heading and Play.
		Assert.False(s.homeButton.gameObject.activeSelf || s.restartButton.gameObject.activeSelf || s.stars[0].gameObject.activeSelf);
		Assert.True(s.headingLabel.gameObject.activeSelf && s.playButton.gameObject.activeSelf);
		Assert.Equal("H", s.headingLabel.text);

		AdventuresPanel f = Panel(Constants.AdventuresPanelType.kAdventuresPanelFailed, true);
		Assert.True(f.homeButton.gameObject.activeSelf && f.restartButton.gameObject.activeSelf && f.stars[2].gameObject.activeSelf);
		Assert.False(f.headingLabel.gameObject.activeSelf || f.playButton.gameObject.activeSelf);
		// Failed with a count of 2 fills the first two stars and draws the third as background;
		// Completed with 3 then fills all three.
		Assert.Equal(new[] { "star", "star", "star_Background" }, Array.ConvertAll(f.stars, x => x.spriteName));
		f.Init(Constants.AdventuresPanelType.kAdventuresPanelCompleted, "T", "H", "D", 3);
		Assert.Equal(new[] { "star", "star", "star" }, Array.ConvertAll(f.stars, x => x.spriteName));

		// Completed leaves Play as it was, shown or hidden.
		Assert.True(Panel(Constants.AdventuresPanelType.kAdventuresPanelCompleted, true).playButton.gameObject.activeSelf);
		// Completed hides the heading and shows Home.
		AdventuresPanel c = Panel(Constants.AdventuresPanelType.kAdventuresPanelCompleted, false);
		Assert.False(c.playButton.gameObject.activeSelf || c.headingLabel.gameObject.activeSelf);
		Assert.True(c.homeButton.gameObject.activeSelf);
	}

	[Fact]
	public void CameraCullingSetsLayers20To23() {
		Camera c = Make<Camera>("cam");
		c.gameObject.AddComponent<CameraCulling>();
		Frames(0.02f);
		// The range 19..25 takes layers 19 to 24: layers 20 to 23 get 10, 20, 30 and 40, and both
		// neighbours stay 0.
		Assert.Equal(new float[] { 0, 10, 20, 30, 40, 0 }, c.layerCullDistances[19..25]);
	}

	[Fact]
	public void CameraMoveEndsAtTargetThenFollows() {
		SmoothFollow sf = Make<SmoothFollow>("cam");
		// SmoothFollow is disabled so only CameraMove moves the camera until it finishes.
		sf.enabled = false;
		CameraMove m = sf.gameObject.AddComponent<CameraMove>();
		m.targetPos = new Vector3(1, 2, 3);
		m.targetAngles = new Vector3(20, 90, 0);
		Frames(1.2f);
		Near(m.targetPos, sf.transform.position);
		Assert.True(Quaternion.Angle(Quaternion.Euler(m.targetAngles), sf.transform.rotation) < 0.1f);
		// When the move ends it reports done and turns SmoothFollow back on, which within 4 s
		// settles at (0, 5, -10) from the new target, looking at it.
		Assert.True(m.IsAnimDone && sf.enabled);
		Transform t = new GameObject("player").transform;
		t.position = new Vector3(50, 0, 50);
		sf.target = t;
		Frames(4);
		Near(t.position + new Vector3(0, 5, -10), sf.transform.position);
		Assert.True(Vector3.Angle(sf.transform.forward, t.position - sf.transform.position) < 0.1f);
	}

	[Fact]
	public void TimeSwitcherStepsTheHour() {
		(Button b, Text l) = Switch<TimeSwitcher>();
		TOD_Sky sky = Make<TOD_Sky>("sky");
		Frames(0.02f);
		// Each click steps six hours with its label, wrapping from 18 back to 0; the first click
		// already lands on 0.
		foreach (var (h, n) in new[] { (0, "night"), (6, "sunrise"), (12, "noon"), (18, "dusk"), (0, "night") }) {
			b.onClick.Invoke();
			Assert.Equal(h, sky.Cycle.DateTime.Hour);
			Assert.Equal(n, l.text);
		}
	}

	[Fact]
	public void SceneSwitchersFlipAndLabel() {
		Terrain t = Make<Terrain>("terrain");
		GameObject box = new GameObject("Box");
		var (tb, tl) = Switch<TreesSwitcher>();
		var (db, dl) = Switch<DetailsSwitcher>();
		var (fb, fl) = Switch<FogSwitcher>();
		var (gb, gl) = Switch<GameObjectSwitcher>();
		gb.GetComponent<GameObjectSwitcher>().obj = box;
		Frames(0.02f);
		// One click each turns trees off, fog on, the box off and details to MED at 0.5 density.
		tb.onClick.Invoke(); fb.onClick.Invoke(); gb.onClick.Invoke(); db.onClick.Invoke();
		Assert.Equal((false, "Trees: OFF", true, "Fog: ON", false, "Box: OFF", 0.5f, "Details: MED"),
			(t.drawTreesAndFoliage, tl.text, RenderSettings.fog, fl.text, box.activeSelf, gl.text, t.detailObjectDensity, dl.text));
		// A second click undoes the three toggles, while details needs two more clicks to reach
		// LOW at 0.2.
		tb.onClick.Invoke(); fb.onClick.Invoke(); gb.onClick.Invoke(); db.onClick.Invoke(); db.onClick.Invoke();
		Assert.Equal((true, "Trees: ON", false, "Fog: OFF", true, "Box: ON", 0.2f, "Details: LOW"),
			(t.drawTreesAndFoliage, tl.text, RenderSettings.fog, fl.text, box.activeSelf, gl.text, t.detailObjectDensity, dl.text));
	}

	[Fact]
	public void JoystickWritesAxisAndControllerClears() {
		Canvas cv = Make<Canvas>("canvas");
		RectTransform back = (RectTransform)new GameObject("back", typeof(RectTransform)).transform;
		back.parent = cv.transform;
		// The background is 200 by 200 and the thumb starts at its centre, (100, 100).
		back.rect = new Rect(0, 0, 200, 200);
		TouchJoystickU5 j = Make<TouchJoystickU5>("joy", cv.transform);
		j.back = back;
		j.thumb = Make<Button>("thumb", back);
		j.thumb.transform.position = new Vector3(100, 100, 0);
		JoystickAndButtonController c = Make<JoystickAndButtonController>("ctrl");
		c.joystick = j;
		Frames(0.02f);
		j.OnThumbPress();
		// The mouse 50 above the centre gives vertical 0.5 and horizontal 0, and the thumb follows
		// the mouse.
		Input.mousePosition = new Vector3(100, 150, 0);
		Frames(0.05f);
		Assert.Equal((0f, 0.5f), (VirtualInput.GetAxis(VirtualInput.Axis.Horizontal), VirtualInput.GetAxis(VirtualInput.Axis.Vertical)));
		Near(Input.mousePosition, j.thumb.transform.position);
		// The mouse 300 right of the centre gives a horizontal axis above 1, while the thumb stops
		// 100 from the centre at (200, 100).
		Input.mousePosition = new Vector3(400, 100, 0);
		Frames(0.05f);
		Assert.True(VirtualInput.GetAxis(VirtualInput.Axis.Horizontal) > 1);
		Near(new Vector3(200, 100, 0), j.thumb.transform.position);
		// Releasing zeroes the axis and returns the thumb to the centre.
		j.OnThumbRelease();
		Assert.Equal(0f, VirtualInput.GetAxis(VirtualInput.Axis.Horizontal));
		Near(new Vector3(100, 100, 0), j.thumb.transform.position);

		// The controller starts enabled, so the first pass disables it and the second enables it
		// again; both must clear the vertical axis and every button.
		foreach (bool on in new[] { false, true }) {
			VirtualInput.SetAxis(VirtualInput.Axis.Vertical, 1);
			foreach (VirtualInput.Button b in Enum.GetValues<VirtualInput.Button>()) VirtualInput.SetButton(b, true);
			c.enabled = on;
			Assert.Equal(0f, VirtualInput.GetAxis(VirtualInput.Axis.Vertical));
			foreach (VirtualInput.Button b in Enum.GetValues<VirtualInput.Button>()) Assert.False(VirtualInput.GetButton(b));
		}
	}

	[Fact]
	public void SpawnPointsTakeTurnsThenWrap() {
		SpawnPoints s = Make<SpawnPoints>("spawn");
		s.player = new GameObject("player");
		s.points = new[] { new GameObject("a").transform, new GameObject("b").transform };
		s.points[0].position = new Vector3(1, 0, 0);
		s.points[1].position = new Vector3(0, 0, 5);
		s.points[1].eulerAngles = new Vector3(0, 90, 0);
		// Respawns use the points in turn and wrap, 0, 1 then 0, copying both position and
		// rotation.
		foreach (int i in new[] { 0, 1, 0 }) {
			s.RespawnPlayer();
			Near(s.points[i].position, s.player.transform.position);
			Assert.True(s.points[i].rotation == s.player.transform.rotation);
		}
	}

	[Fact]
	public void OneShotScriptsRemoveThemselves() {
		AutoBreakPrefabConnection a = Make<AutoBreakPrefabConnection>("obj");
		a.gameObject.AddComponent<FixPanelDepth>();
		// After one short run both scripts have removed themselves while the object remains.
		Frames(0.02f);
		GameObject go = GameObject.Find("obj");
		Assert.NotNull(go);
		Assert.Null(go.GetComponent<AutoBreakPrefabConnection>());
		Assert.Null(go.GetComponent<FixPanelDepth>());
	}

	[Fact]
	public void EquipItemsEquipsAndWarnsOnUnknownId() {
		InvBaseItem sword = Item(1, Slot.Weapon, 5, 7);
		InvEquipment eq = Character(Slot.Weapon);
		// Id 1 is the sword with levels 5 to 7 and id 99 is unknown, which logs a warning.
		eq.gameObject.AddComponent<EquipItems>().itemIDs = new[] { 1, 99 };
		StringWriter log = new StringWriter();
		TextWriter old = Console.Out;
		Console.SetOut(log);
		// Console output is restored in finally, so a failing frame does not leave later tests
		// writing into this log.
		try { Frames(0.05f); } finally { Console.SetOut(old); }
		InvGameItem got = eq.GetItem(Slot.Weapon);
		Assert.Same(sword, got.baseItem);
		Assert.InRange(got.itemLevel, 5, 7);
		// The point is the character's first child and holds one model; EquipItems then removes
		// itself.
		Assert.Equal(1, eq.transform.GetChild(0).childCount);
		Assert.Contains("Warning: Can't resolve the item ID of 99", log.ToString());
		Assert.Null(eq.GetComponent<EquipItems>());
	}

	[Fact]
	public void EquipRandomItemClickEquipsOneInRange() {
		InvBaseItem a = Item(1, Slot.Weapon, 5, 7), b = Item(2, Slot.Shield, 20, 22);
		InvEquipment eq = Make<InvEquipment>("char");
		Make<EquipRandomItem>("EquipRandomItem").equipment = eq;
		Frames(0.02f);
		GameObject.Find("EquipRandomItem").SendMessage("OnClick");
		InvGameItem w = eq.GetItem(Slot.Weapon), s = eq.GetItem(Slot.Shield);
		// One click equips exactly one of the two items, at a level inside its range.
		Assert.True((w == null) != (s == null));
		InvGameItem i = w ?? s;
		Assert.InRange(i.itemLevel, i.baseItem.minItemLevel, i.baseItem.maxItemLevel);
	}

	[Fact]
	public void AttachmentPointPlacesOneCopy() {
		InvBaseItem sword = Item(1, Slot.Weapon);
		InvEquipment eq = Character(Slot.Weapon);
		InvAttachmentPoint p = eq.GetComponentInChildren<InvAttachmentPoint>();
		p.transform.position = new Vector3(1, 2, 3);
		p.transform.eulerAngles = new Vector3(0, 90, 0);
		Frames(0.02f);
		// Attach puts a copy at the point's position and rotation under the point; a second Attach
		// of the same model returns that copy instead of adding another.
		GameObject c = p.Attach(sword.attachment);
		Assert.Equal("model1(Clone)", c.name);
		Assert.Same(p.transform, c.transform.parent);
		Near(p.transform.position, c.transform.position);
		Assert.True(p.transform.rotation == c.transform.rotation);
		Assert.Same(c, p.Attach(sword.attachment));
		Assert.Equal(1, p.transform.childCount);
		// Attach(null) removes the copy, which is gone only after a frame runs; Equip attaches it
		// again.
		p.Attach(null);
		Frames(0.02f);
		Assert.False(c);
		Assert.Equal(0, p.transform.childCount);
		eq.Equip(new InvGameItem(1, sword));
		Assert.Equal("model1(Clone)", p.transform.GetChild(0).name);
	}

	[Fact]
	public void ItemSlotsPickUpAndPutDown() {
		// The dragged item is static, so it is cleared in case an earlier test left one.
		UIItemSlot.mDraggedItem = null;
		InvGameItem sword = new InvGameItem(1, Item(1, Slot.Weapon));
		InvEquipment eq = Character(Slot.Weapon);
		UIItemStorage st = Make<UIItemStorage>("storage");
		st.Replace(0, sword);
		UIStorageSlot s0 = Make<UIStorageSlot>("s0"), s1 = Make<UIStorageSlot>("s1");
		s0.storage = s1.storage = st;
		s1.slot = 1;
		UIEquipmentSlot e = Make<UIEquipmentSlot>("WeaponSlot");
		e.equipment = eq;
		e.slot = Slot.Weapon;
		Frames(0.02f);
		// Clicking slot 0 picks the sword up; clicking the weapon slot equips it and attaches its
		// model; clicking again takes it back, and slot 1 receives it, leaving nothing dragged.
		s0.SendMessage("OnClick");
		Assert.Null(st.GetItem(0));
		e.SendMessage("OnClick");
		Assert.Same(sword, eq.GetItem(Slot.Weapon));
		Assert.Equal(1, eq.transform.GetChild(0).childCount);
		e.SendMessage("OnClick");
		s1.SendMessage("OnClick");
		Assert.Null(eq.GetItem(Slot.Weapon));
		Assert.Same(sword, st.GetItem(1));
		Assert.Null(UIItemSlot.mDraggedItem);
	}
}
