/*
 * Runs a five-page tutorial dialog whose page index moves between 0 and 4 with the left and right
 * buttons. Start finds both buttons by name, keeps the dialog shown only when the saved profile
 * has not yet played the tutorial, and draws page 0. ChangeTut fills the title, body text and a
 * sprite from a per-language atlas for one page. RightTut and LeftTut keep the buttons and the
 * skip/done label in step with the index, and each logs the 1-based page to analytics. Re-enabling
 * the dialog resets it to page 0.
 */
using UnityEngine;

public class TutorialDialog : MonoBehaviour {

    public UILabel LblTitleDialog;
    public UILabel LblTitle;
    public UILabel LblContent;
    public UILabel BtnContent;
    public UISprite ImageContent;
    GameObject BtnLeft;
    GameObject BtnRight;

	/// <summary>
	/// Current page, held in 0..4 by the clamps in RightTut and LeftTut.
	/// </summary>
	private int mIndexTut = 0;
	
	// Use this for initialization
	void Start () {
        BtnLeft = Utilizer.FindChildByName(transform, "BtnLeft").gameObject;
        BtnRight = Utilizer.FindChildByName(transform, "BtnRight").gameObject;

        // The flag is set on the first showing, so from then on every later Start hides the
        // dialog.
        if (!SaveManager.MyProfile.PlayedTutorial)
        {
            SaveManager.MyProfile.PlayedTutorial = true;
        }
        else
        {
            // Deactivating does not end Start, so the lines below still set up page 0 for a later
            // enable.
            gameObject.SetActive(false);
        }

        BtnLeft.SetActive(false);

        ChangeTut(0);
	}

    void OnEnable()
    {
        // BtnLeft is only assigned in Start, and Unity runs OnEnable before Start on the first
        // activation, so this check skips the reset that first time.
        if (BtnLeft != null)
        {
            mIndexTut = 0;
            // From index 0, LeftTut steps to -1 and clamps back to 0, which hides the left button,
            // restores the right button and skip label, plays the button sound and logs page 1.
            LeftTut();
        }
    }



    public void RightTut()
    {
        AudioManager.Instance.PlayEffectSound(SoundEffectType.BUTTON_PUSH);
        if (!BtnLeft.activeSelf)
        {
            BtnLeft.SetActive(true);
        }

        mIndexTut++;

        // Page 4 is the last: stepping from 3 to 4 switches the label to done and hides the right
        // button, and any further step stays at 4.
        if (mIndexTut >= 4)
        {
            BtnContent.text = LocalizationManager.Instance.TextInGame.tut_btn_done;
            BtnRight.SetActive(false);
            mIndexTut = 4;
        }

        ChangeTut(mIndexTut);

        // The log uses a 1-based page number, so index 4 is logged as "Tutorial P.5".
        GoogleAnalyticsV3.instance.LogScreen("Tutorial P." + (mIndexTut + 1));
    }

    public void LeftTut()
    {
        AudioManager.Instance.PlayEffectSound(SoundEffectType.BUTTON_PUSH);
        if (!BtnRight.activeSelf)
        {
            BtnContent.text = LocalizationManager.Instance.TextInGame.tut_btn_skip;
            BtnRight.SetActive(true);
        }

        mIndexTut--;

        if (mIndexTut <= 0)
        {
            BtnLeft.SetActive(false);
            mIndexTut = 0;
        }

        ChangeTut(mIndexTut);


        GoogleAnalyticsV3.instance.LogScreen("Tutorial P." + (mIndexTut + 1));
    }

    private void ChangeTut(int index)
    {
        LblTitleDialog.text = LocalizationManager.Instance.TextInGame.tut_title_dialog;
		if (index == 0)
		{
			BtnContent.text = LocalizationManager.Instance.TextInGame.tut_btn_skip;
		}
        GameObject atlasPrefab = null;

        // The atlas is picked again on every page change, so a language switch shows up on the
        // next page; any unlisted language uses the same atlas as English.
        switch (LocalizationManager.Instance.GetCurrentLanguage())
        {
            case LanguageType.ENGLISH:
                atlasPrefab = MyPrefabManager.GetHUDPrefabPath("Tutorial_Pre") as GameObject;
                break;
            case LanguageType.JAPANESE:
                atlasPrefab = MyPrefabManager.GetHUDPrefabPath("Tutorialjp_Pre") as GameObject;
                break;
            case LanguageType.CHINESE:
                atlasPrefab = MyPrefabManager.GetHUDPrefabPath("Tutorialcn_Pre") as GameObject;
                break;
            case LanguageType.VIETNAMESE:
                atlasPrefab = MyPrefabManager.GetHUDPrefabPath("Tutorialvn_Pre") as GameObject;
                break;
            default:
                atlasPrefab = MyPrefabManager.GetHUDPrefabPath("Tutorial_Pre") as GameObject;
                break;
        }

        // Each language's atlas must hold sprites named Tut_1 to Tut_5 for the cases below.
        ImageContent.atlas = atlasPrefab.GetComponent<UIAtlas>();

        // An index outside 0..4 changes only the dialog title and atlas and leaves the page text
        // and sprite as they were.
        switch (index)
        {
            case 0:
                LblTitle.text = LocalizationManager.Instance.TextInGame.tut_title_1;
                LblContent.text = LocalizationManager.Instance.TextInGame.tut_content_1;
                ImageContent.spriteName = "Tut_1";
                break;

            case 1:
                LblTitle.text = LocalizationManager.Instance.TextInGame.tut_title_2;
                LblContent.text = LocalizationManager.Instance.TextInGame.tut_content_2;
                ImageContent.spriteName = "Tut_2";
                break;

            case 2:
                LblTitle.text = LocalizationManager.Instance.TextInGame.tut_title_3;
                LblContent.text = LocalizationManager.Instance.TextInGame.tut_content_3;
                ImageContent.spriteName = "Tut_3";
                break;

            case 3:
                LblTitle.text = LocalizationManager.Instance.TextInGame.tut_title_4;
                LblContent.text = LocalizationManager.Instance.TextInGame.tut_content_4;
                ImageContent.spriteName = "Tut_4";
                break;

            case 4:
                LblTitle.text = LocalizationManager.Instance.TextInGame.tut_title_5;
                LblContent.text = LocalizationManager.Instance.TextInGame.tut_content_5;
                ImageContent.spriteName = "Tut_5";
                break;
        }
    }

    public void Skip()
    {
        gameObject.SetActive(false);
        HUDManager.Instance.ChangeTimeScale(0.55f);
    }
    
	/// <summary>
	/// Sets the local text.
	/// </summary>
	private void SetLocalText ()
    {
		
	}	
}
