/*
 * Fills the game-over result screen. On start it copies the distance, kill and coin texts already
 * shown by the HUD singleton into its own value labels, sets the localized titles, then decides
 * whether to show an interstitial ad. That choice depends on the shared static
 * AdManager.countFinishLevel counter, the runtime platform, the rooted-device flag and the current
 * language.
 */
using UnityEngine;

public class ResultManager : MonoBehaviour {
    public UILabel lbGameOverTitle;
    public UILabel lbDistanceTitle;
    public UILabel lbKillValue;
    public UILabel lbMoneyTitle;
    public UILabel lbTryHarder;
    public UILabel lbQuit;
    public UILabel lbRetry;
    public UILabel lblDistanceValue;
    public UILabel lblKillValue;
    public UILabel lblCoinValue;

    void Start() {
        lblDistanceValue.text = HUDManager.Instance.TxtDistance.text;
        lblKillValue.text = HUDManager.Instance.TxtKillNumber.text;
        lblCoinValue.text = HUDManager.Instance.TxtCoin.text;
        SetLocalText();
        showAd();
    }

    private void SetLocalText() {
        lbGameOverTitle.text = LocalizationManager.Instance.TextInGame.game_over_uc;
        lbDistanceTitle.text = LocalizationManager.Instance.TextInGame.distance;
        lbKillValue.text = LocalizationManager.Instance.TextInGame.kill;
        lbMoneyTitle.text = LocalizationManager.Instance.TextInGame.money;
        lbTryHarder.text = LocalizationManager.Instance.TextInGame.try_harder;
        lbQuit.text = LocalizationManager.Instance.TextInGame.quit_uc;
        lbRetry.text = LocalizationManager.Instance.TextInGame.retry_uc;
    }

    private void showAd() {
        // With the counter at 0 this bumps it to 1, so the next check passes. On an Android build
        // or a non-Japanese iPhone build the ad is then shown and the counter goes back to 0,
        // giving one ad per result screen. In the editor the counter stays at 1.
        if(AdManager.countFinishLevel < 1)
        {
            AdManager.countFinishLevel ++;
        }
        if(AdManager.countFinishLevel == 1)
        {
            if(Application.platform == RuntimePlatform.Android && !Application.isEditor){
                if(SaveManager.MyDevice.IsRootedDevice){
                    AdManager.Instance.ShowAds(AdManager.TypeAd.AdmobInterstitialAd);
                }else{
                    AdManager.Instance.ShowAds(AdManager.TypeAd.DirectTapFullScreenAd);
                }
                AdManager.countFinishLevel = 0;
            }
            if(Application.platform == RuntimePlatform.IPhonePlayer && !Application.isEditor && LocalizationManager.Instance.GetCurrentLanguage() != LanguageType.JAPANESE)
            {
                AdManager.Instance.ShowAds(AdManager.TypeAd.AdmobInterstitialAd);
                AdManager.countFinishLevel = 0;
            }
        }
        
        // This check sits outside the counter test, so a Japanese-language iPhone build shows this
        // ad every time and never resets the counter.
        if(Application.platform == RuntimePlatform.IPhonePlayer && !Application.isEditor && LocalizationManager.Instance.GetCurrentLanguage() == LanguageType.JAPANESE)
        {
            AdManager.Instance.ShowAds(AdManager.TypeAd.AppbankInterstitialAd);
        }
         
    }

}
