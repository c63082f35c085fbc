using UnityEngine;
/// <summary>
/// Util.
/// </summary>
public static class Util {
	
	private static ScreenType screenType;
	
	public static int BoardWidth = 11;
	public static int BoardHeight = 15;
	
	
	#region Screen type
	public static ScreenType CurrentScreenType
	{
		get {
			return screenType;
		}
		
		set {
			screenType = value;
		}
	}
		
	/// <summary>
	/// Screen pixels are turned into 0..1 viewport values and clamped, so a point off screen maps
	/// to the nearest edge of the game camera's view.
	/// </summary>
	public static Vector3 GetScreenToGuiSpace(Vector3 pos, Transform localSpace)
	{
	    pos.x = Mathf.Clamp01(pos.x / Screen.width);
	    pos.y = Mathf.Clamp01(pos.y / Screen.height);
	
	    Vector3 worldPoint = GameManager.Instance.gameCamera.ViewportToWorldPoint(pos);
	    return localSpace.InverseTransformPoint(worldPoint);
	}
	#endregion
	
	#region Calculation Algorithm
	/// <summary>
    /// BallisticVelocty is the outside call to solve for the initial velocity for a ballistic trajectory
	/// </summary>
    /// <param name="mTarget">This is the Target Position</param>
    /// <param name="mCurrent">This is the Shooter's Position</param>
    /// <remarks>This only returns the starting velocity. For a ballistic trajectory, the velocity only has to be
    /// calculated once at the start and then gravity takes over to pull the bullet down on its arching path. 
	/// Remember that ballistics assumes an even terrain or a terrain downward sloping es from the firer to the 
	///	target. Using the technique with uphill shots will likely cause your shots to miss. </remarks>
	public static Vector3 BallisticVel (Vector3 mTarget, Vector3 mCurrent)
	{	
		// Only x and y are kept, so any z offset between shooter and target is dropped.
		Vector2 target = mTarget - mCurrent;
		
	    float gravity = Physics.gravity.magnitude;
		
	    float h = target.y;
	    float r = target.magnitude;
		
	    // Sets y to the distance, so the aim direction points up halfway between straight ahead
	    // and straight up. For a flat target 10 units away, the direction is (10,10) normalized,
	    // which is 45 degrees.
	    target.y = r;
	    // The speed is sqrt(g*(distance+height)); with g=9.81, distance 10 and height 0 it is
	    // about 9.9.
	    r += h;
		
	    float velocity = Mathf.Sqrt(r * gravity);
	    return velocity * target.normalized;
	}
    public static Vector3 BallisticVelForBow(Vector3 mTarget, Vector3 mCurrent)
    {
        Vector2 target = mTarget - mCurrent;
        float gravity = Physics.gravity.magnitude;

        float h = target.y;
        float r = target.magnitude;

        target.y = r;
        r += h;

        float velocity = Mathf.Sqrt(r * gravity);
        return velocity * target.normalized;
    }
	
	#endregion
	
	/// <summary>
	/// Expects "#RRGGBB" with the hash at index 0. Shorter strings throw, and alpha is always
	/// opaque.
	/// </summary>
	public static Color HexToColor(string hex)
	{
	    byte r = byte.Parse(hex.Substring(1,2), System.Globalization.NumberStyles.HexNumber);
	    byte g = byte.Parse(hex.Substring(3,2), System.Globalization.NumberStyles.HexNumber);
	    byte b = byte.Parse(hex.Substring(5,2), System.Globalization.NumberStyles.HexNumber);
	    return new Color32(r,g,b, 255);
	}

    private static Color currentColor = Color.white;
    public static Color CurrentColor
    {
        get {
            // White is used as the "not loaded" marker, so a saved white filter is read from
            // settings again on every get.
            if (currentColor == Color.white)
            {
                currentColor = SaveManager.MySettings.ColorFilter;
            }
            return currentColor;
        }
        set {
            currentColor = value;
            SaveManager.MySettings.ColorFilter = currentColor;
        }
    }
}
