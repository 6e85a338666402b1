/*
 * Shows frames per second as a two-decimal label, averaging the frame count over windows of at
 * least half a second of real time.
 */
using UnityEngine;

public class SsFpsCounter : MonoBehaviour
{
	private double lastInterval;

	private int frames = 0;

	private float fps;

	private float updateInterval = 0.5f;

	public void Start()
	{
		this.lastInterval = (double)Time.realtimeSinceStartup;
		this.frames = 0;
	}

	public void OnGUI()
	{
		GUILayout.Label(string.Empty + this.fps.ToString("f2"), new GUILayoutOption[0]);
	}

	public void Update()
	{
		this.frames++;
		float realtimeSinceStartup = Time.realtimeSinceStartup;
		// For example, 31 frames over 0.52 s gives 59.62, and the label keeps that value until the
		// next window closes.
		if ((double)realtimeSinceStartup > this.lastInterval + (double)this.updateInterval)
		{
			this.fps = (float)this.frames / (float)((double)realtimeSinceStartup - this.lastInterval);
			this.frames = 0;
			this.lastInterval = (double)realtimeSinceStartup;
		}
	}
}
