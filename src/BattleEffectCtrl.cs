using UnityEngine;

public class BattleEffectCtrl : MonoBehaviour
{
	void Callback_AnimationFinished( SsSprite sprite ) {
		// Removes the effect's GameObject when the animation finishes.
		Destroy(gameObject);
	}
}
