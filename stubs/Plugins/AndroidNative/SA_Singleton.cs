// Stand-in for Android Native (Stan's Assets): the singleton base; the first use makes its object, kept across levels.
using UnityEngine;

public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T s_Instance;

	public static T instance
	{
		get
		{
			if (s_Instance == null)
			{
				var go = new GameObject(typeof(T).Name);
				DontDestroyOnLoad(go);
				s_Instance = go.AddComponent<T>();
			}
			return s_Instance;
		}
	}
}
