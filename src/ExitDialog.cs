/*
 * Shows the quit confirmation dialog: Init activates it and fills its four labels from the
 * localized game text, and QuitGame closes the application through Application.Quit.
 */
using UnityEngine;

public class ExitDialog : MonoBehaviour {

    public UILabel lbExitTitle;
    public UILabel lbDoYouExit;
    public UILabel lbCancel;
    public UILabel lbQuit;
    public void Init()
    {
        this.gameObject.SetActive(true);
        SetLocalText();
    }

    private void SetLocalText()
    {
        lbExitTitle.text = LocalizationManager.Instance.TextInGame.quit_title_uc;
        lbDoYouExit.text = LocalizationManager.Instance.TextInGame.do_you_quit;
        lbCancel.text = LocalizationManager.Instance.TextInGame.cancel_uc;
        lbQuit.text = LocalizationManager.Instance.TextInGame.ok;
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
