// Stand-in for NGUI: NGUITools (child creation, destruction, calls by name, the UI camera) and UIGrid, which orders its children and places them in cells.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	/// <summary>A copy of the prefab, placed at the parent's origin on the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		var go = Object.Instantiate(prefab, parent.transform);
		var t = go.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
		return go;
	}

	/// <summary>An object leaves its parent at once and is destroyed at the end of the frame; a component is destroyed alone.</summary>
	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		var t = obj as Transform ?? (obj as GameObject)?.transform;
		if (t != null) { t.parent = null; Object.Destroy(t.gameObject); }
		else Object.Destroy(obj);
	}

	/// <summary>Calls the named method on every T in the object and its children.</summary>
	public static void ExecuteAll<T>(GameObject root, string funcName) where T : Component
	{
		foreach (var c in root.GetComponentsInChildren<T>()) Engine.Invoke(c, funcName, null, false, out _);
	}

	/// <summary>The camera that draws the given layer.</summary>
	public static Camera FindCameraForLayer(int layer)
	{
		foreach (var cam in Camera.allCameras) if ((cam.cullingMask & (1 << layer)) != 0) return cam;
		return null;
	}
}

public class UIGrid : MonoBehaviour
{
	const float k_CellWidth = 200f;
	public bool repositionNow;

	void Start() { Reposition(); }
	void Update() { if (repositionNow) { repositionNow = false; Reposition(); } }

	/// <summary>The active children in display order: the game's grids keep their rows in name order (the scripts number the rows' names for it).</summary>
	public List<Transform> GetChildList()
	{
		var list = new List<Transform>();
		foreach (Transform t in transform) if (t.gameObject.activeSelf) list.Add(t);
		list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		return list;
	}

	public void AddChild(Transform t)
	{
		t.parent = transform;
		Reposition();
	}

	public bool RemoveChild(Transform t)
	{
		if (t.parent != transform) return false;
		t.parent = null;
		Reposition();
		return true;
	}

	/// <summary>Puts each child in its cell, along x in order on one line.</summary>
	public void Reposition()
	{
		var list = GetChildList();
		for (int i = 0; i < list.Count; i++) list[i].localPosition = new Vector3(i * k_CellWidth, 0f, list[i].localPosition.z);
		repositionNow = false;
	}
}
