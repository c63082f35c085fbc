// Sound through the audio stand-in, and the helper components doing what their comments say.
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class SoundAndHelperTests : InRunTest
{
	// A shop visit and a played run are heard through the audio stand-in, which says what
	// it plays: the effects under their lower-case names (the locked card's button, the purchase,
	// the upgrade, a selection), the run's music, the shot, reload and explosion of the weapons in
	// hand ("<weapon>_shot", "_reload", "_explode") and the player's jump ("player_<action>"); his
	// run has no sound.
	[Fact]
	public void ShopVisitAndPlayedRunAreHeard()
	{
		SaveManager.MyProfile.ListUnlockWeapon = new[] { 1, -1, -1, -1, -1, -1, 1, -1 };
		SaveManager.MyProfile.ListActiveWeapon = new[] { 0, (int)WeaponType.ROCKET, -1, -1, -1 };
		SaveManager.MyProfile.Money = 10000;
		OpenMenu();
		Host.Click("BtnSkip");
		string shop = Output(() => {
			foreach (string button in new[] { "BtnCustomize", "BtnSelect#2", "BtnAccept", "BtnUpgrade#1", "BtnAccept", "BtnSelect#2", "BtnDone" })
			{
				Assert.True(Host.Click(button), button);
				Host.Frames(1);
			}
		});
		foreach (string effect in new[] { "button_push", "unlock", "upgrade", "weapon_select" })
			Assert.Contains("play " + effect + " vol", shop);
		string run = Output(() => {
			Assert.True(Host.Click("BtnPlay"));
			Host.Frames(150);
			Host.Tap(800, 290);
			Assert.True(Host.Click("BtnReload"));
			Assert.True(Host.Click("Slot2"));
			Host.Frames(30);
			Host.Tap(800, 200);
			Host.Joystick(0, 1);
			Host.Frames(120);
		});
		foreach (string sound in new[] { "playlist Playlist1 play BGM", "play pistol_shot vol", "play pistol_reload vol",
			"play rocket_shot vol", "play rocket_explode vol", "play player_jump_start vol" })
			Assert.Contains(sound, run);
		Assert.DoesNotContain("play player_run", run);
	}

	// Vehicles ask for their sound every frame while on screen; a group's retrigger limit holds the
	// sound while it still sounds (a second). A tank that came after another left alive is heard,
	// two robots on screen, one dying, don't swap sounds every frame, and the tank fires its rocket
	// under its own name.
	[Fact]
	public void VehiclesAreHeardEachWithoutASoundEveryFrame()
	{
		Run(WeaponType.PISTOL);
		TankEnemy first = Spawn<TankEnemy>("TankEnemy", 0);
		PlaceAhead(first, 55);
		Assert.Contains("play tank_run vol", Output(() => Host.Frames(60)));
		first.transform.position = first.NearestIdlePosition = Player.transform.position - new Vector3(80, 0, 0);
		Host.Frames(1);
		TankEnemy second = Spawn<TankEnemy>("TankEnemy", 0);
		PlaceAhead(second, 55);
		second.TimeToNextShoot = 0;
		string tank = Output(() => Host.Frames(300));
		Assert.Contains("play tank_run vol", tank);
		Assert.Contains("play tank_rocket_shot vol", tank);
		second.transform.position = second.NearestIdlePosition = Player.transform.position - new Vector3(80, 0, 0);
		RobotEnemy dying = Spawn<RobotEnemy>("RobotEnemy", 0), running = Spawn<RobotEnemy>("RobotEnemy", 0);
		PlaceAhead(dying, 12);
		PlaceAhead(running, 60);
		dying.TimeToNextShoot = float.MaxValue;
		Host.Frames(10);
		dying.GetShootAtContact(dying.MaxHP * 10, dying.transform.localPosition);
		string robots = Output(() => Host.Frames(20));
		Assert.Equal(ActionType.RUN_FORWARD, running.CurrentActionType);
		Assert.Single(Regex.Matches(robots, "play robot_died vol"));
		Assert.True(Regex.Matches(robots, "play robot_run vol").Count <= 1);
	}

	// The helper components on objects of their own, as a scene would hold them.
	[Fact]
	public void HelpersDoWhatTheirCommentsSay()
	{
		Host.Start();
		// Utilizer: a flash brings the cover forward, then puts it back and hides it; a cover fades
		// in and back out and hides; panels fade in and out over half the time; angles.
		Utilizer utilizer = GameSetup.Obj("Utilizer", null, typeof(Utilizer)).GetComponent<Utilizer>();
		utilizer.DimCover = GameSetup.Obj("DimCover", utilizer.gameObject, typeof(UITexture));
		UITexture cover = utilizer.DimCover.GetComponent<UITexture>();
		cover.color = new Color(0, 0, 0, 0);
		utilizer.FlashScreen(Color.white, 0.5f);
		Assert.Equal(-900, cover.transform.localPosition.z);
		Assert.Equal(Color.white, cover.color);
		Host.Frames(35);
		Assert.Equal(0, cover.transform.localPosition.z);
		Assert.False(utilizer.DimCover.activeSelf);
		utilizer.ShowScreenCover(new Color(0, 0, 0, 1), 1, 0.5f);
		Host.Frames(31);
		Assert.Equal(new Color(0, 0, 0, 1), cover.color);
		Host.Frames(90);
		Assert.Equal(0, cover.color.a);
		Assert.False(utilizer.DimCover.activeSelf);
		UIPanel panel = GameSetup.Obj("Panel", null, typeof(UIPanel)).GetComponent<UIPanel>();
		utilizer.fadeInPanel(panel.gameObject, 1);
		Host.Frames(31);
		Assert.Equal(1, panel.alpha);
		utilizer.fadeOutPanel(panel.gameObject, 1);
		Host.Frames(31);
		Assert.Equal(0, panel.alpha);
		Assert.Equal(135, utilizer.DistanceToAngleInDegree(1, -1), 3);
		Assert.Equal(-45, utilizer.DistanceToAngleInDegree(-1, 1), 3);

		// FPS: the frame rate averaged over each half second, green from 30, yellow below.
		FPS fps = GameSetup.Obj("FPS", null).AddComponent<FPS>();
		fps.Bg = GameSetup.Obj("Bg", fps.gameObject);
		fps.TxtValue = GameSetup.Label("TxtValue", fps.gameObject);
		Host.Frames(40);
		Assert.Equal("60.00 FPS", fps.TxtValue.text);
		Assert.Equal(Color.green, fps.TxtValue.color);
		for (int i = 0; i < 30; i++) Engine.Step(0.05f);
		Assert.Equal("20.00 FPS", fps.TxtValue.text);
		Assert.Equal(Color.yellow, fps.TxtValue.color);

		// DyingAlert: shows and pulses its cover from 0 to 0.8; a paused value holds until the
		// next start, which restores the pulse.
		DyingAlert alert = GameSetup.Obj("Alert", null).AddComponent<DyingAlert>();
		alert.tweenObject = GameSetup.Obj("Cover", alert.gameObject, typeof(TweenAlpha));
		alert.tweenObject.SetActive(false);
		Host.Frames(1);
		alert.StartTween(0.5f);
		TweenAlpha pulse = alert.tweenObject.GetComponent<TweenAlpha>();
		Assert.True(alert.tweenObject.activeSelf && pulse.enabled);
		Assert.Equal(0.5f, pulse.duration);
		alert.PauseWithValue(0.3f);
		alert.StopTween();
		Assert.False(alert.tweenObject.activeSelf);
		Assert.Equal(0.3f, pulse.to);
		alert.StartTween();
		Assert.Equal(0, pulse.from);
		Assert.Equal(0.8f, pulse.to);

		// JoyStickManager: the stick's length ignores z; letting go recentres the knob.
		JoyStickManager stick = GameSetup.Obj("Joy", null).AddComponent<JoyStickManager>();
		stick.mStick = GameSetup.Obj("Knob", stick.gameObject).transform;
		stick.mStick.localPosition = new Vector3(3, 4, 0);
		Assert.Equal(5, stick.CalRange(new Vector3(3, 4, 9)), 3);
		stick.OnRelease();
		Assert.Equal(Vector3.zero, stick.mStick.localPosition);

		// tk2dDemoButtonController: 4 degrees a second about y after SpinLeft, still after
		// StopSpinning.
		GameObject spinner = GameSetup.Obj("Spinner", null, typeof(tk2dDemoButtonController));
		spinner.SendMessage("SpinLeft", SendMessageOptions.RequireReceiver);
		Host.Frames(60);
		Assert.Equal(4, spinner.transform.eulerAngles.y, 1);
		spinner.SendMessage("StopSpinning", SendMessageOptions.RequireReceiver);
		Host.Frames(30);
		Assert.Equal(4, spinner.transform.eulerAngles.y, 1);
	}

	// In a run, the "Background" sprite takes the saved colour filter once the run
	// plays, keeping its own alpha; Util maps a tap off the screen to the nearest corner of the
	// game camera's view.
	[Fact]
	public void RunBackgroundTakesTheSavedFilter()
	{
		SaveManager.MySettings.ColorFilter = new Color(0.2f, 0.4f, 0.6f, 1);
		UISpriteWithFilter background = null;
		OpenMenu();
		foreach (UISpriteWithFilter s in UnityEngine.Object.FindObjectsOfType<UISpriteWithFilter>()) background = s;
		background.color = new Color(1, 1, 1, 0.5f);
		Assert.True(Host.Click("BtnPlay"));
		Host.Frames(2);
		Assert.Equal(new Color(0.2f, 0.4f, 0.6f, 0.5f), background.color);
		Transform space = CharacterManager.Instance.transform;
		Vector3 corner = space.InverseTransformPoint(GameManager.Instance.gameCamera.ViewportToWorldPoint(new Vector3(1, 0, 0)));
		Assert.Equal(corner, Util.GetScreenToGuiSpace(new Vector3(2000, -50, 0), space));
	}
}
