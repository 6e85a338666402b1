using UnityEngine;
using System.Collections;

/// <summary>
/// 画面のフェードを行うクラス
/// LoadLevel はフェードアウトしてからシーンを読み込み、フェードインする
/// </summary>
public class FadeManager : MonoSingleton<FadeManager> {

	/// <summary>
	/// 暗幕の濃さ 0:透明 1:真っ暗
	/// </summary>
	public float m_FadeAlpha = 0.0f;

	/// <summary>
	/// フェード中フラグ
	/// </summary>
	public bool m_isFading = false;

	public override void OnInitialize( ) {
		// シーンを読み込んだ後もフェードインを続ける
		DontDestroyOnLoad( gameObject );
	}

	/// <summary>
	/// フェードアウトしてシーンを読み込み、フェードインする
	/// </summary>
	/// <param name="scene">シーン名</param>
	/// <param name="interval">フェードアウト、フェードインそれぞれの時間(秒)</param>
	public void LoadLevel( string scene, float interval ) {
		// フェード中は次の遷移を受け付けない
		if ( m_isFading ) return;
		StartCoroutine( TransScene( scene, interval ) );
	}

	/// <summary>
	/// シーンを変えずにフェードアウト、フェードインだけ行う
	/// </summary>
	public void FadeOnly( float interval ) {
		if ( m_isFading ) return;
		StartCoroutine( TransScene( null, interval ) );
	}

	IEnumerator TransScene( string scene, float interval ) {
		m_isFading = true;

		// だんだん暗く
		float time = 0.0f;
		while ( time <= interval ) {
			m_FadeAlpha = Mathf.Lerp( 0.0f, 1.0f, time / interval );
			time += Time.deltaTime;
			yield return null;
		}
		m_FadeAlpha = 1.0f;

		if ( scene != null ) {
			Application.LoadLevel( scene );
		}

		// だんだん明るく
		time = 0.0f;
		while ( time <= interval ) {
			m_FadeAlpha = Mathf.Lerp( 1.0f, 0.0f, time / interval );
			time += Time.deltaTime;
			yield return null;
		}
		m_FadeAlpha = 0.0f;

		m_isFading = false;
	}
}
