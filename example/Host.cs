/*
 * Drives the levels from typed lines, the way Unity and a player would. Begin resets the Engine,
 * registers the three level builders by name, loads "Menu" and runs one frame. Run splits each
 * line into words, checks the arguments and passes them to Click, Load, Wait, Stick, Drag or Show;
 * each of these returns a one-line reply, except Show, which returns a multi-line report, and
 * errors start with "error:". Click and Load run one 1/60 s frame afterwards, while Stick and Drag
 * only set Input state that later frames read. The scene-building helpers at the end are used by
 * the level builders.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Does Unity's part: registers the levels, runs frames, and plays typed commands as a player would.
/// </summary>
public static class Host {
	public static void Begin() {
		Engine.Reset();
		Engine.RegisterLevel("Menu", MenuLevel.Build);
		Engine.RegisterLevel("Game", GameLevel.Build);
		Engine.RegisterLevel("Inventory", InventoryLevel.Build);
		Application.LoadLevel("Menu");
		Engine.RunFrame(1f / 60);
	}

	public static string Run(string line) {
		// Splitting on spaces and tabs with empty entries removed lets extra whitespace pass, and
		// a blank line returns an empty reply.
		string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return "";
		float x = 0, y = 0;
		switch (words[0]) {
			case "click": return words.Length == 2 ? Click(words[1]) : "error: click NAME";
			case "load": return words.Length == 2 ? Load(words[1]) : "error: load LEVEL";
			case "show": return Show();
			case "wait":
				// Wait rejects negative times; "wait 0.5" runs 30 frames.
				if (words.Length != 2 || !Number(words[1], out x) || x < 0) return "error: wait SECONDS";
				Wait(x);
				return "waited " + words[1] + " s";
			case "stick":
				if (words.Length != 3 || !Number(words[1], out x) || !Number(words[2], out y)) return "error: stick X Y";
				return Stick(x, y);
			case "drag":
				if (words.Length != 2 || !Number(words[1], out x)) return "error: drag X";
				return Drag(x);
		}
		return "error: unknown command " + words[0];
	}

	/// <summary>
	/// Invariant culture makes "0.5" parse the same whatever the machine's locale.
	/// </summary>
	private static bool Number(string s, out float v) { return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v); }

	public static string Click(string name) {
		GameObject go = GameObject.Find(name);
		if (go == null) return "error: no button " + name;
		UnityEngine.UI.Button button = go.GetComponent<UnityEngine.UI.Button>();
		// uGUI buttons are invoked directly; any other object, such as an NGUI UIButton, is sent
		// "OnClick" instead. One frame then runs so the click takes effect before the reply.
		if (button != null) button.onClick.Invoke();
		else go.SendMessage("OnClick");
		Engine.RunFrame(1f / 60);
		return "clicked " + name;
	}

	public static void Wait(float seconds) {
		// Frames are 1/60 s each, and the count is seconds * 60 rounded: 2 seconds run 120 frames.
		for (int i = 0; i < Mathf.RoundToInt(seconds * 60); i++) Engine.RunFrame(1f / 60);
	}

	public static string Load(string level) {
		// A KeyNotFoundException from the load is reported as an unknown level; any other
		// exception reaches Program's loop.
		try { Application.LoadLevel(level); } catch (System.Collections.Generic.KeyNotFoundException) { return "error: no level " + level; }
		Engine.RunFrame(1f / 60);
		return "loaded " + level;
	}

	public static string Stick(float x, float y) {
		TouchJoystickU5 stick = UnityEngine.Object.FindObjectOfType<TouchJoystickU5>();
		if (stick == null) return "error: no joystick here";
		if (x == 0 && y == 0) {
			stick.OnThumbRelease();
			return "stick released";
		}
		// With the back 200 wide and a scaleFactor of 1, the radius is 100, so "stick 1 0" puts
		// the mouse at (250,150). Inputs beyond ±1 are clamped to the rim. The canvas must be the
		// back's root object.
		float radius = stick.back.rect.width / 2 * stick.back.root.GetComponent<Canvas>().scaleFactor;
		Input.mousePosition = stick.back.position + new Vector3(Mathf.Clamp(x, -1, 1), Mathf.Clamp(y, -1, 1)) * radius;
		stick.OnThumbPress();
		return "stick held at " + x + " " + y;
	}

	//--------Holds the left mouse button with "Mouse X" at x, or on a phone one touch moving x pixels a frame; 0 lets go
	public static string Drag(float x) {
		// Program sets the platform from its first argument. On a phone the mouse stays up and
		// "Mouse X" is 0, so only the touch carries the motion. Touches are cleared first, so at
		// most one touch exists at a time.
		bool phone = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
		Input.mouseButtons[0] = x != 0 && !phone;
		Input.axes["Mouse X"] = phone ? 0 : x;
		Input.touches.Clear();
		if (x != 0 && phone) Input.touches.Add(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(x, 0) });
		return x == 0 ? "drag released" : "dragging " + x;
	}

	private static string Playing(Animation animation) {
		// Returns the first playing clip in enumeration order, or "nothing".
		foreach (AnimationState state in animation)
			if (animation.IsPlaying(state.name)) return state.name;
		return "nothing";
	}

	public static string Show() {
		StringBuilder s = new StringBuilder("level " + Application.loadedLevelName + "\n");
		GameObject ui = GameObject.Find("UI");
		// Only active direct children of "UI" count as screens, so hidden panels and their sprites
		// and animations are left out.
		if (ui != null)
			foreach (Transform screen in ui.transform)
				if (screen.gameObject.activeSelf) {
					s.Append("screen " + screen.name + "\n");
					foreach (Animation animation in screen.GetComponentsInChildren<Animation>())
						s.Append("animation " + animation.name + ": " + Playing(animation) + "\n");
					foreach (UISprite sprite in screen.GetComponentsInChildren<UISprite>())
						s.Append("sprite " + sprite.name + ": " + sprite.spriteName + "\n");
				}
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
			if (label.text != "") s.Append("label " + label.name + ": " + label.text + "\n");
		foreach (UnityEngine.UI.Text text in UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>())
			if (text.text != "") s.Append("text " + text.name + ": " + text.text.Replace("\n", "; ") + "\n");
		GameController game = GameController.SharedController();
		if (game != null) {
			KTPlayer player = game.player;
			// This relies on player and player.model being set, as GameLevel does; only enemies
			// closer than 30 m are listed.
			s.Append("player " + player.State + " (" + Playing(player.model.GetComponent<Animation>()) + ") at " + player.transform.position + ", health " + game.Health + "\n");
			foreach (FamilyMember member in player.familyMembers) s.Append("family " + member.name + " " + member.State + "\n");
			foreach (Enemy enemy in UnityEngine.Object.FindObjectsOfType<Enemy>()) {
				float distance = Vector3.Distance(enemy.transform.position, player.transform.position);
				if (distance < 30) s.Append("enemy " + enemy.name + " " + enemy.State + " " + distance.ToString("F1") + " m away\n");
			}
		}
		TOD_Sky sky = UnityEngine.Object.FindObjectOfType<TOD_Sky>();
		if (sky != null) s.Append("sky time " + sky.Cycle.DateTime.ToString("HH:mm") + "\n");
		if (Camera.main != null) s.Append("camera at " + Camera.main.transform.localPosition + ", angles " + Camera.main.transform.localEulerAngles + "\n");
		foreach (UIStorageSlot slot in UnityEngine.Object.FindObjectsOfType<UIStorageSlot>()) {
			InvGameItem item = slot.storage.GetItem(slot.slot);
			s.Append("slot " + slot.name + ": " + (item != null ? item.baseItem.name : "empty") + "\n");
		}
		if (UIItemSlot.mDraggedItem != null) s.Append("held " + UIItemSlot.mDraggedItem.baseItem.name + "\n");
		foreach (InvEquipment equipment in UnityEngine.Object.FindObjectsOfType<InvEquipment>())
			foreach (InvBaseItem.Slot slot in Enum.GetValues(typeof(InvBaseItem.Slot)))
				if (equipment.GetItem(slot) != null) s.Append("equipped " + slot + ": " + equipment.GetItem(slot).baseItem.name + "\n");
		// TrimEnd drops the last newline.
		return s.ToString().TrimEnd();
	}

	#region //-----Scene building-----//
	public static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0, float z = 0) {
		GameObject go = new GameObject(name);
		// The parent is set before localPosition, so x, y and z are relative to the parent; with
		// no parent they are world coordinates.
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	public static GameObject Button(string name, Transform parent, MonoBehaviour target, string method) {
		GameObject go = Go(name, parent);
		// NGUI calls the method by name on target, so the string must match a method on the
		// handler.
		go.AddComponent<UIButton>().onClick.Add(new EventDelegate(target, method));
		return go;
	}

	public static UILabel Label(string name, Transform parent, string text = "") {
		UILabel label = Go(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	public static Animation Animation(GameObject go, params string[] clips) {
		Animation animation = go.AddComponent<Animation>();
		// Death clips last 1.5 s and all others 0.6 s.
		foreach (string clip in clips) animation.AddClip(new AnimationClip { name = clip, length = clip == "death" ? 1.5f : 0.6f }, clip);
		return animation;
	}

	public static AudioClip Sound(string name, float length = 1) {
		return new AudioClip { name = name, length = length };
	}
	#endregion
}
