/*
 * Shows and hides a fading alert through a TweenAlpha on tweenObject, reached by other code
 * through the static Instance set in Awake. StartTween and StopTween switch it on and off, and
 * isActive makes repeated calls do nothing. PauseWithValue freezes the fade at one alpha, and the
 * next StartTween restores the 0 to 0.8 range.
 */
using UnityEngine;

public class DyingAlert : MonoBehaviour
{
    #region Variables
    public GameObject tweenObject;
    private TweenAlpha tween;
    private bool isActive;          //is the alert active?
    /// <summary>
    /// Set by PauseWithValue so the next StartTween first puts the tween's from and to back to 0
    /// and 0.8.
    /// </summary>
    private bool shouldReset;

    #endregion
    #region Getter and Setter


    public static DyingAlert Instance { get; private set; }
    #endregion
    #region Implement
    #region Void function
    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        tween = tweenObject.GetComponent<TweenAlpha>();
        isActive = false;
        shouldReset = false;
    }
    public void SetDuration(float duration)
    {
        if (isActive)
        {
            tween.duration = duration;
        }
    }
    public void StopTween()
    {
        if (isActive)
        {
            tween.enabled = false;
            tweenObject.SetActive(false);
            isActive = false;
        }
    }
    public void StartTween(float duration = 1)
    {
        if (!isActive)
        {
            if (shouldReset)
            {
                tween.from = 0;
                tween.to = 0.8f;
                shouldReset = false;
            }
            tweenObject.SetActive(true);
            tween.enabled = true;
            tween.duration = duration;
            tween.PlayForward();
            isActive = true;
        }
    }

    public void PauseTween(bool enable)
    {
        if (isActive)
        {
            tween.enabled = enable;
        }
    }
    /// <summary>
    /// Not guarded by isActive, so it overwrites from and to even while the alert is hidden.
    /// </summary>
    public void PauseWithValue(float value)
    {
        tween.from = value;
        tween.to = value;
        shouldReset = true;
    }
    #endregion

    #region MonoBehavior function
    void OnDestroy()
    {
        // Hides the alert object before the static reference is cleared.
        StopTween();
        Instance = null;
    }
    #endregion
    #endregion
}
