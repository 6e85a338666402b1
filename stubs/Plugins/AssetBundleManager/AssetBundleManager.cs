// Stand-in for the isotope asset-bundle manager: there is no network, so every bundle load ends at once in an error.
using UnityEngine;

namespace isotope
{
	public class AssetBundleManageData : Object
	{
		public bool notUseBundleOnEditor;
	}

	public class AssetBundleContainer
	{
		public bool IsReady { get; internal set; }
		public bool IsError { get; internal set; }
		public string ErrorMsg { get; internal set; }
		public AssetBundle AssetBundle { get; internal set; }
	}

	public class AssetBundleManager : MonoBehaviour
	{
		static AssetBundleManager s_Instance;
		static AssetBundleManageData s_Data;

		public static AssetBundleManager Instance
		{
			get
			{
				if (s_Instance == null)
				{
					var go = new GameObject("AssetBundleManager");
					DontDestroyOnLoad(go);
					s_Instance = go.AddComponent<AssetBundleManager>();
				}
				return s_Instance;
			}
		}

		/// <summary>The build settings: blank, so bundles are used.</summary>
		public static AssetBundleManageData GetManageData(bool load) { return s_Data ?? (s_Data = new AssetBundleManageData()); }

		public float DownloadProgress() { return 0f; }

		public AssetBundleContainer LoadBundleFromCacheOrDownloadAsync(string url, int version)
		{
			var www = WWW.LoadFromCacheOrDownload(url, version);
			return new AssetBundleContainer { IsReady = true, IsError = true, ErrorMsg = www.error + ": " + url };
		}
	}
}
