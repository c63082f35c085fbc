// Drives the game as a player would, for the console and the tests: starts at the title, runs
// frames and delivers clicks, slider moves, keys, taps and the joystick; ScreenText reads back what
// the scripts put on the screen.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class Host
{
	public const float FrameTime = 1f / 60f;

	public static void Start()
	{
		GameSetup.Register();
		Application.LoadLevel("TopScene");
		Frames(1);
	}

	/// <summary>
	/// Runs n frames; stops early once the game asked to quit.
	/// </summary>
	public static void Frames(int n)
	{
		for (int i = 0; i < n && !Engine.QuitRequested; i++)
			Engine.Step(FrameTime);
	}

	/// <summary>
	/// The active object of that name; "Name#2" is the second one in scene order (the shop's cards
	/// share their names).
	/// </summary>
	public static GameObject Find(string name)
	{
		int index = 1;
		int hash = name.LastIndexOf('#');
		if (hash > 0 && int.TryParse(name.Substring(hash + 1), out index)) name = name.Substring(0, hash);
		foreach (Transform t in Object.FindObjectsOfType<Transform>())
			if (t.name == name && --index == 0) return t.gameObject;
		return null;
	}

	/// <summary>
	/// Clicks the active object of that name, as NGUI does: it gets "OnClick", which its button,
	/// toggle or hook act on. False when there is no such object, or when the menu or the shop lies
	/// over it (the run's HUD under them).
	/// </summary>
	public static bool Click(string name)
	{
		GameObject go = Find(name);
		if (go == null || Covered(go)) return false;
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		return true;
	}

	static bool Covered(GameObject go)
	{
		UIManager ui = UIManager.Instance;
		if (ui == null || !ui.menuScreen.gameObject.activeInHierarchy && !ui.selectWeaponManager.gameObject.activeInHierarchy)
			return false;
		for (Transform t = go.transform; t != null; t = t.parent)
			if (t.GetComponent<HUDManager>() != null) return true;
		return false;
	}

	/// <summary>
	/// Drags the slider to value: press, move, release.
	/// </summary>
	public static bool SetSlider(string name, float value)
	{
		GameObject go = Find(name);
		if (go == null || go.GetComponent<UISlider>() == null) return false;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.GetComponent<UISlider>().value = value;
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		return true;
	}

	public static void Key(KeyCode key, bool held)
	{
		Input.SetKey(key, held);
	}

	/// <summary>
	/// Down for one frame, then up.
	/// </summary>
	public static void Press(KeyCode key)
	{
		Key(key, true);
		Frames(1);
		Key(key, false);
	}

	/// <summary>
	/// A touch at screen pixel (x, y): it begins in one frame and ends in the next. The shooting
	/// area lies under the menu and the dialogs, so the player takes the tap only in a running game.
	/// </summary>
	public static void Tap(float x, float y)
	{
		Input.SetTouches(new Touch { position = new Vector2(x, y), phase = TouchPhase.Began });
		Frames(1);
		Input.SetTouches(new Touch { position = new Vector2(x, y), phase = TouchPhase.Ended });
		if (GameManager.Instance != null && GameManager.Instance.IsPlay && Time.timeScale > 0) Click("ShootArea");
		Frames(1);
		Input.SetTouches();
	}

	/// <summary>
	/// The stick's offset, -1 to 1 on each axis; (0, 0) lets it go.
	/// </summary>
	public static void Joystick(float x, float y)
	{
		foreach (UIJoystick stick in Object.FindObjectsOfType<UIJoystick>())
		{
			stick.position = new Vector2(x, y);
			stick.gameObject.SendMessage(x == 0 && y == 0 ? "OnRelease" : "OnPress", SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// The texts of the active labels, then in a run the player's HP, the bullets of the weapon in
	/// hand and the coins picked up, as the scripts hold them.
	/// </summary>
	public static string ScreenText()
	{
		StringBuilder text = new StringBuilder();
		foreach (UILabel label in Object.FindObjectsOfType<UILabel>())
			if (label.enabled && !string.IsNullOrEmpty(label.text)) text.AppendLine(label.name + ": " + label.text.Replace("\n", " "));
		GameManager game = GameManager.Instance;
		if (game != null && game.gameObject.activeInHierarchy && CharacterManager.Instance != null)
		{
			PlayerEntity_Scripts player = CharacterManager.Instance.player;
			text.AppendLine(string.Format(CultureInfo.InvariantCulture, "HP {0:0.#}/{1:0.#}", player.CurrentHp, player.MaxHP));
			if (player.CurrentWeapon != null)
				text.AppendLine(string.Format("{0} {1}/{2}{3}", player.CurrentWeapon.CurrentWeaponType, player.CurrentWeapon.BulletCurrent,
					player.CurrentWeapon.BulletMax, player.CurrentWeapon.IsReloading ? " reloading" : ""));
			text.AppendLine("coins " + game.Money);
		}
		return text.ToString().TrimEnd();
	}

	/// <summary>
	/// Names of the active objects a click acts on.
	/// </summary>
	public static string Buttons()
	{
		List<string> names = new List<string>();
		foreach (Transform t in Object.FindObjectsOfType<Transform>())
			if (t.GetComponent<UIButtonMessage>() != null || t.GetComponent<UIToggle>() != null || t.GetComponent<Hook>() != null
				|| t.GetComponent<UISlider>() != null)
				names.Add(t.name);
		return string.Join(" ", names);
	}
}
