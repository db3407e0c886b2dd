// Stand-in for Unity's engine (UnityEngine): vectors, colour, camera, physics raycast, input,
// audio, scenes and the UI graphics the game's scripts call. Unity is not on this machine; this is
// a plain stand-in with only the members the scripts use.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        public Vector3 normalized { get { float length = magnitude; return length > 1e-5f ? this * (1 / length) : zero; } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 toTarget = target - current;
            float distance = toTarget.magnitude;
            return distance <= maxDistanceDelta ? target : current + toTarget * (maxDistanceDelta / distance);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
    }

    public static class Mathf
    {
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static float Clamp01(float value) { return Math.Clamp(value, 0f, 1f); }
    }

    /// <summary>An orthographic camera.</summary>
    public class Camera : Component
    {
        public float orthographicSize = 5;
        public float aspect = 16f / 9;

        /// <summary>
        /// Returns the first Camera found, with no tag check, unlike Unity, which returns the first
        /// enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main { get { return FindObjectOfType<Camera>(); } }

        /// <summary>x and y run from 0 to 1 across the view; z is the depth from the camera.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            // Uses the camera's position alone and ignores its rotation, unlike Unity, which
            // applies the camera's full transform and projection.
            Vector3 offset = position - transform.position;
            return new Vector3(offset.x / (2 * orthographicSize * aspect) + 0.5f, offset.y / (2 * orthographicSize) + 0.5f, offset.z);
        }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public struct RaycastHit
    {
        public float distance;
    }

    /// <summary>A sphere centred on its transform.</summary>
    public class SphereCollider : Component
    {
        public float radius = 0.5f;
    }

    public static class Physics
    {
        /// <summary>Hits the first sphere of an active GameObject whose layer is in the mask.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            direction = direction.normalized;
            float nearest = float.MaxValue;
            foreach (GameObject gameObject in StandInEngine.objects)
            {
                // Only SphereCollider components can be hit here, unlike Unity, which tests every
                // enabled collider shape.
                SphereCollider sphere = gameObject.GetComponent<SphereCollider>();
                if (sphere == null || !gameObject.activeSelf || (layerMask & (1 << gameObject.layer)) == 0) continue;
                Vector3 toCentre = sphere.transform.position - origin;
                float along = toCentre.x * direction.x + toCentre.y * direction.y + toCentre.z * direction.z;
                float besideSquared = toCentre.magnitude * toCentre.magnitude - along * along;
                float radiusSquared = sphere.radius * sphere.radius;
                if (besideSquared > radiusSquared) continue;
                float enter = along - (float)Math.Sqrt(radiusSquared - besideSquared);
                if (enter >= 0 && enter < nearest) nearest = enter;
            }
            hitInfo = new RaycastHit { distance = nearest };
            return nearest <= maxDistance;
        }
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public static class Input
    {
        /// <summary>True in the frame after StandInEngine.Press(key).</summary>
        public static bool GetKeyDown(KeyCode key) { return StandInEngine.keysDown.Contains(key); }
    }

    public class AudioClip : Object { }

    /// <summary>The stand-in speaker writes each clip's name to standard output unless muted.</summary>
    public class AudioSource : Component
    {
        public bool mute;
        public void PlayOneShot(AudioClip clip)
        {
            if (!mute) Console.WriteLine("[sound] " + clip.name);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Scenes are not written: loading one records and prints its name.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            // The name is recorded at once and no scene is loaded, unlike Unity, which loads the
            // scene at the start of the next frame.
            StandInEngine.LoadedScene = sceneName;
            Console.WriteLine("[scene] " + sceneName);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Component
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Image : Graphic
    {
        public float fillAmount = 1;
    }
}
