/*
 * Blood splash effect. Init sets the target scale, whose x sign picks the mirrored side, then
 * restarts both the scale tween and the fade tween and enables them.
 */
using UnityEngine;

public class Blood : MonoBehaviour 
{
    TweenScale tweenScale;
    TweenAlphaTk2d tweenAlphaTk2d;

    void Awake()
    {
        tweenScale = GetComponent<TweenScale>();
        tweenAlphaTk2d = GetComponent<TweenAlphaTk2d>();
    }

    public void Init(Vector3 scaleTo)
    {
        tweenScale.to = scaleTo;
        tweenScale.ResetToBeginning();
        tweenAlphaTk2d.ResetToBeginning();
        tweenScale.enabled = true;
        tweenAlphaTk2d.enabled = true;
    }

    public void OnDestroy()
    {
		this.Recycle();
    }
}
