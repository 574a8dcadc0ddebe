// A plain stand-in for the Unity engine, not the engine: nothing is drawn or heard. The camera only
// converts points (an orthographic view of half-height 5 on a 1280 x 720 screen); the others
// remember what they were told.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        const float halfHeight = 5, halfWidth = halfHeight * 1280 / 720f;

        public static Camera main => Engine.objects.Where(o => o != null && o.activeSelf && o.tag == "MainCamera")
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Vector3 ViewportToWorldPoint(Vector3 p) =>
            transform.position + new Vector3((p.x - 0.5f) * 2 * halfWidth, (p.y - 0.5f) * 2 * halfHeight, p.z);

        public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(new Vector3(p.x / 1280, p.y / 720, p.z));
    }

    public class LineRenderer : Component
    {
        readonly Vector3[] positions = new Vector3[2];
        public bool enabled;
        public string sortingLayerName;
        public int sortingOrder;
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class Animator : Behaviour
    {
        /// <summary>The state last played.</summary>
        public string state;
        public void Play(string stateName) => state = stateName;
    }

    public class AudioSource : Behaviour
    {
        public bool played;
        public void Play() => played = true;
    }

    public class Sprite : Object
    {
    }
}
