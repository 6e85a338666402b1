// Stand-in for the nend ad plug-in: the banner never fills; Show and Hide do nothing.
using UnityEngine;

namespace NendUnityPlugin.AD
{
	public class NendAdBanner : MonoBehaviour
	{
		public void Show() { }
		public void Hide() { }
	}
}
