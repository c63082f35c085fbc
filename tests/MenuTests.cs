// The menu of GameScene: records, ranking, settings and tutorial.
using System.Linq;
using DarkTonic.MasterAudio;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void MenuShowsRecordsAndCountsMoneyUp()
	{
		SaveManager.MyProfile.Score = 12345;
		SaveManager.MyProfile.CountKilledEnemy = 1234;
		SaveManager.MyProfile.Money = 5678;
		SaveManager.MyProfile.SessionMoney = 250;
		OpenMenu();
		// "N0" in the invariant culture: thousands split by commas; the distance in metres.
		Assert.Equal(new[] { "12,345m", "1,234", "5,678", "250" }, new[] { "LbDistance", "LbKill", "LbMoney", "LbSessionMoney" }.Select(Label));
		Assert.Equal(new[] { Texts.distance, Texts.kill, Texts.money, Texts.ranking },
			new[] { "LbDistanceTitle", "LbKillTitle", "LbSessionMoneyTitle", "lbRankingTitle" }.Select(Label));

		// Shown again after the shop, the money is read afresh.
		SaveManager.MyProfile.Money = 9000;
		Host.Click("BtnCustomize");
		Host.Click("BtnDone");
		Assert.Equal("9,000", Label("LbMoney"));

		// Up by 200 a frame while 200 more still fits, then the exact sum: 1000 to 1450.
		MenuScreen menu = UIManager.Instance.menuScreen;
		menu.UpdateMoney(1000, 1450);
		Assert.Equal("1,200", Label("LbMoney"));
		Host.Frames(1);
		Assert.Equal("1,400", Label("LbMoney"));
		Host.Frames(1);
		Assert.Equal("1,450", Label("LbMoney"));

		SaveManager.MyProfile.Score = 20000;
		menu.ShowScore();
		Assert.Equal("20,000m", Label("LbDistance"));
	}

	static RankingPlayerEntity[] Rows()
	{
		BetterList<GameObject> list = RankingTable.Instance.ListRankingPlayer;
		return Enumerable.Range(0, list.size).Select(i => list[i].GetComponent<RankingPlayerEntity>()).ToArray();
	}

	static string Row(RankingPlayerEntity row, string name)
	{
		return row.transform.FindChildByName(name).GetComponent<UILabel>().text;
	}

	[Fact]
	public void RankingPagesByTenMarksTopThreeAndPinsOwnRank()
	{
		// Twelve friends, the player ("me") twelfth with 10 m; the others 100, 90, ... m.
		object[] board = new object[36];
		for (int i = 0; i < 11; i++)
		{
			board[i * 3] = "f" + i;
			board[i * 3 + 1] = "Friend" + i;
			board[i * 3 + 2] = 110 - i * 10;
		}
		board[33] = "me";
		board[34] = "Me";
		board[35] = 5;
		SignIn("me", board);
		OpenMenu();
		string asked = Output(() => Host.Click("BtnLoginFB"));
		Assert.Null(Host.Find("BtnLoginFB"));
		RankingPlayerEntity[] rows = Rows();
		// Each row's and the own rank's picture comes from the service at 100 x 100.
		Assert.Contains("[fb] GET /f3/picture?width=100&height=100", asked);
		Assert.Equal(100, rows[3].Avatar.mainTexture.width);
		// Ten rows and the load-more row; ranks 1 to 3 as sprites rnk_1..3, then numbers.
		Assert.Equal(11, rows.Length);
		for (int i = 0; i < 3; i++)
		{
			Assert.Equal("rnk_" + (i + 1), rows[i].transform.FindChildByName("Number").GetComponent<UISprite>().spriteName);
			Assert.False(rows[i].transform.FindChildByName("LblNumber").gameObject.activeSelf);
		}
		Assert.Equal("4", Row(rows[3], "LblNumber"));
		Assert.Equal("Friend3", Row(rows[3], "lbName"));
		Assert.Equal("80m", Row(rows[3], "lbScore"));
		Assert.True(rows[10].lbLoadMore.gameObject.activeSelf);
		Assert.False(rows[10].content.activeSelf);
		// Own rank outside the top ten is pinned below the list.
		MyRanking mine = RankingTable.Instance.myRanking;
		Assert.True(mine.gameObject.activeSelf);
		Assert.Equal(new[] { "12", "Me", "5m" }, new[] { mine.lbNumber.text, mine.lbName.text, mine.lbScore.text });
		Assert.Equal(100, mine.avatar.mainTexture.height);

		Host.Click("BtnLoadMore");
		rows = Rows();
		Assert.Equal(12, rows.Length);
		Assert.Equal("Me", Row(rows[11], "lbName"));

		Host.Click("BtnRefresh");
		Assert.Equal(11, Rows().Length);
	}

	[Fact]
	public void RankingShowsDisconnectedWithoutUserAndNothingForEmptyBoard()
	{
		OpenMenu();
		Host.Click("BtnLoginFB");
		Assert.Equal(Texts.disconnet_network, Label("LblRankingInfo"));
		Assert.NotNull(Host.Find("BtnLoginFB"));

		SignIn("me");
		Host.Click("BtnLoginFB");
		Assert.Empty(Rows());
		Assert.Null(Host.Find("LblRankingInfo"));
		Assert.Null(Host.Find("MyRanking"));
	}

	[Fact]
	public void MenuSettingsPreviewCancelRevertsOkSaves()
	{
		SaveManager.MySettings.VolumeMusic = 0.8f;
		OpenMenu();
		Host.Click("BtnSetting");
		Assert.Equal(new[] { Texts.setting, Texts.sound_effect, Texts.sound_background, Texts.ok },
			new[] { "lbSettingTitle", "lbSoundFX", "lbBgMusic", "lbOk" }.Select(Label));
		Assert.Equal(0.8f, Host.Find("SliderMusic").GetComponent<UISlider>().value);
		Host.Click("3");
		Host.SetSlider("SliderEffect", 0.2f);
		Host.SetSlider("SliderMusic", 0.7f);
		Assert.Equal(0.2f, MasterAudio.GrabBusByName("Shot").volume);
		Assert.Equal(0.7f, MasterAudio.PlaylistMasterVolume);
		// Cancel puts back the volumes the dialog opened with and saves nothing.
		Host.Click("BtnSettingCancel");
		Assert.Null(Host.Find("SettingDialog"));
		Assert.Equal(1f, MasterAudio.GrabBusByName("Shot").volume);
		Assert.Equal(0.8f, MasterAudio.PlaylistMasterVolume);
		Assert.Equal(Color.white, SaveManager.MySettings.ColorFilter);

		Host.Click("BtnSetting");
		Host.Click("3");
		// Opened a second time, the dialog still previews the effect volume with one shot.
		string shots = Output(() => Host.SetSlider("SliderEffect", 0.2f));
		Assert.Single(shots.Split('\n'), line => line.Contains("play pistol_shot"));
		Host.SetSlider("SliderMusic", 0.7f);
		Host.Click("BtnSettingOk");
		Assert.Null(Host.Find("SettingDialog"));
		Assert.Equal(Util.HexToColor(ColorFilterDataTemp.COLOR_FILTER[2]), SaveManager.MySettings.ColorFilter);
		Assert.Equal(0.2f, SaveManager.MySettings.VolumeEffect);
		Assert.Equal(0.7f, SaveManager.MySettings.VolumeMusic);

		// Reset deletes every key and shows the default volumes again.
		Host.Click("BtnSetting");
		Host.Click("BtnReset");
		Assert.Equal(1f, Host.Find("SliderMusic").GetComponent<UISlider>().value);
	}

	[Fact]
	public void TutorialPagesOnceThenSkips()
	{
		OpenMenu();
		Assert.True(SaveManager.MyProfile.PlayedTutorial);
		Assert.Equal(Texts.tut_title_1, Label("LblTitle"));
		Assert.Equal(Texts.tut_btn_skip, Label("BtnContent"));
		Assert.Null(Host.Find("BtnLeft"));
		string[] titles = { Texts.tut_title_2, Texts.tut_title_3, Texts.tut_title_4, Texts.tut_title_5 };
		string[] contents = { Texts.tut_content_2, Texts.tut_content_3, Texts.tut_content_4, Texts.tut_content_5 };
		for (int i = 0; i < 4; i++)
		{
			Host.Click("BtnRight");
			Assert.Equal(titles[i], Label("LblTitle"));
			Assert.Equal(contents[i], Label("LblContent"));
			Assert.Equal("Tut_" + (i + 2), Host.Find("ImageContent").GetComponent<UISprite>().spriteName);
		}
		// The last page: no right button, "done" on the skip button; back a page gives "skip" again.
		Assert.Null(Host.Find("BtnRight"));
		Assert.Equal(Texts.tut_btn_done, Label("BtnContent"));
		Host.Click("BtnLeft");
		Assert.Equal(Texts.tut_title_4, Label("LblTitle"));
		Assert.Equal(Texts.tut_btn_skip, Label("BtnContent"));
		Host.Click("BtnSkip");
		Assert.Null(Host.Find("TutorialDialog"));
		Assert.Equal(0.55f, Time.timeScale);

		// A second start of the profile goes straight to the menu.
		Engine.Reset();
		OpenMenu();
		Assert.Null(Host.Find("TutorialDialog"));
		Assert.NotNull(Host.Find("BtnPlay"));
	}
}
