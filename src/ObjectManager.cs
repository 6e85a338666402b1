using UnityEngine;

/// <summary>
/// イベントで名前を指定されたオブジェクトを探す（"System" に付ける）
/// </summary>
public class ObjectManager : MonoBehaviour {

	/// <summary>
	/// 名前で BaseObject を探す。見つからなければ null
	/// </summary>
	public BaseObject find( string name ) {
		foreach ( BaseObject obj in FindObjectsOfType<BaseObject>() ) {
			if ( obj.name == name ) {
				return obj;
			}
		}
		return null;
	}
}
