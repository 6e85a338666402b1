// Stand-in for the SpriteStudio player: a sprite steps through its animation's frames and reports when its plays are done; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class SsAnimation : Object
{
	// not the plug-in's API: the length that a host or a test gives an animation
	public int FrameCount = 30;
	public int FPS = 30;
}

public class SsAssetDatabase : MonoBehaviour
{
	public List<SsAnimation> m_Animations = new List<SsAnimation>();

	/// <summary>Missing art: a name not in the list gives a blank animation of the default length.</summary>
	public SsAnimation GetAnime(string name)
	{
		var anime = m_Animations.Find(a => a.name == name);
		if (anime == null) { anime = new SsAnimation { name = name }; m_Animations.Add(anime); }
		return anime;
	}
}

public class SsSprite : MonoBehaviour
{
	public delegate void AnimationCallback(SsSprite sprite);

	/// <summary>Called when the animation has played PlayCount times (0 plays it for ever).</summary>
	public AnimationCallback AnimationFinished;
	public SsAnimation Animation;
	public int PlayCount;
	public float Speed = 1f;
	public float AnimFrame;
	public bool hFlip;
	int m_Plays;
	bool m_Playing = true;

	public void Play() { AnimFrame = 0f; m_Plays = 0; m_Playing = true; }

	void Update()
	{
		if (!m_Playing || Animation == null) return;
		AnimFrame += Speed * Animation.FPS * Time.deltaTime;
		if (AnimFrame < Animation.FrameCount) return;
		if (PlayCount > 0 && ++m_Plays >= PlayCount)
		{
			AnimFrame = Animation.FrameCount - 1;
			m_Playing = false;
			if (AnimationFinished != null) AnimationFinished(this);
			return;
		}
		AnimFrame %= Animation.FrameCount;
	}
}
