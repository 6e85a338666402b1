using UnityEngine;

public class BattleEffectCtrl : MonoBehaviour
{
	void Callback_AnimationFinished( SsSprite sprite ) {
		// Removes only this component when the animation finishes; the GameObject stays.
		Destroy(this);
	}
}
