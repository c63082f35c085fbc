// The title screen and the rules it rests on: the Escape routing by screen type and
// Util.HexToColor.
using System;
using System.IO;
using System.Linq;
using DarkTonic.MasterAudio;
using UnityEngine;
using Xunit;

public class TitleTests : GameTest
{
	static Color Filter(int toggle)
	{
		return Util.HexToColor(ColorFilterDataTemp.COLOR_FILTER[toggle - 1]);
	}

	static Color TitleBackground()
	{
		return Host.Find("Background").GetComponent<UI2DSprite>().color;
	}

	[Fact]
	public void TitleAppliesSavedSettingsLoadsGameSceneAndStarts()
	{
		SaveManager.MySettings.ColorFilter = Filter(4);
		SaveManager.MySettings.VolumeEffect = 0.25f;
		SaveManager.MySettings.VolumeMusic = 0.5f;
		Host.Start();
		Assert.Equal(Filter(4), TitleBackground());
		Assert.Equal(0.25f, MasterAudio.GrabBusByName("Shot").volume);
		Assert.Equal(0.5f, MasterAudio.PlaylistMasterVolume);
		// Each frame shows "<loading> N%" with the progress so far; start waits for 90 %.
		Assert.Equal(Texts.loading + " 0%", Label("lbInfo"));
		Host.Frames(3);
		Assert.Equal(Texts.loading + " 30%", Label("lbInfo"));
		Assert.Null(Host.Find("BtnStart"));

		Host.Frames(6);
		Assert.Null(Host.Find("lbInfo"));
		string output = Output(() => { Host.Click("BtnStart"); Host.Frames(20); });
		Assert.Contains("[audio] play start_game", output);
		// GameScene is activated only after the 0.5 s wait for the sound, with the title music stopped.
		Assert.DoesNotContain("playlist Playlist1 stop", output);
		Assert.Null(Host.Find("MenuScreen"));
		output = Output(() => Host.Frames(20));
		// The title's music stops, then the menu stops its own.
		Assert.Equal(2, output.Split("[audio] playlist Playlist1 stop").Length - 1);
		Assert.NotNull(Host.Find("MenuScreen"));
		Assert.Null(Host.Find("TopSceneManager"));
	}

	[Fact]
	public void TitleWaitsTenSecondsForScoresWhenSignInFails()
	{
		// Facebook is on from an earlier sign-in, but there is no user now: no scores arrive.
		SaveManager.MyProfile.AllowLogUseFB = true;
		// Start waits for scores or for 10 s (600 frames) of the score request.
		Host.Start();
		Host.Frames(590);
		Assert.Null(Host.Find("BtnStart"));
		Host.Frames(20);
		Assert.NotNull(Host.Find("BtnStart"));
	}

	[Fact]
	public void TitleSettingsPreviewOnlySaveStoresAndResetClears()
	{
		Host.Start();
		Host.Frames(1);
		Host.Click("BtnSetting");
		Host.Click("4");
		Assert.Equal(Filter(4), TitleBackground());
		Assert.Contains("[audio] play pistol_shot vol 0.30", Output(() => Host.SetSlider("SliderEffect", 0.3f)));
		Host.SetSlider("SliderMusic", 0.6f);
		Assert.Equal(0.6f, MasterAudio.PlaylistMasterVolume);
		// Cancel drops the colour preview; nothing was saved.
		Host.Click("BtnSettingCancel");
		Assert.Equal(Color.white, TitleBackground());
		Assert.Equal(Color.white, SaveManager.MySettings.ColorFilter);
		Assert.Equal(1f, SaveManager.MySettings.VolumeEffect);
		Assert.Equal(1f, SaveManager.MySettings.VolumeMusic);

		Host.Click("BtnSetting");
		Assert.Equal(1f, Host.Find("SliderMusic").GetComponent<UISlider>().value);
		Host.Click("6");
		Host.SetSlider("SliderEffect", 0.3f);
		Host.SetSlider("SliderMusic", 0.6f);
		Host.Click("BtnSettingOk");
		Assert.Equal(Filter(6), SaveManager.MySettings.ColorFilter);
		Assert.Equal(0.3f, SaveManager.MySettings.VolumeEffect);
		Assert.Equal(0.6f, SaveManager.MySettings.VolumeMusic);

		// Reset deletes every key, the profile's too, and shows the default volumes.
		SaveManager.MyProfile.Money = 500;
		Host.Click("BtnSetting");
		Host.Click("BtnReset");
		Assert.Equal(0, SaveManager.MyProfile.Money);
		Assert.Equal(1f, SaveManager.MySettings.VolumeEffect);
		Assert.Equal(1f, Host.Find("SliderEffect").GetComponent<UISlider>().value);
		Assert.Equal(1f, MasterAudio.PlaylistMasterVolume);
	}

	[Fact]
	public void EscapeOnTitleShowsLocalisedExitDialogAndQuitEnds()
	{
		Host.Start();
		Host.Press(KeyCode.Escape);
		TextGame text = LocalizationManager.Instance.TextInGame;
		Assert.Equal(new[] { text.quit_title_uc, text.do_you_quit, text.cancel_uc, text.ok },
			new[] { "lbExitTitle", "lbDoYouExit", "lbCancel", "lbQuit" }.Select(n => Host.Find(n).GetComponent<UILabel>().text));
		Host.Click("BtnExitCancel");
		Assert.Null(Host.Find("ExitDialog"));
		Assert.False(Engine.QuitRequested);

		Host.Press(KeyCode.Escape);
		Host.Click("BtnExitQuit");
		Assert.True(Engine.QuitRequested);
	}

	/// <summary>
	/// UIManager.Update: in a run Escape pauses; on every other screen type, the default too, it
	/// opens the exit dialog.
	/// </summary>
	[Theory]
	[InlineData(ScreenType.TITLE_SCREEN, false)]
	[InlineData(ScreenType.PLAYGAME_SCREEN, true)]
	[InlineData((ScreenType)4, false)]
	public void EscapeInGameSceneRoutesByScreenType(ScreenType screen, bool pauses)
	{
		OpenMenu();
		Util.CurrentScreenType = screen;
		Host.Press(KeyCode.Escape);
		Assert.Equal(pauses, Host.Find("PanelPause") != null);
		Assert.Equal(!pauses, Host.Find("ExitDialog") != null);
	}

	/// <summary>
	/// "#RRGGBB", any case, each pair a byte of an opaque colour.
	/// </summary>
	[Fact]
	public void HexToColorReadsBytes()
	{
		Assert.Equal((Color)new Color32(10, 11, 1, 255), Util.HexToColor("#0a0B01"));
	}
}
