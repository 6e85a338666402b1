// Stand-in for NGUI: widgets, inputs, panels and bars hold their values (text, typed text, sprite name, colour, alpha, depth, size); nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color { get; set; } = Color.white;
	public float alpha { get { return color.a; } set { var c = color; c.a = value; color = c; } }
	public int depth { get; set; }
	public int width { get; } = 100;
	public int height { get; } = 100;
	public Pivot pivot { get; } = Pivot.Center;
}

public class UILabel : UIWidget
{
	public string text { get; set; } = "";
}

/// <summary>A text field; its value is what a host or a test types in.</summary>
public class UIInput : MonoBehaviour
{
	public string value { get; set; } = "";
}

public class UISprite : UIWidget
{
	public string spriteName { get; set; } = "";
}

public class UIPanel : MonoBehaviour
{
	public float alpha { get; set; } = 1f;
}

public class UIProgressBar : MonoBehaviour
{
	float m_Value = 1f;
	/// <summary>The filled part, from 0 to 1.</summary>
	public float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
	public float alpha { get; set; } = 1f;
}

/// <summary>Nothing is dragged here: the view stays where it began, and ResetPosition puts it back there.</summary>
public class UIScrollView : MonoBehaviour
{
	Vector3 m_Start;
	void Awake() { m_Start = transform.localPosition; }
	public void ResetPosition() { transform.localPosition = m_Start; }
}
