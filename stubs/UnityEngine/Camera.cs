// Stand-in for Unity's UnityEngine.Camera: an orthographic view's numbers (no rendering); Camera.main is the enabled camera tagged "MainCamera".
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float depth;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public int cullingMask = -1;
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
        public int pixelWidth { get { return (int)pixelRect.width; } }
        public int pixelHeight { get { return (int)pixelRect.height; } }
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

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect pr = pixelRect;
            Vector3 local = new Vector3(
                ((position.x - pr.x) / pr.width - 0.5f) * 2f * orthographicSize * aspect,
                ((position.y - pr.y) / pr.height - 0.5f) * 2f * orthographicSize,
                position.z);
            return transform.position + transform.TransformDirection(local);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 s = WorldToScreenPoint(position);
            Rect pr = pixelRect;
            return new Vector3((s.x - pr.x) / pr.width, (s.y - pr.y) / pr.height, s.z);
        }
    }
}
