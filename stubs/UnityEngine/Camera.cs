// Stand-in for Unity's Camera (orthographic only): converts between screen, viewport and world
// points from Screen's size, orthographicSize and the camera's transform.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>Half the visible height in world units.</summary>
        public float orthographicSize { get; set; } = 5f;

        public float aspect => Screen.height == 0 ? 1f : (float)Screen.width / Screen.height;

        /// <summary>Screen pixels (x, y) to a world point; z is the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float vx = Screen.width == 0 ? 0.5f : position.x / Screen.width;
            float vy = Screen.height == 0 ? 0.5f : position.y / Screen.height;
            var local = new Vector3((vx - 0.5f) * 2f * orthographicSize * aspect, (vy - 0.5f) * 2f * orthographicSize, position.z);
            return transform.position + transform.rotation * local;
        }

        /// <summary>A world point to viewport coordinates: (0,0) bottom-left, (1,1) top-right; z is the distance in front.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Quaternion r = transform.rotation;
            Vector3 local = new Quaternion(-r.x, -r.y, -r.z, r.w) * (position - transform.position);
            return new Vector3(local.x / (2f * orthographicSize * aspect) + 0.5f, local.y / (2f * orthographicSize) + 0.5f, local.z);
        }
    }
}
