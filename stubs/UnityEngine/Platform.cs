// Stand-in for the Unity engine: downloads, asset bundles, the device (Handheld, SystemInfo, Android's Java bridge) and the attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		public Object[] LoadAll() { return new Object[0]; }
	}

	/// <summary>No network is reached: a download ends at once with an error.</summary>
	public class WWW : IDisposable
	{
		public WWW(string url) { }
		public bool isDone { get { return true; } }
		public string error { get { return "no network in this stand-in"; } }
		public Texture2D texture { get { return new Texture2D(1, 1); } }
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) { return new WWW(url); }
		public void Dispose() { }
	}

	public static class Caching
	{
		public static bool ready { get { return true; } }
	}

	public enum AndroidActivityIndicatorStyle { Small = 2, InversedSmall = 3 }
	public static class Handheld
	{
		// not Unity API: whether the activity indicator is spinning
		public static bool activityIndicatorShown { get; private set; }
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
		public static void StartActivityIndicator() { activityIndicatorShown = true; }
		public static void StopActivityIndicator() { activityIndicatorShown = false; }
	}

	public static class SystemInfo
	{
		/// <summary>One id for this machine, as a device's would be.</summary>
		public static string deviceUniqueIdentifier { get; } = Environment.MachineName;
		public static string deviceModel { get { return "stand-in"; } }
	}

	/// <summary>Android's Java bridge: there is no Java here; calls do nothing and answer the values a host or a test put in Values.</summary>
	public class AndroidJavaObject : IDisposable
	{
		public static readonly Dictionary<string, object> Values = new Dictionary<string, object>();
		public AndroidJavaObject(string className, params object[] args) { }
		public void Call(string methodName, params object[] args) { }
		public T Call<T>(string methodName, params object[] args) { return Answer<T>(methodName); }
		public T Get<T>(string fieldName) { return Answer<T>(fieldName); }
		public T GetStatic<T>(string fieldName) { return Answer<T>(fieldName); }
		public T CallStatic<T>(string methodName, params object[] args) { return Answer<T>(methodName); }
		static T Answer<T>(string name)
		{
			if (Values.TryGetValue(name, out var v)) return (T)v;
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(name);
			if (typeof(T) == typeof(string)) return (T)(object)"";
			return default(T);
		}
		public void Dispose() { }
	}
	public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }

	[AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Field)] public class MultilineAttribute : Attribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		internal Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}

namespace UnityEngine.UI
{
	public class Slider : MonoBehaviour
	{
		public float value { get; set; }
	}
	public class Text : MonoBehaviour { public string text { get; set; } = ""; }
	public class InputField : MonoBehaviour { public string text { get; set; } = ""; }
}
