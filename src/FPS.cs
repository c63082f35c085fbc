using UnityEngine;

/// <summary>
/// Averages the frame rate over updateInterval seconds and colors the readout red below 10, yellow
/// below 30, and green otherwise.
/// </summary>
public class FPS : MonoBehaviour {
	
	private float accum = 0; // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	
	 
	public float updateInterval  = 0.5F;
    public GameObject Bg;
    public UILabel TxtValue;

	// Use this for initialization
	void Start () {
		timeleft = updateInterval;  
	}
	 
	// Update is called once per frame
	void Update () {
		// Interval ended - update GUI text and start new interval
 		timeleft -= Time.deltaTime;
		// Multiplying by timeScale means slow motion lowers the shown value; at timeScale 0.5 and
		// 60 real frames per second it shows 30.
		accum += Time.timeScale / Time.deltaTime;
		++frames;
		if( timeleft <= 0f ) {
			// display two fractional digits (f2 format)
			float fps = accum/frames;
			TxtValue.text = System.String.Format("{0:F2} FPS",fps);
			
			if(fps < 10)
				TxtValue.color = Color.red;
			else if(fps < 30)
				TxtValue.color = Color.yellow;
			else
				TxtValue.color = Color.green;
			
			// Starts a fresh interval, so each readout is an average of that interval's frames
			// only.
			timeleft = updateInterval;
			accum = 0;
			frames = 0;
		}
	}
}
