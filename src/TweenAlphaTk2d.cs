using UnityEngine;

/// <summary>
/// Fades the alpha of the tk2d sprite on this object, as TweenAlpha does for NGUI widgets. Enabling
/// it starts the fade (enemy deaths, coins, fences, items, the prison, blood); its end runs
/// onFinished and the eventReceiver's callWhenFinished, as the prison's fade ends in
/// Prison.RemovePrison.
/// </summary>
[AddComponentMenu("NGUI/Tween/Tween Alpha Tk2d")]
public class TweenAlphaTk2d : UITweener
{
    public float from = 1f;
    public float to = 0f;

    private tk2dSprite mSprite;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (mSprite == null)
        {
            mSprite = GetComponent<tk2dSprite>();
        }
        Color color = mSprite.color;
        color.a = Mathf.Lerp(from, to, factor);
        mSprite.color = color;
    }
}
