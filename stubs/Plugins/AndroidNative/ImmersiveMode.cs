// Stand-in for Android Native (Stan's Assets): immersive full screen is only recorded.
using UnityEngine;

public class ImmersiveMode : SA_Singleton<ImmersiveMode>
{
	// not the plug-in's API: whether the game asked for it
	public bool immersive { get; private set; }

	public void EnableImmersiveMode() { immersive = true; }
}
