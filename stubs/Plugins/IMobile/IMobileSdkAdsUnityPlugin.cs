// Stand-in for the i-mobile ad plug-in: ads never fill; views are numbered and only their visibility is recorded.
using System.Collections.Generic;

public class IMobileSdkAdsUnityPlugin
{
	public enum AdType { RECTANGLE }
	public enum AdAlignPosition { CENTER }
	public enum AdValignPosition { TOP }

	// not the plug-in's API: the visibility asked for each view
	public static readonly Dictionary<int, bool> visibility = new Dictionary<int, bool>();

	public static void registerInline(string publisherId, string mediaId, string spotId) { }
	public static void start(string spotId) { }
	public static int show(string spotId, AdType type, AdAlignPosition align, AdValignPosition valign, bool option)
	{
		int id = visibility.Count + 1;
		visibility[id] = true;
		return id;
	}
	public static void setVisibility(int adViewId, bool visible) { visibility[adViewId] = visible; }
}
