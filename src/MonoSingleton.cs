/*
 * Gives each derived type T one shared instance, which is stored by the first Awake or, failing
 * that, by the first Instance read; a read with none in the scene creates a GameObject named after
 * T, and OnInitialize runs once per instance.
 */
using UnityEngine;

/// <summary>
/// シングルトンの基底クラス
/// Instanceはシーン上の T（派生クラスも含む）を返し、無ければ T を持つオブジェクトを作成する
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
	private static T m_Instance = null;

	public static T Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = FindObjectOfType(typeof(T)) as T;
				if (m_Instance == null)
				{
					m_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
				m_Instance.Initialize();
			}
			return m_Instance;
		}
	}

	// 初期化は一度だけ
	private bool m_Initialized = false;

	private void Initialize()
	{
		// Instance and Awake both call this, so the flag keeps OnInitialize from running twice on
		// the same object.
		if (m_Initialized) return;
		m_Initialized = true;
		OnInitialize();
	}

	protected virtual void Awake()
	{
		if (m_Instance == null)
		{
			m_Instance = this as T;
			m_Instance.Initialize();
		}
	}

	public virtual void OnInitialize() { }
}
