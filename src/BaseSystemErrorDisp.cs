using UnityEngine;

/// <summary>
/// システムエラーの表示
/// </summary>
public class BaseSystemErrorDisp {

	/// <summary>
	/// エラー内容を出す
	/// </summary>
	public static void CallErrDispRsFnc( string msg ) {
		Debug.LogError( msg );
	}
}
