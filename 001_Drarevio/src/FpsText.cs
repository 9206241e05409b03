using UnityEngine;

/// <summary>
/// Shows the average frame rate on screen, refreshed every UPDATE_INTERVAL.
/// </summary>
public class FpsText : MonoBehaviour 
{
	public float FPS { get; private set; }
	
	public const float UPDATE_INTERVAL = 0.5f;
	private float accum   = 0; // FPS accumulated over the interval
	private int   frames  = 0; // Frames drawn over the interval
	private float timeleft; 	// Left time for current interval
	
	GUIText textObject;
	
	// Use this for initialization
	void Start () 
	{
		GameObject fpsGo = new GameObject("FpsTextObject");
		textObject = fpsGo.AddComponent<GUIText>();
		textObject.pixelOffset = new Vector2( 10, 450 );

		timeleft = UPDATE_INTERVAL;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Counts scaled time, so the interval lasts 0.5 game seconds and stretches when timeScale
		// is below 1.
		timeleft -= Time.deltaTime;

		// The real per-frame rate, whatever the timeScale; with 20 ms frames, 1 / 0.02 = 50.
		accum += 1f / Time.unscaledDeltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			// An average of per-frame rates, not frames divided by elapsed time.
			FPS = accum / frames;
			
			if( textObject != null  )
			{
				textObject.text = string.Format("{0:F2} FPS", FPS);
			}
			timeleft = UPDATE_INTERVAL;
			accum = 0f;
			frames = 0;
		}
	}
}
