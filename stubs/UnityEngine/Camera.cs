// Stand-in for the Unity engine: UnityEngine.Camera, its projection between the world and the
// screen (orthographic or perspective, looking along its forward axis).
using System;

namespace UnityEngine
{
    /// <summary>A texture a camera can render into.</summary>
    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        /// <summary>The texture the camera renders into instead of the screen (null: the screen).</summary>
        public RenderTexture targetTexture;

        static float Aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>Half the view's height at distance z in front of the camera.</summary>
        float HalfHeight(float z)
        {
            return orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
        }

        /// <summary>Screen pixels (from the bottom left) and the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeight(local.z);
            return new Vector3((local.x / (h * Aspect) + 1) * Screen.width / 2f, (local.y / h + 1) * Screen.height / 2f, local.z);
        }

        /// <summary>The world point at screen (x, y), position.z in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float h = HalfHeight(position.z);
            var local = new Vector3((position.x * 2f / Screen.width - 1) * h * Aspect, (position.y * 2f / Screen.height - 1) * h, position.z);
            return transform.position + transform.rotation * local;
        }

        /// <summary>The ray from the near plane through the screen point.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1));
            return new Ray(near, far - near);
        }
    }
}
