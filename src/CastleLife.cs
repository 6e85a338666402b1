/*
 * Shows hit points with a front slider, a delayed slider and a text counter. SetCastleLife sets
 * all three at once. SetCastleLifeGradually tweens from the stored currentLife to the new value
 * through iTween ValueTo callbacks: the front slider eases out over 0.2 s, the delayed slider
 * follows linearly after a 0.2 s pause so the lost portion stays visible, and the text counts over
 * 1 s. The gradual path starts from the previous call's value, so SetCastleLife has to run first.
 */
using UnityEngine;

public class CastleLife : MonoBehaviour {
	[SerializeField]
	private UnityEngine.UI.Slider lifeSlider;			// HP用スライダー
	[SerializeField]
	private UnityEngine.UI.Slider lifeSliderDelayed;	// HP用スライダー
	[SerializeField]
	private UnityEngine.UI.Text counterText;			// HP数値

	private int maxLife;			// 最大 体力
	private int currentLife;		// 現在 体力


	public void SetCastleLife(int current, int max)
	{
		maxLife = max;
		currentLife = current;

		// スライダー更新
		float rate = (float)currentLife / (float)maxLife;
		lifeSlider.value = rate;
		lifeSliderDelayed.value = rate;

		// 数値更新
		string format = "{0,4} / {1,4}";
		counterText.text = string.Format(format, currentLife, maxLife);
	}

	/// <summary>
	/// HPを徐々に減らしていく
	/// </summary>
	/// <param name="current">Current.</param>
	/// <param name="max">Max.</param>
	public void SetCastleLifeGradually(int current, int max)
	{
		maxLife = max;

		// スライダー更新
		float fromHpRate = (float)currentLife / (float)maxLife;
		float fromHp = (float)currentLife;
		
		currentLife = current;
		
		float toHpRate = (float)currentLife / (float)maxLife;
		float toHp = (float)currentLife;

		ValueTransition(fromHpRate, toHpRate, 0.2f, 0.0f, "OnSliderUpdate", iTween.EaseType.easeOutExpo);
		ValueTransition(fromHpRate, toHpRate, 0.8f, 0.2f, "OnSliderDelayedUpdate", iTween.EaseType.linear);
		
		// 数値更新
		ValueTransition(fromHp, toHp, 1.0f, 0.0f, "OnTextUpdate", iTween.EaseType.linear);
	}

	/// <summary>
	/// iTween finds the update handler by its method name on this gameObject.
	/// </summary>
	private void ValueTransition(float from, float to, float duration, float delay, string update, iTween.EaseType easetype)
	{
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", from,
			"to", to,
			"time", duration,
			"delay", delay,
			"onupdate", update,
			"easetype", easetype)
		);
	}

	private void OnSliderUpdate(float value)
	{
		lifeSlider.value = value;
	}
	
	private void OnSliderDelayedUpdate(float value)
	{
		lifeSliderDelayed.value = value;
	}
	
	/// <summary>
	/// The tweened value is a float; it is shown as a whole number.
	/// </summary>
	private void OnTextUpdate(float life)
	{
		string format = "{0,4} / {1,4}";
		counterText.text = string.Format(format, (int)life, maxLife);
	}
}
