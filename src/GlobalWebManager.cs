using UnityEngine;

public class GlobalWebManager : MonoSingleton<GlobalWebManager> {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	
	
	/// <summary>
	/// インターネット接続のアクティブ判定
	/// </summary>
	/// <returns><c>true</c>, if internet active was ised, <c>false</c> otherwise.</returns>
	public bool isInternetActive()
	{
		// Any reachability other than NotReachable counts as online, over carrier or local
		// network. No server is actually contacted.
		bool ret = false;
		if ((Application.internetReachability == NetworkReachability.NotReachable))
		{
			ret = false;
		}
		else
		{
			ret = true;	
		}
		
		return ret;
	}
	
	
}
