/*
 * Edits sound and color settings, writing them to SaveManager.MySettings only in SaveSettingGame.
 * Init loads the saved values, applies them to MasterAudio, ticks the toggle of the saved color
 * and records the starting volumes. After that, the slider and toggle handlers change volumes and
 * color live, and ResetColor restores the recorded volumes and the saved color.
 */
using UnityEngine;
using System.Globalization;

public class SettingDialog : MonoBehaviour
{
    public UILabel lbSettingTitle;
    public UILabel lbResetTitle;
    public UILabel lbSoundFX;
    public UILabel lbBgMusic;
    public UILabel lbGameColor;
    public UILabel lbCancel;
    public UILabel lbOk;

    public UISlider mSoundFX;
    public UISlider mSoundMusic;

    private float mVolumeEffect = 1 ;
    private float mVolumeMusic = 1;
    //save volume effect and music of masteraudio before change volume
    private float mVolumeEffectBase;
    private float mVolumeMusicBase;

    private Color mColor = Color.white;

    public void Init()
    {
        // Init runs at every opening; the handler is taken off first so it is held once.
        UIEventListener.Get(mSoundFX.gameObject).onPress -= ChangeVolumeEffect;
        UIEventListener.Get(mSoundFX.gameObject).onPress += ChangeVolumeEffect;

        
        mColor = SaveManager.MySettings.ColorFilter;

        mSoundFX.value = SaveManager.MySettings.VolumeEffect;

        // Calling the slider handler with isPressed true sets the Shot bus to the saved volume
        // without playing the sample shot.
        ChangeVolumeEffect(mSoundFX.gameObject,true);
        
        ChangeVolumeMusic(SaveManager.MySettings.VolumeMusic); 
		// check toggle chose
        {
            int index;
            for(int i = 0; i < UIToggle.list.size;i ++)
            {
                // Toggles are named by their 1-based color number, so the name "3" picks
                // COLOR_FILTER[2]. Every toggle in UIToggle.list needs a numeric name, or
                // int.Parse throws. The first toggle whose color equals the saved filter is
                // switched on.
                index = int.Parse(UIToggle.list[i].gameObject.name);
                if(index <= UIToggle.list.size)
                {
                    if(this.HexToColor(ColorFilterDataTemp.COLOR_FILTER[index-1]).Equals(mColor))
                    {
                        UIToggle.list[i].value = true;
                        break;
                    }
                }
            }
        }
        // The slider values come from the fields set by the two handlers above, and those values
        // become the base that ResetColor restores.
        mSoundFX.value = mVolumeEffect;
        mSoundMusic.value = mVolumeMusic;
        
        mVolumeEffectBase = mVolumeEffect;
        mVolumeMusicBase = mVolumeMusic;
        SetLocalText();
		
		GoogleAnalyticsV3.instance.LogScreen("Setting");
		
    }

    private void SetLocalText()
    {
        lbSettingTitle.text = LocalizationManager.Instance.TextInGame.setting;
        lbResetTitle.text = LocalizationManager.Instance.TextInGame.reset;
        lbSoundFX.text = LocalizationManager.Instance.TextInGame.sound_effect;
        lbBgMusic.text = LocalizationManager.Instance.TextInGame.sound_background;
        lbGameColor.text = LocalizationManager.Instance.TextInGame.game_color;
        lbCancel.text = LocalizationManager.Instance.TextInGame.cancel_uc;
        lbOk.text = LocalizationManager.Instance.TextInGame.ok;
    }
    public void ChangeColor(string colorBase)
    {
        // colorBase is a 1-based number as text, so "1" selects the first entry of COLOR_FILTER.
        mColor = this.HexToColor(ColorFilterDataTemp.COLOR_FILTER[int.Parse(colorBase)-1]);       
    }

    public void ChangeVolumeEffect(GameObject slider, bool isPressed)
    {
        MasterAudio.GrabBusByName("Shot").volume = mSoundFX.value;
        // On release the pistol shot plays at the new volume; while pressed, only the bus volume
        // changes.
        if (!isPressed)
        {
            MasterAudio.PlaySound("pistol_shot");
        }
        mVolumeEffect = mSoundFX.value;
    }

    public void ChangeVolumeMusic(float value)
    {
        MasterAudio.PlaylistMasterVolume = value;
        mVolumeMusic = value;
    }

    /// <summary>
    /// Undoes unsaved changes by restoring the volumes recorded in the last Init and the color from
    /// SaveManager.MySettings.
    /// </summary>
    public void ResetColor()
    {
        MasterAudio.GrabBusByName("Shot").volume = mVolumeEffectBase;
        MasterAudio.PlaylistMasterVolume = mVolumeMusicBase;
        mColor = SaveManager.MySettings.ColorFilter;
    }

    public void SaveSettingGame()
    {
        SaveManager.MySettings.ColorFilter = mColor;
        SaveManager.MySettings.VolumeEffect = mVolumeEffect;
        SaveManager.MySettings.VolumeMusic = mVolumeMusic;
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Expects text shaped like "#RRGGBB": the first character is skipped and each two-digit hex
    /// pair becomes a channel. For example, "#FF8000" gives 255, 128, 0, and alpha is always 255.
    /// </summary>
    private Color HexToColor(string hex)
    {
        byte r = byte.Parse(hex.Substring(1,2), NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(3,2), NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(5,2), NumberStyles.HexNumber);
        return new Color32(r, g, b, 255);

    }
}
