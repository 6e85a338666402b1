/*
 * Keeps the path of the starting battle script alive across scene loads as a lazily created
 * singleton. getInstance builds a GameObject on first call, sets the default path through create,
 * and marks it DontDestroyOnLoad. getBattleSceneScriptFiles always builds its path from
 * streamingAssetsPath.
 */
using UnityEngine;

class BattleGlobalParam : MonoBehaviour {
	private static BattleGlobalParam m_battleInstance = null;
	private string m_startBattleScripts;

	public string getStartScriptFiles(){
		return m_startBattleScripts;
	}

	public void setStartScriptFiles(string files){
		m_startBattleScripts = files;
	}

	public string getBattleSceneScriptFiles(){
		return Application.streamingAssetsPath+"/c00_main.txt";
	}

	//--------------------------------------------------------
	// 引き継ぎオブジェクト
	//--------------------------------------------------------
	private void Awake()
	{
		DontDestroyOnLoad(this);
	}
	
	private void create()
	{
		// android
		if (Application.platform.Equals (RuntimePlatform.Android)) {
			// On Android, streaming assets sit inside the APK, so the path is a jar: URL into its
			// assets folder.
			m_startBattleScripts = "jar:file://"+Application.dataPath+"!/assets/c00_main.txt";
		}// others
		else {
			m_startBattleScripts = Application.dataPath+"/StreamingAssets/c00_main.txt";
		}
	}

	public static BattleGlobalParam getInstance(){
		if( m_battleInstance == null ){
			GameObject gameObj = new GameObject("BattleGlobalParam");
			m_battleInstance = gameObj.AddComponent<BattleGlobalParam>();
			m_battleInstance.create();
			DontDestroyOnLoad(gameObj);
		}
		return m_battleInstance;
	}
}
