// Stand-in for NGUI: buttons and toggles answer the OnClick message that NGUI sends to a clicked object, and run their EventDelegate lists.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color defaultColor = Color.white;
	public Color disabledColor = Color.gray;
	public List<EventDelegate> onClick = new List<EventDelegate>();
	string m_NormalSprite;

	void Awake()
	{
		if (tweenTarget == null) tweenTarget = gameObject;
		var w = tweenTarget.GetComponent<UIWidget>();
		if (w != null) defaultColor = w.color;
	}

	/// <summary>A disabled button takes no touches: its collider is off and its widget shows disabledColor.</summary>
	public bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			if (collider != null) return collider.enabled;
			if (collider2D != null) return collider2D.enabled;
			return true;
		}
		set
		{
			if (collider != null) collider.enabled = value;
			else if (collider2D != null) collider2D.enabled = value;
			else enabled = value;
			var w = (tweenTarget != null ? tweenTarget : gameObject).GetComponent<UIWidget>();
			if (w != null) w.color = value ? defaultColor : disabledColor;
		}
	}

	/// <summary>The sprite that the button's widget shows.</summary>
	public string normalSprite
	{
		get { return m_NormalSprite; }
		set
		{
			m_NormalSprite = value;
			var s = (tweenTarget != null ? tweenTarget : gameObject).GetComponent<UISprite>();
			if (s != null) s.spriteName = value;
		}
	}

	void OnClick() { if (isEnabled) EventDelegate.Execute(onClick); }
}

public class UIToggle : MonoBehaviour
{
	/// <summary>Toggles of one group (not 0) are exclusive: turning one on turns the others off.</summary>
	public int group;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool m_Value;

	public bool value
	{
		get { return m_Value; }
		set
		{
			if (m_Value == value) return;
			m_Value = value;
			if (value && group != 0)
				foreach (var t in FindObjectsOfType<UIToggle>()) if (t != this && t.group == group) t.value = false;
			EventDelegate.Execute(onChange);
		}
	}

	void OnClick() { if (enabled) value = group == 0 ? !value : true; }
}
