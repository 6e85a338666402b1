// Stand-in for the nend ad plug-in: the banner never fills; Show and Hide only record whether it should be visible.
using UnityEngine;

namespace NendUnityPlugin.AD
{
	public class NendAdBanner : MonoBehaviour
	{
		// not the plug-in's API: whether the game wants the banner shown
		public bool visible { get; private set; }

		public void Show() { visible = true; }
		public void Hide() { visible = false; }
	}
}
