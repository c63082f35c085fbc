// The saved profile and settings (job 16), the four languages (job 17), and the rules they rest on:
// a new profile's defaults, given back by the settings' Reset, and the fallback to English.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using DarkTonic.MasterAudio;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class ProfileTests : GameTest
{
	/// <summary>
	/// A new start of the program on the same PlayerPrefs file: no objects, and the colour Util
	/// keeps in memory forgotten.
	/// </summary>
	void Restart()
	{
		Engine.Reset();
		typeof(Util).GetField("currentColor", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, Color.white);
		Host.Start();
	}

	[Fact]
	public void ProfileAndSettingsSurviveRestart()
	{
		OpenMenu();
		Host.Click("BtnSetting");
		Host.Click("8");
		Host.SetSlider("SliderEffect", 0.4f);
		Host.SetSlider("SliderMusic", 0.3f);
		Host.Click("BtnSettingOk");
		SaveManager.MyProfile.Money = 3210;
		SaveManager.MyProfile.Score = 4567;
		SaveManager.MyProfile.CountKilledEnemy = 89;
		SaveManager.MyProfile.ListUnlockWeapon = new[] { 1, 1, -1, 1, -1, -1, -1, -1 };
		SaveManager.MyProfile.ListActiveWeapon = new[] { 0, 3, -1, -1, -1 };
		SaveManager.MyProfile.SetLevel(4, WeaponType.SNIPER);

		Restart();
		Color saved = Util.HexToColor(ColorFilterDataTemp.COLOR_FILTER[7]);
		Assert.Equal(saved, Host.Find("Background").GetComponent<UI2DSprite>().color);
		Assert.Equal(0.4f, MasterAudio.GrabBusByName("Shot").volume);
		Assert.Equal(0.3f, MasterAudio.PlaylistMasterVolume);
		Host.Frames(10);
		Host.Click("BtnStart");
		Host.Frames(60);
		// The tutorial was seen in the first session.
		Assert.Null(Host.Find("TutorialDialog"));
		Assert.Equal(new[] { "3,210", "4,567m", "89" }, new[] { "LbMoney", "LbDistance", "LbKill" }.Select(Label));
		Host.Click("BtnSetting");
		Assert.True(Host.Find("8").GetComponent<UIToggle>().value);
		Assert.Equal(new[] { 1, 1, -1, 1, -1, -1, -1, -1 }, SaveManager.MyProfile.ListUnlockWeapon);
		Assert.Equal(new[] { 0, 3, -1, -1, -1 }, SaveManager.MyProfile.ListActiveWeapon);
		Assert.Equal(4, SaveManager.MyProfile.GetLevel(WeaponType.SNIPER));
	}

	/// <summary>
	/// A new profile: no money, records or kills, the pistol alone owned and in the first slot,
	/// every weapon at level 1, tutorial not seen, no Facebook, white and full volumes. The menu's
	/// Reset deletes every key and so gives all of them back.
	/// </summary>
	[Fact]
	public void NewProfileDefaultsComeBackWithReset()
	{
		Action assertDefaults = () =>
		{
			Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { SaveManager.MyProfile.Money, SaveManager.MyProfile.Score,
				SaveManager.MyProfile.CountKilledEnemy, SaveManager.MyProfile.SessionMoney });
			Assert.Equal(new[] { (int)WeaponType.PISTOL, -1, -1, -1, -1 }, SaveManager.MyProfile.ListActiveWeapon);
			Assert.Equal(new[] { 1, -1, -1, -1, -1, -1, -1, -1 }, SaveManager.MyProfile.ListUnlockWeapon);
			Assert.Equal(1, SaveManager.MyProfile.GetLevel(WeaponType.ROCKET));
			Assert.False(SaveManager.MyProfile.PlayedTutorial);
			Assert.False(SaveManager.MyProfile.AllowLogUseFB);
			Assert.Equal(Color.white, SaveManager.MySettings.ColorFilter);
			Assert.Equal(new[] { 1f, 1f }, new[] { SaveManager.MySettings.VolumeEffect, SaveManager.MySettings.VolumeMusic });
		};
		PlayerPrefs.DeleteAll();
		assertDefaults();

		OpenMenu();
		SaveManager.MyProfile.Money = 10;
		SaveManager.MyProfile.Score = 10;
		SaveManager.MyProfile.CountKilledEnemy = 10;
		SaveManager.MyProfile.SessionMoney = 10;
		SaveManager.MyProfile.ListActiveWeapon = new[] { 1, 0, -1, -1, -1 };
		SaveManager.MyProfile.ListUnlockWeapon = new[] { 1, 1, 1, -1, -1, -1, -1, -1 };
		SaveManager.MyProfile.SetLevel(3, WeaponType.ROCKET);
		SaveManager.MyProfile.AllowLogUseFB = true;
		SaveManager.MySettings.ColorFilter = Util.HexToColor(ColorFilterDataTemp.COLOR_FILTER[1]);
		SaveManager.MySettings.VolumeEffect = 0.5f;
		SaveManager.MySettings.VolumeMusic = 0.5f;
		Host.Click("BtnSetting");
		Host.Click("BtnReset");
		assertDefaults();
		Assert.Equal(1f, Host.Find("SliderMusic").GetComponent<UISlider>().value);
	}

	static JObject LanguageFile(string language)
	{
		return JObject.Parse(File.ReadAllText(Path.Combine(Engine.ResourcesPath, "Languages", language + ".json")));
	}

	/// <summary>
	/// The machine's language picks its file; every TextGame field is filled from it, and the title,
	/// menu, tutorial and exit dialog show those texts.
	/// </summary>
	[Theory]
	[InlineData("English", "ENGLISH", "Tutorial_Pre")]
	[InlineData("Japanese", "JAPANESE", "Tutorialjp_Pre")]
	[InlineData("Chinese", "CHINESE", "Tutorialcn_Pre")]
	[InlineData("Vietnamese", "VIETNAMESE", "Tutorialvn_Pre")]
	public void EachLanguageShowsItsOwnTexts(string machine, string file, string tutorialAtlas)
	{
		CheckLanguage(machine, file, tutorialAtlas);
	}

	/// <summary>
	/// A language without texts of its own gets the English ones.
	/// </summary>
	[Fact]
	public void OtherLanguageFallsBackToEnglish()
	{
		CheckLanguage("Unknown", "ENGLISH", "Tutorial_Pre");
	}

	void CheckLanguage(string machine, string file, string tutorialAtlas)
	{
		JObject texts = LanguageFile(file);
		Environment.SetEnvironmentVariable("GAME_LANGUAGE", machine);
		try
		{
			Host.Start();
			foreach (FieldInfo field in typeof(TextGame).GetFields())
			{
				Assert.False(string.IsNullOrEmpty((string)texts[field.Name]), field.Name);
				Assert.Equal((string)texts[field.Name], (string)field.GetValue(LocalizationManager.Instance.TextInGame));
			}
			Assert.Equal(texts["loading"] + " 0%", Label("lbInfo"));
			Host.Frames(10);
			Host.Click("BtnStart");
			Host.Frames(60);
			Assert.Equal((string)texts["distance"], Label("LbDistanceTitle"));
			Assert.Equal((string)texts["tut_title_1"], Label("LblTitle"));
			Assert.Equal(tutorialAtlas, Host.Find("ImageContent").GetComponent<UISprite>().atlas.name);
			Host.Press(KeyCode.Escape);
			Assert.Equal((string)texts["do_you_quit"], Label("lbDoYouExit"));
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_LANGUAGE", null);
		}
	}
}
