using UnityEngine;
using System.Collections;

/// <summary>
/// Blinks the NGUI widget on this object (the freed hostage's arrow) once Play is called.
/// </summary>
public class AnimationBlinking : MonoBehaviour
{
    /// <summary>
    /// Seconds the widget stays shown, then hidden.
    /// </summary>
    public float interval = 0.3f;

    private UIWidget widget;

    public void Play()
    {
        widget = GetComponent<UIWidget>();
        StartCoroutine(IEBlink());
    }

    /// <summary>
    /// Runs until the object goes away; the hostage it marks is never caged again.
    /// </summary>
    IEnumerator IEBlink()
    {
        while (true)
        {
            yield return new WaitForSeconds(interval);
            widget.enabled = !widget.enabled;
        }
    }
}
