using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CityMapCameraController : MonoBehaviour
{
    public Camera Camera
    {
        get;
        private set;
    }

    public float Zoom = 1f;

    public float PixelToUnits = 100f;

    private Vector3 m_vCamRealPos;

    void Start ()
    {
        Camera = GetComponent<Camera>();
    }


    void LateUpdate ()
    {
        Camera.orthographicSize = Zoom;

        // World position of the screen's bottom-left corner, taken before snapping.
        Vector3 o = Camera.ScreenPointToRay(Vector3.zero).origin;

        m_vCamRealPos = transform.position;

        Vector3 pos = transform.position;
        // The view is 2 * orthographicSize units high over Screen.height pixels.
        float unitPerPix = 2f * Camera.orthographicSize / Screen.height;

        // Take away the remainder so that corner lands on a pixel grid. With Zoom 1 on a
        // 720-pixel-high screen, one pixel is 2/720 units.
        pos.x -= o.x % unitPerPix;
        pos.y -= o.y % unitPerPix;

        transform.position = pos;

    }

    /// <summary>
    /// Put back the unsnapped position after rendering, so snapping never builds up across frames.
    /// </summary>
    private void OnPostRender()
    {
        transform.position = m_vCamRealPos;
    }

}
