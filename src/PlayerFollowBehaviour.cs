/*
 * Moves the camera so Target sits at the horizontal center and 40% up the view. The camera glides
 * there with SmoothDamp, or jumps at once when the target's PlayerMapController has
 * m_PlayerFleazeFlg set.
 */
using UnityEngine;

public class PlayerFollowBehaviour : MonoBehaviour
{
    // 追いかける対象のTransformを取得
    public UnityEngine.Transform Target;
    // 移動にかかる時間
    public float DampTime = 0.15f;

    private Camera m_camera;
    private Vector3 point;
    private Vector3 delta;
    private Vector3 destination;
    /// <summary>
    /// SmoothDamp's running velocity, carried across frames through ref.
    /// </summary>
    private Vector3 velocity = Vector3.zero;

    // Use this for initialization
    void Start()
    {
        m_camera = GetComponent<Camera>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Target)
        {
            point = m_camera.WorldToViewportPoint(Target.position);
            // Only x and y are replaced; z keeps the target's distance from the camera, so the
            // world point lies in the target's plane.
            point.x = 0.5f;
            point.y = 0.4f;
            delta = Target.position - m_camera.ViewportToWorldPoint(point);
            // Shifting the camera by this gap puts the target on that viewport point.
            destination = transform.position + delta;

            if (Target.gameObject.GetComponent<PlayerMapController>() != null && Target.gameObject.GetComponent<PlayerMapController>().m_PlayerFleazeFlg)
            {
                //  パーティが全滅した時
                transform.position = destination;
            }
            else
            {
                //  対象のオブジェクトまで
                //　カメラをゆっくり移動させます
                transform.position = Vector3.SmoothDamp(transform.position, destination, ref velocity, DampTime);
            }
        }
    }
}
