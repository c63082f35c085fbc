/*
 * Drives the ranking menu screen. On Start it stops the second playlist, builds the ranking table,
 * writes the saved profile's distance, kill and money totals with localized titles, and logs the
 * screen. Its click handlers pass control to the weapon selection HUD, the settings dialog, the
 * Facebook login or the gameplay scene. StartGame hides this screen and switches on the game
 * systems. UpdateMoney plays a scale effect and counts the money label from an old total up to a
 * new one over several frames.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;
using System.Globalization;

public class MenuScreen : MonoBehaviour 
{
    #region Variables
    public RankingTable rankingTable;
    public UILabel LbDistance;
    public UILabel LbKill;
    public UILabel LbMoney;
    public UILabel LbSessionMoney;

    public UILabel LbDistanceTitle;
    public UILabel LbKillTitle;
    public UILabel LbSessionMoneyTitle;

    public UILabel LbCustomize;
    public UILabel LbBestRecord;

    public UILabel lbRankingTitle;
    public UILabel LblTutorial_title;
    public UILabel lblLoginFbInfo;

    public SettingDialog settingDialog;

    public TweenScale moneyEffect;
    #endregion
    #region Implement
    #region Void Function
    void Start()
    {
        PlaylistController.Instances[1].StopPlaylist(false);
        //clone rankingplayer and init rankingtable
        rankingTable.Init();

        // "N0" with the invariant culture adds comma thousands separators and no decimals, so a
        // score of 12345 shows as "12,345m".
        LbDistance.text = SaveManager.MyProfile.Score.ToString("N0",CultureInfo.InvariantCulture)+"m";

        LbKill.text = SaveManager.MyProfile.CountKilledEnemy.ToString("N0", CultureInfo.InvariantCulture);
        
        LbMoney.text = SaveManager.MyProfile.Money.ToString("N0", CultureInfo.InvariantCulture);
       
        LbSessionMoney.text = SaveManager.MyProfile.SessionMoney.ToString("N0", CultureInfo.InvariantCulture);
        SetLocalText();
        GoogleAnalyticsV3.instance.LogScreen("Ranking");
		Util.CurrentScreenType = ScreenType.RANKING_SCREEN;
		
    }

    private void SetLocalText()
    {
        lbRankingTitle.text = LocalizationManager.Instance.TextInGame.ranking;
        LbDistanceTitle.text = LocalizationManager.Instance.TextInGame.distance;
        LbKillTitle.text = LocalizationManager.Instance.TextInGame.kill;
        LbSessionMoneyTitle.text = LocalizationManager.Instance.TextInGame.money;
        LbCustomize.text = LocalizationManager.Instance.TextInGame.customize_weapon_uc;
        LbBestRecord.text = LocalizationManager.Instance.TextInGame.my_best_record_uc;
        LblTutorial_title.text = LocalizationManager.Instance.TextInGame.btnTutorial_title;
        lblLoginFbInfo.text = LocalizationManager.Instance.TextInGame.loginFbInfo;
    }
    /// <summary>
    /// Runs each time the screen is shown again, so the money label picks up money earned since
    /// Start.
    /// </summary>
    void OnEnable()
    {
        LbMoney.text = SaveManager.MyProfile.Money.ToString("N0", CultureInfo.InvariantCulture);
    }
    void Update()
    {
      
    }

    #endregion
    #region Click Event
    public void ShowSelectWeapon()
    {
        UIManager.Instance.hudManager.ShowSelectWeapon();
        this.gameObject.SetActive(false);
    }
    //goto gameplay scene
    public void StartGame()
    {
        HideSoftkey.DisableNavUI();
        this.gameObject.SetActive(false);
        HUDManager.Instance.ChangeTimeScale(1);
        GameManager.Instance.gameObject.SetActive(true);
        // The player's weapon list is built before play starts. Playlist 0 is restarted and
        // playlist 1 switches to its BGM clip.
        CharacterManager.Instance.player.InitListWeapon();
        PlaylistController.Instances[0].RestartPlaylist();
        PlaylistController.Instances[1].TriggerPlaylistClip("BGM");
        GameManager.Instance.IsPlay = true;
        BackgroundManager.Instance.SetColor();
        GoogleAnalyticsV3.instance.LogScreen("PlayGame");
		Util.CurrentScreenType = ScreenType.PLAYGAME_SCREEN;
    }
    //login the facebook
    public void LogInFB()
    {
        FacebookManager.Instance.Init();
    }
    //Open setting dialog
    public void OpenSettingDialog()
    {
        settingDialog.gameObject.SetActive(true);
        settingDialog.Init();
    }

    public void RefreshRanking()
    {
        rankingTable.RefreshRanking();
    }

    public void ResetSettings()
    {
        // Clears every PlayerPrefs key, not only the settings, then runs Init again so the dialog
        // shows the values read from SaveManager.MySettings.
        PlayerPrefs.DeleteAll();
        settingDialog.Init();
    }
    
    #endregion



    public void ShowScore()
    {
        LbDistance.text = SaveManager.MyProfile.Score.ToString("N0", CultureInfo.InvariantCulture) + "m";
    }

    public void UpdateMoney(int oldMoney, int newMoney)
    {
        // The scale tween is rewound before it plays, so it starts over on each call.
        moneyEffect.enabled = true;
        moneyEffect.ResetToBeginning();
        moneyEffect.Play();
        StartCoroutine(IEUpdateMoney(oldMoney, newMoney));
    }

    IEnumerator IEUpdateMoney(int oldMoney, int newMoney)
    {       
        // Counts up in steps of 200, one step per frame. For example, 1000 to 1450 shows 1,200 and
        // 1,400, then the final 1,450. If newMoney is less than oldMoney + 200, the loop is
        // skipped and only the final value is written.
        while(oldMoney + 200 <= newMoney)
        {
            oldMoney += 200;
            LbMoney.text = oldMoney.ToString("N0", CultureInfo.InvariantCulture);
            Debug.Log(LbMoney.text);
            yield return new WaitForEndOfFrame();
        }
        LbMoney.text = newMoney.ToString("N0",CultureInfo.InvariantCulture);
    }
    #endregion
}
