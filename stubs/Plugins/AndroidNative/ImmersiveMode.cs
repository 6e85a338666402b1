// Stand-in for Android Native (Stan's Assets): asking for immersive full screen does nothing.
using UnityEngine;

public class ImmersiveMode : SA_Singleton<ImmersiveMode>
{
	public void EnableImmersiveMode() { }
}
