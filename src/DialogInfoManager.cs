using UnityEngine;

/// <summary>
/// One-button message dialog of the weapon shop; whoever shows it fills ActionName with the
/// message.
/// </summary>
public class DialogInfoManager : MonoBehaviour
{
    public UILabel ActionName;
    public UILabel LblClose;

    void Start()
    {
        LblClose.text = LocalizationManager.Instance.TextInGame.close;
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
