/*
 * Builds single components by hand and steps the engine frame by frame to check the camera's
 * ragdoll follow and end orbit, the debug HUD's text, filtering, self-removal and FPS line, and
 * the button that stops and starts the sky clock. Cam puts a KTCamera through one intro frame and
 * then takes over its position, so each camera test starts from a known point.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MendTests : TestBase {
	// The intro flies to a far targetPos, so it neither ends nor calls GameController; it is then cut short.
	static KTCamera Cam(Vector3 at) {
		KTCamera c = Make<KTCamera>("cam");
		c.target = new GameObject("target").transform;
		c.targetPos = new Vector3(0, 0, 1000);
		Engine.RunFrame(1f / 60);
		// The position is set after the intro frame and after startingRotation is cleared, so that
		// frame cannot overwrite it.
		c.startingRotation = false;
		c.transform.position = at;
		return c;
	}

	[Fact]
	public void KTCameraFollowsRagdoll() {
		KTCamera c = Cam(new Vector3(0, 5, -10));
		Transform r = new GameObject("ragdoll").transform;
		// The camera keeps its start offset of (0, 5, -10) from the ragdoll and looks at it: with
		// the ragdoll at (3, 0, 4) the camera must be at (3, 5, -6) within 0.05 s, so following is
		// not smoothed out over time.
		c.SetupForRagdoll(r);
		for (int i = 1; i <= 2; i++) {
			r.position = new Vector3(3 * i, 0, 4 * i);
			Frames(0.05f);
			Assert.True(Vector3.Distance(r.position + new Vector3(0, 5, -10), c.transform.position) < 1e-3f);
			Assert.True(Vector3.Angle(c.transform.forward, r.position - c.transform.position) < 0.1f);
		}
	}

	[Fact]
	public void KTCameraEndRotationTurnsFasterOnAndroid() {
		KTCamera c = Cam(new Vector3(0, 0, 10));
		c.RotateEndCamera();
		// Turn measures the camera's angle round the origin across three 1/60 s frames.
		float Turn() {
			float a = Mathf.Atan2(c.transform.position.x, c.transform.position.z);
			for (int i = 0; i < 3; i++) Engine.RunFrame(1f / 60);
			return Mathf.Abs(Mathf.Atan2(c.transform.position.x, c.transform.position.z) - a) * Mathf.Rad2Deg;
		}
		// Three frames give 3 degrees, 60 degrees a second; on Android 7.5 degrees, 150 a second,
		// and the radius stays 10.
		Assert.Equal(3f, Turn(), 3);
		Application.platform = RuntimePlatform.Android;
		Assert.Equal(7.5f, Turn(), 3);
		Assert.Equal(10f, c.transform.position.magnitude, 3);
	}

	static Text Hud(bool fps = false, bool silent = false, params string[] only) {
		Text t = Make<Text>("hud");
		DebugHUD h = t.gameObject.AddComponent<DebugHUD>();
		(h.showFps, h.silent, h.filter, h.filterCategories) = (fps, silent, only.Length > 0, only);
		Engine.RunFrame(1f / 60);
		return t;
	}

	[Fact]
	public void DebugHUDShowsLatestPerCategory() {
		Text t = Hud();
		// A later message replaces the earlier one in its category, and a message without a
		// category shows as general.
		DebugHUD.Log("a", "1"); DebugHUD.Log("a", "2"); DebugHUD.Log("b");
		Engine.RunFrame(1f / 60);
		Assert.Contains("a: 2", t.text);
		Assert.Contains("general: b", t.text);
		Assert.DoesNotContain("a: 1", t.text);
	}

	[Fact]
	public void DebugHUDFilterKeepsListedCategories() {
		Text t = Hud(only: "a");
		DebugHUD.Log("a", "1"); DebugHUD.Log("b", "2");
		Engine.RunFrame(1f / 60);
		// Only the listed category survives, and each line ends with a newline.
		Assert.Equal("a: 1\n", t.text);
	}

	[Fact]
	public void DebugHUDSilentRemovesItself() {
		Text t = Hud(silent: true);
		DebugHUD.Log("a", "1");
		Frames(0.05f);
		// Silent mode destroys the Text's object within 0.05 s, so the destroyed Text compares
		// false, and no DebugHUD is left.
		Assert.False(t);
		Assert.Null(Object.FindObjectOfType<DebugHUD>());
	}

	[Fact]
	public void HUDFPSShowsFps() {
		Text t = Hud(fps: true);
		Frames(0.6f);
		// 0.6 s of 1/60 s frames must read as 60 FPS in the fps category.
		Assert.Contains("fps: FPS 60", t.text);
	}

	[Fact]
	public void TimeFlowSwitcherStopsAndStartsTheClock() {
		TOD_Sky sky = Make<TOD_Sky>("sky");
		TOD_Time time = sky.gameObject.AddComponent<TOD_Time>();
		Button b = Make<Button>("flow");
		b.gameObject.AddComponent<TimeFlowSwitcher>();
		Text l = Make<Text>("label", b.transform);
		Frames(0.05f);
		// The clock runs at start, so the first click stops it: TOD_Time is disabled, the date
		// stands still and the label reads OFF; the second click restores all three.
		foreach (bool on in new[] { false, true }) {
			b.onClick.Invoke();
			System.DateTime t0 = sky.Cycle.DateTime;
			Frames(0.05f);
			Assert.Equal(on, time.enabled);
			Assert.Equal(on, sky.Cycle.DateTime > t0);
			Assert.Equal("Time flow: " + (on ? "ON" : "OFF"), l.text);
		}
	}
}
