// A run: its start, the player's control, the HUD, game over and the result; then the reload gauge
// and the ballistic aim the weapons rest on.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class RunTests : GameTest
{
	/// <summary>
	/// In a run the game runs at 0.55 of real time (PlayerEntity_Scripts.InitListWeapon).
	/// </summary>
	const float PlayScale = 0.55f;

	/// <summary>
	/// Frames of 1/60 s that pass the given seconds of game time in a run.
	/// </summary>
	static int GameSeconds(float seconds)
	{
		return Mathf.CeilToInt(seconds / PlayScale / Host.FrameTime);
	}

	/// <summary>
	/// The tutorial over the menu skipped, the play button, then frames; returns what the scripts
	/// printed meanwhile.
	/// </summary>
	string Play(int frames)
	{
		if (Host.Find("BtnPlay") == null) OpenMenu();
		Host.Click("BtnSkip");
		return Output(() =>
		{
			Assert.True(Host.Click("BtnPlay"));
			Host.Frames(frames);
		});
	}

	[Fact]
	public void StartRun_HidesMenu_BuildsProfileWeapons_PlaysMusic_AndColoursBackground()
	{
		// The bow at level 3 in slot 2, the pistol in slot 1, the other slots empty; a colour filter.
		SaveManager.MyProfile.ListUnlockWeapon = new[] { 1, 1, -1, -1, -1, -1, -1, -1 };
		SaveManager.MyProfile.ListActiveWeapon = new[] { 0, 1, -1, -1, -1 };
		SaveManager.MyProfile.SetLevel(3, WeaponType.BOW);
		SaveManager.MySettings.ColorFilter = Util.HexToColor(ColorFilterDataTemp.COLOR_FILTER[3]);
		string output = Play(1);

		Assert.Null(Host.Find("MenuScreen"));
		Assert.True(GameManager.Instance.IsPlay);
		Assert.Equal(PlayScale, Time.timeScale);
		Assert.Equal(ScreenType.PLAYGAME_SCREEN, Util.CurrentScreenType);
		Assert.Contains("play BGM", output);
		Assert.Equal(WeaponType.PISTOL, Player.CurrentWeapon.CurrentWeaponType);
		Assert.Equal(WeaponType.BOW, ((WeaponBase)Player.WeaponList[1]).CurrentWeaponType);
		Assert.Null(Player.WeaponList[2]);
		// Magazine base + (level-1)*base/20 in whole rounds: pistol 12, bow at level 3 15 + 30/20 = 16.
		Assert.Equal("lv.1", Label("LblLevel#1"));
		Assert.Equal("12", Label("LblBullet#1"));
		Assert.Equal("lv.3", Label("LblLevel#2"));
		Assert.Equal("16", Label("LblBullet#2"));
		Assert.NotNull(Host.Find("Slot2"));
		Assert.Null(Host.Find("Slot3"));
		Color filter = Util.HexToColor(ColorFilterDataTemp.COLOR_FILTER[3]);
		foreach (UITexture layer in BackgroundManager.Instance.layers)
			Assert.Equal(new[] { filter.r, filter.g, filter.b }, new[] { layer.color.r, layer.color.g, layer.color.b });
	}

	[Fact]
	public void Player_RunsJumpsRushesStopsAtEdge_AimsShootsReloadsAndSwitches()
	{
		SaveManager.MyProfile.ListUnlockWeapon = new[] { 1, 1, -1, -1, -1, -1, -1, -1 };
		SaveManager.MyProfile.ListActiveWeapon = new[] { 0, 1, -1, -1, -1 };
		Play(1);
		Camera camera = GameManager.Instance.gameCamera;
		Transform body = Player.transform;

		// Without input the player runs in to the start line (x -20) and stops there.
		Host.Frames(150);
		Assert.InRange(body.position.x, -20f, -18f);
		Assert.Equal(ActionType.IDLE, Player.CurrentActionType);

		// The stick right runs him forward; the camera keeps 15 units ahead.
		float x = body.position.x;
		Host.Joystick(1, 0);
		Host.Frames(60);
		Assert.Equal(ActionType.RUN_FORWARD, Player.CurrentActionType);
		Assert.True(body.position.x > x + 5);
		Assert.Equal(body.position.x + 15, camera.transform.position.x, 2);

		// A rush doubles the pace for a moment.
		float pace = body.position.x - x;
		x = body.position.x;
		Assert.True(Host.Click("BtnRush"));
		Host.Frames(10);
		Assert.Equal(ActionType.RUSH, Player.CurrentActionType);
		Assert.True(Player.RushEffect.activeSelf);
		Assert.True(body.position.x - x > pace / 60 * 10 * 1.5f);
		Host.Frames(30);

		// The stick left back-pedals (facing right) until the left edge of the view, where he idles.
		Host.Joystick(-1, 0);
		Host.Frames(30);
		Assert.Equal(ActionType.RUN_BACK, Player.CurrentActionType);
		Assert.Equal(0f, body.localEulerAngles.y);
		Host.Frames(600);
		Assert.Equal(ActionType.IDLE, Player.CurrentActionType);
		Assert.InRange(camera.WorldToScreenPoint(body.position).x, 0f, 20f);

		// The stick up jumps; he comes down again.
		Host.Joystick(0, 1);
		Host.Frames(20);
		Assert.Equal(ActionType.JUMP_START, Player.CurrentActionType);
		Assert.True(body.position.y > 8);
		Host.Joystick(0, 0);
		Host.Frames(120);
		Assert.Equal(2f, body.position.y, 1);

		// A tap behind him turns him round and shoots there; the target mark shows the spot.
		Vector3 spot = camera.ScreenToWorldPoint(new Vector3(5, 300, 0));
		Host.Tap(5, 300);
		Assert.Equal(180f, body.localEulerAngles.y);
		Assert.Equal(11, Player.CurrentWeapon.BulletCurrent);
		Assert.True(Player.mTarget.activeSelf);
		Assert.Equal(spot.x, Player.mTarget.transform.position.x, 2);

		// Ahead, until the clip is empty; the next tap warns, on the player and in the HUD slot.
		for (int i = 0; i < 40 && Player.CurrentWeapon.BulletCurrent > 0; i++)
		{
			Host.Tap(900, 300);
			Host.Frames(10);
		}
		Assert.Equal(0f, body.localEulerAngles.y);
		Assert.Equal(0, Player.CurrentWeapon.BulletCurrent);
		Host.Frames(30);
		Host.Tap(900, 300);
		Assert.True(Player.ReloadWarningEffect.activeSelf);
		Assert.True(HUDManager.Instance.ReloadWarning[0].activeSelf);

		// The reload button refills the clip after the pistol's reload time.
		Assert.True(Host.Click("BtnReload"));
		Assert.True(Player.CurrentWeapon.IsReloading);
		Assert.False(HUDManager.Instance.ReloadWarning[0].activeSelf);
		Host.Frames(GameSeconds(Player.CurrentWeapon.ReloadTime) + 2);
		Assert.Equal(Player.CurrentWeapon.BulletMax, Player.CurrentWeapon.BulletCurrent);

		// Slot 2 puts the bow in hand.
		Assert.True(Host.Click("Slot2"));
		Assert.Equal(WeaponType.BOW, Player.CurrentWeapon.CurrentWeaponType);
		Assert.Equal("Slot2", Host.Find("Selected").transform.parent.name);
	}

	[Fact]
	public void Hud_ShowsHpAlertBulletsDistanceKillsCoins_AndPauses()
	{
		Play(150);
		HUDManager hud = HUDManager.Instance;

		// 150 HP less 125 leaves 25, at most 30: the bar shows a sixth and the dying alert pulses.
		Player.GetHit(125);
		Assert.Equal(25f / 150, hud.HpBar.fillAmount, 3);
		Assert.NotNull(Host.Find("DyingCover"));
		// Half the max HP back: 100 of 150, above the alert.
		Player.RecoveryHp(50);
		Assert.Equal(100f / 150, hud.HpBar.fillAmount, 3);
		Assert.True(hud.HpUpEffect.activeSelf);
		Assert.Null(Host.Find("DyingCover"));

		// One shot of twelve: 11 left, the slot's cover a twelfth spent.
		Host.Tap(900, 300);
		Assert.Equal("11", Label("LblBullet"));
		Assert.Equal(1f / 12, hud.Gun[0].fillAmount, 3);

		// Metres are the furthest x over 10; counters with thousands separators.
		Host.Joystick(1, 0);
		Host.Frames(300);
		GameManager.Instance.CountEnemyKilled = 1234;
		GameManager.Instance.Money = 56789;
		Host.Frames(1);
		Assert.Equal((int)(Player.transform.position.x / 10) + "m", Label("TxtDistance"));
		Assert.Equal("1,234", Label("TxtKillNumber"));
		Assert.Equal("56,789", Label("TxtCoin"));

		// Escape pauses: time stands still until Continue.
		Host.Press(KeyCode.Escape);
		Assert.Equal(LocalizationManager.Instance.TextInGame.pause_uc, Label("LblPauseTitle"));
		Assert.Equal(0f, Time.timeScale);
		float x = Player.transform.position.x;
		Host.Frames(30);
		Assert.Equal(x, Player.transform.position.x);
		Assert.True(Host.Click("BtnContinue"));
		Assert.Equal(PlayScale, Time.timeScale);
		Assert.Null(Host.Find("PanelPause"));
		Host.Frames(30);
		Assert.True(Player.transform.position.x > x);

		// Paused by the button, Quit goes back to the menu.
		Assert.True(Host.Click("BtnPause"));
		Assert.True(Host.Click("BtnPauseQuit"));
		Host.Frames(2);
		Assert.NotNull(Host.Find("MenuScreen"));
		Assert.False(GameManager.Instance.IsPlay);
	}

	[Fact]
	public void GameOver_SavesBestPostsScore_ShowsResult_RetriesAndQuits()
	{
		SignIn("7", "1", "Ann", 50);
		SaveManager.MyProfile.Score = 2;
		SaveManager.MyProfile.Money = 100;
		OpenMenu();
		Assert.True(Host.Click("BtnLoginFB"));
		Assert.True(FB.IsLoggedIn);
		Play(1);
		Host.Joystick(1, 0);
		Host.Frames(400);
		GameManager.Instance.CountEnemyKilled = 3;
		GameManager.Instance.Money = 40;
		Host.Frames(1);
		int distance = GameManager.Instance.GetDistance();
		Assert.True(distance > 2);

		// The result waits 1.5 s of game time at the dying pace of 0.4.
		Player.GetHit(1000);
		Host.Frames(Mathf.CeilToInt(1.5f / 0.4f / Host.FrameTime) + 4);
		Assert.Equal(distance, SaveManager.MyProfile.Score);
		Assert.Contains("\"id\": \"7\"", File.ReadAllText(Path.Combine(Folder, "scores.json")));
		Assert.Contains("\"score\": " + distance, File.ReadAllText(Path.Combine(Folder, "scores.json")));
		Assert.Equal(distance + "m", Label("lblDistanceValue"));
		Assert.Equal("3", Label("lblKillValue"));
		Assert.Equal("40", Label("lblCoinValue"));
		Assert.Equal(140, SaveManager.MyProfile.Money);
		Assert.Equal(3, SaveManager.MyProfile.CountKilledEnemy);

		// Retry: a new run at once, without the menu.
		Assert.True(Host.Click("BtnRetry"));
		Host.Frames(2);
		Assert.Null(Host.Find("MenuScreen"));
		Assert.Null(Host.Find("Result"));
		Assert.True(GameManager.Instance.IsPlay);
		Assert.Equal(150f, Player.CurrentHp);
		Assert.Equal("0m", Label("TxtDistance"));

		// A shorter run keeps the best distance.
		Player.GetHit(1000);
		Host.Frames(Mathf.CeilToInt(1.5f / 0.4f / Host.FrameTime) + 4);
		Assert.Equal(distance, SaveManager.MyProfile.Score);
		Assert.True(Host.Click("BtnResultQuit"));
		Host.Frames(2);
		Assert.Equal(distance + "m", Label("LbDistance"));
	}

	/// <summary>
	/// A manual reload spends the gauge at once (label 0, cover full) and the cover runs back to
	/// empty in the weapon's reload time, base - (level-1)*base/40 rounded to 0.1 (bow at level 11:
	/// 3 - 0.75 = 2.25, 2.2); then BulletReset refills the clip.
	/// </summary>
	[Theory]
	[InlineData(1, 11, 2.2f)]
	public void ReloadGauge_RunsDownInReloadTime_ThenRefills(int slot, int bowLevel, float reloadTime)
	{
		SaveManager.MyProfile.ListUnlockWeapon = new[] { 1, 1, -1, -1, -1, -1, -1, -1 };
		SaveManager.MyProfile.ListActiveWeapon = new[] { 0, 1, -1, -1, -1 };
		SaveManager.MyProfile.SetLevel(bowLevel, WeaponType.BOW);
		Play(150);
		Assert.True(Host.Click("Slot" + (slot + 1)));
		Host.Frames(30);
		Host.Tap(900, 300);
		Host.Frames(30);
		WeaponBase weapon = Player.CurrentWeapon;
		Assert.Equal(weapon.BulletMax - 1, weapon.BulletCurrent);
		UISprite gauge = HUDManager.Instance.Gun[slot];

		Assert.True(Host.Click("BtnReload"));
		Assert.Equal("0", Host.Find("LblBullet#" + (slot + 1)).GetComponent<UILabel>().text);
		Assert.Equal(1f, gauge.fillAmount);
		Host.Frames(GameSeconds(reloadTime * 0.9f));
		Assert.InRange(gauge.fillAmount, 0.01f, 0.5f);
		Assert.True(weapon.IsReloading);
		Host.Frames(GameSeconds(reloadTime * 0.1f) + 2);
		Assert.Equal(0f, gauge.fillAmount);
		Assert.False(weapon.IsReloading);
		Assert.Equal(weapon.BulletMax, weapon.BulletCurrent);
		Assert.Equal(weapon.BulletMax.ToString(), Host.Find("LblBullet#" + (slot + 1)).GetComponent<UILabel>().text);
		Assert.Empty(HUDManager.Instance.mReloadList);
	}

	/// <summary>
	/// The aim for a thrown shot: only x and y count, the direction is 45 degrees up towards the
	/// target, the speed sqrt(g*distance) for a level target, so the arc comes down on it:
	/// flight time 2*vy/g, covering vx times that.
	/// </summary>
	[Theory]
	[InlineData(5, 2, 0, -25, 2, 3)]
	public void BallisticVel_AimsAt45Degrees_AndLandsOnALevelTarget(float x, float y, float z, float tx, float ty, float tz)
	{
		GameSetup.Register();
		float g = Physics.gravity.magnitude;
		Vector3 v = Util.BallisticVel(new Vector3(tx, ty, tz), new Vector3(x, y, z));
		float distance = Mathf.Abs(tx - x);
		Assert.Equal(0f, v.z);
		Assert.Equal(tx > x, v.x > 0);
		Assert.Equal(Mathf.Abs(v.x), v.y, 3);
		Assert.Equal(Mathf.Sqrt(g * distance), v.magnitude, 3);
		Assert.Equal(tx - x, v.x * 2 * v.y / g, 3);
	}
}
