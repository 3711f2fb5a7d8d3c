// Stand-in for Unity's UnityEngine.Camera: an orthographic view's numbers (no rendering); Camera.main is the enabled camera tagged "MainCamera".

namespace UnityEngine
{
    /// <summary>
    /// Projection here is always orthographic, whereas a Unity camera can be perspective;
    /// WorldToScreenPoint's z is depth along the camera's forward axis.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Player.LiveObjects())
                {
                    if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                    Camera cam = go.FindComponent(typeof(Camera)) as Camera;
                    if (cam != null && cam.enabled) return cam;
                }
                return null;
            }
        }

        public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
        public float aspect { get { return pixelRect.width / pixelRect.height; } }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = transform.InverseTransformDirection(position - transform.position);
            Rect pr = pixelRect;
            return new Vector3(
                pr.x + (0.5f + local.x / (2f * orthographicSize * aspect)) * pr.width,
                pr.y + (0.5f + local.y / (2f * orthographicSize)) * pr.height,
                local.z);
        }
    }
}
