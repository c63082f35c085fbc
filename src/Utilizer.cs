/*
 * Keeps one object alive across scene loads that offers shared helpers: camera world bounds, NGUI
 * alpha fades for panels, a full-screen cover for dims and flashes, a recursive child search, an
 * angle helper and a WWW download coroutine. The cover methods share screenFadeDuration and
 * screenFadeDelay. ShowScreenCover stores them, and when its tween ends NGUI calls hideScreenCover
 * by name. That fades the cover out and then calls resetDimCoverDepth, which restores its z and
 * hides it. FlashScreen joins the same chain at resetDimCoverDepth.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Utilizer : MonoBehaviour {
	public enum BackgroundID {Garden, Night, WinterRoad, SpringField};
    
    /// <summary>
    /// World-space corners of the view, filled by retrieveScreenStats; the public edges and size
    /// below are only valid after that call.
    /// </summary>
    private Vector3 topRight, bottomLeft;
    public float top, right, bottom, left;
	public float height, width;
	public float pixelRatio;
    
    private GameObject goTargetScreen, goCurrentScreen, goClickedButton;
    
    public GameObject DimCover;
    public GameObject Menu;
    public GameObject Battle;
    public GameObject Encounter;

    private WWW www;
    public UITexture TexBg;

    public ParticleSystem eEnteringBeam, eDefeatBeam, eChangeToCardBeam;
    bool mSoundOn, mBgmOn;

    public bool SoundOn
    {
        get { return mSoundOn; }
        set { mSoundOn = value; }
    }

    public bool BgmOn
    {
        get { return mBgmOn; }
        set { mBgmOn = value; }
    }
    
    // Use this for initialization
    void Start () {
        DontDestroyOnLoad(gameObject);
    }
	
    public void setupCamera(Camera camera)
    {

    }

    public void retrieveScreenStats(Camera camera)
    {
        // Viewport (1,1) is the top-right corner and (0,0) the bottom-left; for an orthographic
        // camera at the origin with size 5 and aspect 1.5, top is 5, right 7.5, height 10 and
        // width 15.
        topRight = camera.ViewportToWorldPoint(new Vector3(1, 1, 0));
        bottomLeft = camera.ViewportToWorldPoint(new Vector3(0, 0, 0));
        
        top = topRight.y;
        right = topRight.x;
        bottom = bottomLeft.y;
        left = bottomLeft.x;


        height = Mathf.Abs(top - bottom);
        width = Mathf.Abs(left - right);
    }
    
    #region Transition Actions
    /// <summary>
    /// Shows screen while its parent (the screen) is fading in
    /// </summary>
    public void fadeInPanel(GameObject fadingPanel, float fadeInTime, float delay = 0)
    {
        // Without a UIPanel on the object, a child named "Panel" is searched for from the
        // hierarchy root and faded instead.
        if (fadingPanel.GetComponent<UIPanel>() == null)
        {
            fadingPanel = FindChildByName(fadingPanel.transform.root, "Panel").gameObject;
        }

        // The fade runs for half of fadeInTime, so 1 second gives a 0.5-second rise from alpha 0
        // to 1, starting after delay.
        TweenAlpha tAlpha = TweenAlpha.Begin(fadingPanel, fadeInTime / 2, 1);
        tAlpha.delay = delay;
        tAlpha.from = 0;
        tAlpha.to = 1;
    }

    /// <summary>
    /// Hides screen while its parent (the screen) is fading out
    /// </summary>
    public void fadeOutPanel(GameObject fadingObject, float fadeOutTime, bool willDestroyObject = false, float delay = 0)
    {

        if (fadingObject.GetComponent<UIPanel>() == null)
        {
            fadingObject = FindChildByName(fadingObject.transform.root, "Panel").gameObject;
        }

        // A "ClippedPanel" child and each direct child of a "ClippedPanels" object fade over the
        // full fadeOutTime, while the main panel fades over half of it.
        Transform clippedPanel = FindChildByName(fadingObject.transform.root, "ClippedPanel");
        if (clippedPanel != null) { 
            TweenAlpha tAlpha1 = TweenAlpha.Begin(clippedPanel.gameObject, fadeOutTime, 0);
            tAlpha1.delay = delay;
            tAlpha1.to = 0;
        }

        Transform clippedPanels = FindChildByName(fadingObject.transform.root, "ClippedPanels");
        if (clippedPanels != null)
        {
            foreach (Transform child in clippedPanels)
            {
                TweenAlpha tAlpha1 = TweenAlpha.Begin(child.gameObject, fadeOutTime, 0);
                tAlpha1.delay = delay;
                tAlpha1.to = 0;
            }
        }


        // Begin is given 1, but to is then set to 0, so the panel ends transparent after
        // fadeOutTime/2.
        TweenAlpha tAlpha = TweenAlpha.Begin(fadingObject, fadeOutTime / 2, 1);
        tAlpha.delay = delay;
        tAlpha.to = 0;
        // Destruction waits for delay plus the full fadeOutTime, so every tween above has
        // finished: a delay of 0.5 and a time of 1 destroy it at 1.5 seconds.
        if (willDestroyObject)
            Destroy(fadingObject, delay + fadeOutTime);
    }

    #endregion
    public float DistanceToAngleInDegree(float dy, float dx)
    {
        // Atan gives -90..90 degrees, dx < 0 adds 180 and values above 180 wrap by -360: dy = -1,
        // dx = -1 gives 45, then 225, then -135. dy = dx = 0 gives NaN.
        float angleRadian = Mathf.Atan(dy/dx);
        float angleDegree = angleRadian * 180 / Mathf.PI;
        
        if(dx < 0)
        {
            angleDegree += 180;
        }
        
        if ( Mathf.Abs(angleDegree) > 180 )
        {
            angleDegree -= 360;
        }
        return angleDegree;
    }

    /// <summary>
    /// Given a transform, looks for children attached named "name". Returns the transform of the child, if applicable.
    /// </summary>
    public static Transform FindChildByName(Transform target, string name)
    {
        // Depth-first pre-order search that checks the target itself first, walks inactive
        // children too, returns the first match and returns null when nothing matches.
        if (target.name == name)
        {
            return target;
        }

        for (int i = 0; i < target.childCount; i++)
        {
            Transform ret = FindChildByName(target.GetChild(i), name);
            if (ret != null)
            {
                return ret;
            }
        }
        
        return null;
    }

	public WWW getWWW(string fromURL)
	{
		// StartCoroutine runs retrieveData up to its first yield before returning, so www is
		// already created here, but the download may still be in progress and the caller has to
		// poll isDone.
		StartCoroutine(retrieveData(fromURL));
		return www;
	}
	
    IEnumerator retrieveData(string fromURL) {
        www = new WWW(fromURL);
        yield return www;
        
		float elapsedTime = 0.0f;
        while(!www.isDone) {
			elapsedTime+=Time.deltaTime;
			if(elapsedTime >= 10.0f)
			{
				// Timeout, no connection, break out
				break;
			}
            yield return null;
        }
        
		
        // A failure is only logged; the caller's WWW object still carries the error.
        if(!www.isDone || !string.IsNullOrEmpty(www.error))
        {
			Debug.LogError(string.Format("Fail Whale!\n{0}", www.error));
            yield break;
        }
    }
    
    public void ShowScreenCover(Color color, float fadingDuration, float coverStayingDuration, bool isInOut = true)
    {
        DimCover.SetActive(true);
        // The stored delay and duration are read later by hideScreenCover when the in-out tween
        // ends.
        screenFadeDelay = coverStayingDuration;

        if (fadingDuration != 0)
        {
            screenFadeDuration = fadingDuration;
        }
        
        UITexture UITexDimCover = DimCover.GetComponent<UITexture>();

        if (UITexDimCover != null)
        {
            if (isInOut)
            {
                // In-out mode splits fadingDuration: 2 seconds gives a 1-second fade to color, a
                // wait of coverStayingDuration, then a 1-second fade to transparent.
                screenFadeDuration = fadingDuration/2;
                TweenColor tColor = TweenColor.Begin(UITexDimCover.gameObject, fadingDuration/2, color);
                // NGUI calls the callback by its method name on eventReceiver, so renaming
                // hideScreenCover breaks the chain with no compile error.
                tColor.callWhenFinished = "hideScreenCover";
                tColor.eventReceiver = this.gameObject;
            }
            else
            {
                // No callback is set here, so the cover keeps the color until another cover or
                // flash call changes it.
                TweenColor tColor = TweenColor.Begin(UITexDimCover.gameObject, fadingDuration, color);
                tColor.eventReceiver = this.gameObject;
            }
        }
    }

    /// <summary>
    /// Shared by ShowScreenCover, FlashScreen and hideScreenCover.
    /// </summary>
    private float screenFadeDuration = 1.0f;
	public float defaultMovingTime = 0.8f;
    public float screenFadeDelay = 2.0f;

    public void hideScreenCover()
    {
        UITexture UITexDimCover = DimCover.GetComponent<UITexture>();

        if (UITexDimCover != null)
        {
            TweenColor tColor = TweenColor.Begin(UITexDimCover.gameObject, screenFadeDuration, new Color(0,0,0,0));
            tColor.delay = screenFadeDelay;
            tColor.callWhenFinished = "resetDimCoverDepth";
            tColor.eventReceiver = this.gameObject;
        }
    }

    public void FlashScreen(Color color, float duration, float flashCoverLocalZ = -900)
    {
        // This leaves 0.001 stored for any later hideScreenCover call until ShowScreenCover sets
        // it again.
        screenFadeDuration = 0.001f;
        DimCover.SetActive(true);
        Color originalColor;
        Vector3 newLocalPosition = DimCover.transform.localPosition;
        // The cover moves to flashCoverLocalZ and stays there until resetDimCoverDepth puts z back
        // to 0.
        newLocalPosition.z = flashCoverLocalZ;
        DimCover.transform.localPosition = newLocalPosition;

        UITexture UITexDimCover = DimCover.GetComponent<UITexture>();

        if (UITexDimCover != null)
        {
            originalColor = UITexDimCover.color;
            // The color jumps to the flash color at once and then tweens back to the cover's
            // previous color over duration.
            UITexDimCover.color = color;
            TweenColor tColor = TweenColor.Begin(UITexDimCover.gameObject, duration, originalColor);
            tColor.callWhenFinished = "resetDimCoverDepth";
            tColor.eventReceiver = this.gameObject;
        }
    }

    private void resetDimCoverDepth()
    {
        Vector3 newLocalPosition = DimCover.transform.localPosition;
        newLocalPosition.z = 0;
        DimCover.transform.localPosition = newLocalPosition;
        DimCover.SetActive(false);
    }

    private void immediateDestroy(GameObject objectToDestroy)
    {
        if(objectToDestroy != null)
        {
            // Unity's Destroy removes the object at the end of the current frame; a null argument
            // is ignored above.
            Destroy(objectToDestroy);
        }
    }
}
