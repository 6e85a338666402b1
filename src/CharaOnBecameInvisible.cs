/*
 * Turns this component off once no camera renders the object, and back on when one does.
 */
using UnityEngine;

/// <summary>
/// アタッチされたオブジェクトを内包するカメラの視野から外れたらコンポーネントをオフにする
/// </summary>
public class CharaOnBecameInvisible : MonoBehaviour
{
    void OnBecameInvisible()
    {
        enabled = false;
    }

    void OnBecameVisible()
    {
        enabled = true;
    }
}
