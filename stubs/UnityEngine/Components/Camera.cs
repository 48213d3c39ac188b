// Stand-in for the game engine's Camera (UnityEngine): the main camera is the first enabled camera tagged
// "MainCamera" on an active object; it is an orthographic 2D camera, converting screen pixels to the world by its
// position and orthographic size (half the screen's height in world units).
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); } }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = 2f * orthographicSize / Screen.height;
            Vector3 at = transform.position;
            return new Vector3(at.x + (position.x - Screen.width * 0.5f) * unitsPerPixel,
                               at.y + (position.y - Screen.height * 0.5f) * unitsPerPixel,
                               at.z + position.z);
        }
    }
}
