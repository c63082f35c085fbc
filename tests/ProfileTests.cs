// The saved profile and settings and the four languages.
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
		// The shop: the sniper (card 4) at level 4 in slot 2; the bow owned, so the shotgun is the first for sale.
		Host.Click("BtnCustomize");
		Host.Frames(1);
		Assert.Equal(new[] { "4", "2", "6,000" }, new[] { "LblLevelNumber#4", "LblWeaponNumberSelect#2", "LblPrice" }.Select(Label));
		Host.Click("BtnDone");
		Host.Click("BtnSetting");
		Assert.True(Host.Find("8").GetComponent<UIToggle>().value);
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
		JObject texts = JObject.Parse(File.ReadAllText(Path.Combine(Engine.ResourcesPath, "Languages", file + ".json")));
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
