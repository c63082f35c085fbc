/*
 * Controls the game scene's top-level UI. It exposes itself as a static Instance, shows the menu
 * with time frozen or starts play at once depending on AudioManager.IsStartGame, and handles the
 * Escape key according to the current screen type.
 */
using UnityEngine;

public class UIManager : MonoBehaviour {
	public MenuScreen menuScreen;

	public HUDManager hudManager;
	
	public  static UIManager Instance { get; private set; }
	
	public ExitDialog exitDialog;

	public SelectWeaponManager selectWeaponManager;

	void Awake() {
		Instance = this;
		ResourceManager.CurrentLevelName ="GameScene";
	}
	
	void Start() {

		// IsStartGame is cleared after use, so only the load that set it skips the menu.
		if (!AudioManager.Instance.IsStartGame) {
			menuScreen.gameObject.SetActive(true);

			hudManager.ChangeTimeScale(0f);
		}
		else {

			AudioManager.Instance.IsStartGame = false;
			menuScreen.StartGame();
			if(MapManager.Instance != null)
			{
				MapManager.Instance.InitData();
			}
			
		}
		if (AdManager.Instance != null) {
			AdManager.Instance.HideAds();
		}
	}
	
	private void HideBannerAd()
	{
		if (!SaveManager.MyDevice.IsRootedDevice) {
			DirectTap.Instance.DismissIcon();	
		}
	}

	float elapseTime = 0f;
	
	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {
			switch (Util.CurrentScreenType) {
			case ScreenType.CUT_SCREEN:
			case ScreenType.TITLE_SCREEN:
			case ScreenType.RANKING_SCREEN:
				
				exitDialog.Init ();
				break;
			case ScreenType.PLAYGAME_SCREEN:
				HUDManager.Instance.Pause();
				break;
			default:
				exitDialog.Init ();
				break;
			}
			
		}
		// This counts frames rather than time: about 200 Update calls pass between each
		// HideBannerAd call.
		if (elapseTime < 2) {
			elapseTime += 0.01f;
			
		} else {
			
			HideBannerAd();
			
			elapseTime = 0;
		}
	}

	//for compatible Navigation Bar
	void OnApplicationPause(bool pauseStatus)
	{
		HideSoftkey.DisableNavUI();
	}
}
