/*
 * Keeps an orthographic camera at a fixed pixel scale and snaps it to the pixel grid only while it
 * renders. OnPostRender then restores the unsnapped position, so other code sees the exact
 * position between frames.
 */
using UnityEngine;

namespace CreativeSpore
{
    [RequireComponent(typeof(Camera))]
    public class Camera2DController : MonoBehaviour
    {   
        public Camera Camera { get; private set; }
        
        public float Zoom = 1.0f;
        public float PixelToUnits = 100f;
        
        Vector3 m_vCamRealPos;

        void Start()
        {
            Camera = GetComponent<Camera>();
        }
        
        void LateUpdate()
        {
            // Half the screen height in world units; e.g. height 600, Zoom 1 and PixelToUnits 100
            // give size 3.
            Camera.orthographicSize = Screen.height / (2f * Zoom * PixelToUnits);
    
            var position = Camera.ScreenPointToRay(Vector3.zero).origin;
            // Saved before snapping so OnPostRender can put it back.
            m_vCamRealPos = transform.position;
            //align the camera to zoom step
            Vector3 pos = transform.position;
            float unitsPerPixel = 1.0f / (Zoom * PixelToUnits);
            // Subtracts the remainder of the screen origin's world position; e.g. 0.013 with 0.01
            // units per pixel moves back 0.003.
            pos.x -= (position.x % unitsPerPixel);
            pos.y -= (position.y % unitsPerPixel);
            transform.position = pos;
        }

        void OnPostRender()
        {
            //revert the camera to the realPosition
            transform.position = m_vCamRealPos;
        }
    }

}
