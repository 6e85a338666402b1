/*
 * Plays background music and sound effects on two AudioSources that OnInitialize adds to one
 * object kept across scenes. Every BGM call first stops all running coroutines, so a new request
 * cancels any fade still in progress. PlayBGM fades the current track out over m_FadeTime before
 * loading the next track by name, while the Direct and Immediately variants skip the fade. Effects
 * load by number and play as one-shots, so several can overlap.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// BGMとSEを鳴らすクラス
/// BGMは名前で、SEは番号で Resources から読み込む
/// </summary>
public class SoundManager : MonoSingleton<SoundManager> {

	/// <summary>
	/// 名前で呼ばれるSE番号（番号で呼ぶ所と同じ並び）
	/// </summary>
	public enum SEID
	{
		LOSE_STAGE	= 9,	// ステージ失敗
		WIN_STAGE	= 10,	// ステージクリア（エンドレスのリザルトも10）
	};

	private const string BGM_PATH = "Sound/BGM/";
	private const string SE_PATH = "Sound/SE/SE_";

	/// <summary>
	/// BGMのフェード時間(秒)
	/// </summary>
	public float m_FadeTime = 0.5f;

	/// <summary>
	/// BGMを鳴らしているAudioSource（clip.nameで今のBGM名がわかる）
	/// </summary>
	public AudioSource CurrentAudioSource;

	private AudioSource m_SEAudioSource;

	public override void OnInitialize( ) {
		// シーンをまたいでBGMを鳴らし続ける
		DontDestroyOnLoad( gameObject );
		CurrentAudioSource = gameObject.AddComponent<AudioSource>();
		CurrentAudioSource.playOnAwake = false;
		CurrentAudioSource.loop = true;
		m_SEAudioSource = gameObject.AddComponent<AudioSource>();
		m_SEAudioSource.playOnAwake = false;
	}

	/// <summary>
	/// BGMを切り替える。鳴っているBGMはフェードアウトしてから次を鳴らす
	/// </summary>
	public void PlayBGM( string bgmName ) {
		// Without this, a fade started by StopBGM would still end in Stop and cut off the track
		// started here.
		StopAllCoroutines();
		StartCoroutine( ChangeBGM( bgmName ) );
	}

	/// <summary>
	/// フェードなしですぐにBGMを鳴らす
	/// </summary>
	public void PlayBGM_Direct( string bgmName ) {
		StopAllCoroutines();
		PlayClip( bgmName );
	}

	/// <summary>
	/// BGMをフェードアウトして止める
	/// </summary>
	public void StopBGM( ) {
		StopAllCoroutines();
		StartCoroutine( FadeOutBGM() );
	}

	/// <summary>
	/// BGMをすぐに止める
	/// </summary>
	public void StopImmediately( ) {
		StopAllCoroutines();
		CurrentAudioSource.Stop();
	}

	/// <summary>
	/// SEを番号で鳴らす
	/// </summary>
	public void PlaySE( int seNo ) {
		// The number is padded to two digits, so 5 loads "Sound/SE/SE_05" and 10 loads
		// "Sound/SE/SE_10".
		m_SEAudioSource.PlayOneShot( Resources.Load<AudioClip>( SE_PATH + seNo.ToString( "00" ) ) );
	}

	/// <summary>
	/// 鳴っているSEを全て止める
	/// </summary>
	public void StopSE( ) {
		m_SEAudioSource.Stop();
	}

	IEnumerator ChangeBGM( string bgmName ) {
		if ( CurrentAudioSource.isPlaying ) {
			yield return StartCoroutine( FadeOutBGM() );
		}
		PlayClip( bgmName );
	}

	void PlayClip( string bgmName ) {
		CurrentAudioSource.clip = Resources.Load<AudioClip>( BGM_PATH + bgmName );
		CurrentAudioSource.volume = 1.0f;
		CurrentAudioSource.Play();
	}

	IEnumerator FadeOutBGM( ) {
		while ( CurrentAudioSource.volume > 0.0f ) {
			// The fade uses unscaled time, so it still runs when timeScale is 0. From volume 1.0
			// with m_FadeTime 0.5 it lasts about half a second, roughly 30 frames at 60 fps.
			CurrentAudioSource.volume -= Time.unscaledDeltaTime / m_FadeTime;
			yield return null;
		}
		CurrentAudioSource.Stop();
		CurrentAudioSource.volume = 1.0f;
	}
}
