/*
 * Runs a timed fade-out, an optional scene load and a fade-in as one coroutine; the object is kept
 * across loads so the fade-in finishes in the new scene. LoadLevel and FadeOnly start TransScene
 * only when no fade is running. A scene asked for meanwhile waits in m_NextScene.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 画面のフェードを行うクラス
/// LoadLevel はフェードアウトしてからシーンを読み込み、フェードインする
/// </summary>
public class FadeManager : MonoSingleton<FadeManager> {

	/// <summary>
	/// フェード中フラグ
	/// </summary>
	public bool m_isFading = false;

	/// <summary>
	/// 次に読み込むシーン名 フェード中に頼まれたときは最後の頼みが勝つ
	/// </summary>
	private string m_NextScene = null;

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
		// フェード中の頼みは、暗くなりきったとき(フェードイン中ならその後)に読み込む
		m_NextScene = scene;
		if ( m_isFading ) return;
		StartCoroutine( TransScene( interval ) );
	}

	/// <summary>
	/// シーンを変えずにフェードアウト、フェードインだけ行う
	/// </summary>
	public void FadeOnly( float interval ) {
		// Unlike LoadLevel, a request made during a fade is dropped, not queued.
		if ( m_isFading ) return;
		StartCoroutine( TransScene( interval ) );
	}

	IEnumerator TransScene( float interval ) {
		m_isFading = true;

		// だんだん暗く
		float time = 0.0f;
		// Each half lasts at least interval seconds of frame time; with an interval of 0 it still
		// waits one frame.
		while ( time <= interval ) {
			time += Time.deltaTime;
			yield return null;
		}

		// The name is taken and cleared at the dark point, so only a request made during the
		// fade-in is left to start the follow-up transition at the end.
		string scene = m_NextScene;
		m_NextScene = null;
		if ( scene != null ) {
			Application.LoadLevel( scene );
		}

		// だんだん明るく
		time = 0.0f;
		while ( time <= interval ) {
			time += Time.deltaTime;
			yield return null;
		}

		m_isFading = false;

		// フェードイン中に頼まれたシーンへ続けて遷移する
		if ( m_NextScene != null ) {
			LoadLevel( m_NextScene, interval );
		}
	}
}
