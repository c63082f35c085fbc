/*
 * Runs the title scene: it applies the saved language, colour and volumes, optionally starts a
 * Facebook scores request, and begins loading GameScene in the background with activation held
 * back. Update reveals the start control once loading reaches 90%; when Facebook use is allowed,
 * it also waits until scores have arrived or 10 seconds of request time have passed. StartGame
 * then releases the held load after a short delay. The settings methods edit working copies of the
 * colour and volumes, which SaveSettingGame commits.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;
public class TopSceneManager : MonoBehaviour
{
	private AsyncOperation sceneLoadingOperation;
	/// <summary>
	/// Counts seconds spent while the Facebook action is GetListScores; Update stops waiting for
	/// scores after 10.
	/// </summary>
	private float elapsedTimeRequestRanking;
	public UILabel lbExitTitle;
	public UILabel lbDoYouExit;
	public UILabel lbCancel;
	public UILabel lbQuit;
	
	public UILabel lbVersion;
	public UILabel lbCoppyright;
	public UISlider mSoundFX;

	public UISlider mSoundMusic;
	public UIToggle toggle;
	public UI2DSprite background;
	public ExitDialog mPanelExit;
	public GameObject start;
	public UILabel lbInfo;
	private string loadingText;
	
	private Color mColor = Color.white;
	private float mVolumeEffect = 1;
	private float mVolumeMusic =1;
	void Awake ()
	{
		ResourceManager.CurrentLevelName ="TopScene";
	}
	void Start ()
	{
		LanguageType languageType = LocalizationManager.Instance.GetCurrentLanguage ();
		// Japanese, Chinese and Vietnamese are kept as they are; any other language falls back to
		// English.
		switch (languageType) {
		case LanguageType.JAPANESE:
			LocalizationManager.Instance.SetLocalTextInGame(LanguageType.JAPANESE);
			break;
		case LanguageType.CHINESE:
			LocalizationManager.Instance.SetLocalTextInGame(LanguageType.CHINESE);
			break;
		case LanguageType.VIETNAMESE:
			LocalizationManager.Instance.SetLocalTextInGame(LanguageType.VIETNAMESE);
			break;
		case LanguageType.ENGLISH:
			LocalizationManager.Instance.SetLocalTextInGame(LanguageType.ENGLISH);
			break;
		default:
			LocalizationManager.Instance.SetLocalTextInGame(LanguageType.ENGLISH);
			break;
		}

		Time.timeScale = 1;

		mColor = Util.CurrentColor;
		background.color = mColor;

		ChangeVolumeMusic (SaveManager.MySettings.VolumeMusic);
		
		// Passing false skips the preview shot sound, so opening the scene makes no test sound.
		ChangeVolumeEffect (SaveManager.MySettings.VolumeEffect, false);

		if (SaveManager.MyProfile.AllowLogUseFB) {
			if (!FB.IsInitialized) {
				FacebookManager.Instance.Init ();
			} else if (!FB.IsLoggedIn) {
				FacebookManager.Instance.LoginFB (FacebookManager.TypeAction.GetListScores);
			} else {
				FacebookManager.Instance.GetPermissions (FacebookManager.TypeAction.GetListScores);
			}

			elapsedTimeRequestRanking = 0;
		}
		
		SetLocalText ();

		StartCoroutine (LoadLevelAsync ());
		if (AdManager.Instance != null) {
			AdManager.Instance.InitAd();		
		}
		GoogleAnalyticsV3.instance.LogScreen ("Title");
		Util.CurrentScreenType = ScreenType.TITLE_SCREEN;
	}
	
	private void SetLocalText ()
	{
		loadingText = LocalizationManager.Instance.TextInGame.loading;
	}

	public void InitSetting(){
		mColor = Util.CurrentColor;
		ChangeVolumeEffect (SaveManager.MySettings.VolumeEffect,true);
		ChangeVolumeMusic (SaveManager.MySettings.VolumeMusic);
		
		// Toggles are named by their 1-based colour index, so a toggle named "3" maps to
		// COLOR_FILTER[2]; the first toggle whose colour equals the current colour is switched on.
		for (int i = 0; i < UIToggle.list.size; i++) {
			int id = int.Parse(UIToggle.list[i].gameObject.name) ;
			if(Util.HexToColor(ColorFilterDataTemp.COLOR_FILTER[id-1]).Equals(mColor)){
				
				UIToggle.list[i].value =true;

				break;
			}
		}
		
		mSoundFX.value = mVolumeEffect;
		mSoundMusic.value = mVolumeMusic;
		
	}
	
	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {
			ShowDialogExit();
		}
		if (!SaveManager.MyProfile.AllowLogUseFB) {
			
			// Unity holds progress at 0.9 while allowSceneActivation is false, so reaching this
			// value means the scene is loaded and waiting.
			if (sceneLoadingOperation.progress >= .9f) {
				lbInfo.gameObject.SetActive (false);
				start.SetActive (true);
			}
		} else {
			
			if (sceneLoadingOperation.progress >= .9f) { 
				if (SaveManager.ListScore.Count > 0 || elapsedTimeRequestRanking > 10f) {
					lbInfo.gameObject.SetActive (false);
					start.SetActive (true);
					FacebookManager.Instance.CurrentTypeAction = FacebookManager.TypeAction.NoAction;
					return;
				}
			}
			// Time only accrues while the scores request is still the current action.
			if (FacebookManager.Instance.CurrentTypeAction == FacebookManager.TypeAction.GetListScores) {
				elapsedTimeRequestRanking += Time.deltaTime;
			}
		}
	}

	public void StartGame ()
	{
		if(start.activeSelf){
			
			if (AdManager.Instance != null) {
				AdManager.Instance.HideAds ();
			}
		AudioManager.Instance.PlayEffectSound (SoundEffectType.START_GAME);
		StartCoroutine (Go ());
		}
	}
	
	private IEnumerator Go ()
	{
		// Activation happens half a second after the start sound is triggered.
		yield return new WaitForSeconds (0.5f);
		PlaylistController.Instances[1].StopPlaylist (false);
		sceneLoadingOperation.allowSceneActivation = true;
	}
	
	private IEnumerator LoadLevelAsync ()
	{
		sceneLoadingOperation = Application.LoadLevelAsync ("GameScene");
		sceneLoadingOperation.allowSceneActivation = false;

		// Shows the percentage as a whole number; for example, progress 0.456 reads as "45%".
		while (!sceneLoadingOperation.isDone && sceneLoadingOperation.progress < .9f) {
			lbInfo.text = loadingText + " " + ((int)(sceneLoadingOperation.progress * 100)) + "%";
			yield return new WaitForEndOfFrame ();
		}
		
	}

	/// <summary>
	/// colorBase is a 1-based index string. The colour is only previewed on the background until
	/// SaveSettingGame stores it in Util.CurrentColor.
	/// </summary>
	public void ChangeColor (string colorBase)
	{
		mColor = Util.HexToColor(ColorFilterDataTemp.COLOR_FILTER[int.Parse(colorBase)-1]);
		
		background.color = mColor;
	}
	public void ResetSettings(){
		// Clears every PlayerPrefs key, then InitSetting reloads the colour and volumes from
		// SaveManager and Util.
		PlayerPrefs.DeleteAll();
		InitSetting();
	}
	
	public void ResetColor(){

		mColor = Util.CurrentColor;
		background.color = mColor;

	}

	public void ChangeVolumeEffect (float value,bool sound = true)
	{
		
		MasterAudio.GrabBusByName ("Shot").volume = value;
		if(sound){
		MasterAudio.PlaySound("pistol_shot");
		}
		mVolumeEffect = value;
	}
	
	public void ChangeVolumeMusic (float value)
	{
		MasterAudio.PlaylistMasterVolume = value;
		mVolumeMusic = value;
	}
	
	private void ShowDialogExit ()
	{
		mPanelExit.Init();
	}

	public void SaveSettingGame ()
	{
		Util.CurrentColor = mColor;
		
		SaveManager.MySettings.VolumeEffect = mVolumeEffect;
		SaveManager.MySettings.VolumeMusic = mVolumeMusic;
	}
	
	public void LoadRanking(){
	}

	//for compatible Navigation Bar
	void OnApplicationPause(bool pauseStatus)
	{
		HideSoftkey.DisableNavUI();
	}
}
