// Stand-in for the Unity engine's components: Camera (orthographic), Rigidbody and colliders (no
// physics step), MeshRenderer with Material, MeshFilter with Mesh, AudioSource (logs what it
// plays), and AndroidJavaObject, the Android device's side, which logs each call (no Java VM here).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity components as data only: every camera is orthographic and maps points from
    /// its position and the screen size alone, ignoring rotation, and Camera.main takes the first
    /// enabled camera rather than the one tagged MainCamera; bodies and colliders never move or
    /// collide, and sounds and Android calls are only written to the log.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        // The first active camera in the scene.
        public static Camera main => Engine.roots.SelectMany(r => r.GetComponentsInChildren<Camera>()).FirstOrDefault(c => c.enabled);

        float HalfWidth => orthographicSize * Screen.width / Screen.height;

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / HalfWidth * Screen.width / 2 + Screen.width / 2f, (p.y - c.y) / orthographicSize * Screen.height / 2 + Screen.height / 2f, p.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) / (Screen.width / 2f) * HalfWidth, c.y + (p.y - Screen.height / 2f) / (Screen.height / 2f) * orthographicSize, c.z + p.z);
        }
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public float mass = 1, drag, angularDrag = 0.05f;
        public Vector3 velocity;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
    }

    public class CapsuleCollider : Collider
    {
    }

    public class SphereCollider : Collider
    {
    }

    public class MeshCollider : Collider
    {
    }

    public class Material : ICopied
    {
        Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color color) => colors[name] = color;
        public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : Color.white;

        object ICopied.Copy() => new Material { colors = new Dictionary<string, Color>(colors) };
    }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class Mesh : ICopied
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];

        public void Clear()
        {
            vertices = new Vector3[0];
            triangles = new int[0];
        }

        object ICopied.Copy() => new Mesh { vertices = (Vector3[])vertices.Clone(), triangles = (int[])triangles.Clone() };
    }

    public class MeshFilter : Component
    {
        public Mesh mesh = new Mesh();
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play() => Debug.Log("AudioSource plays " + (clip ? clip.name : "nothing"));
    }

    public class AndroidJavaObject : System.IDisposable
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args) => Log(methodName, args);

        // No Java object is held here, so there is nothing to release.
        public void Dispose()
        {
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Log(methodName, args);
            // Unity returns the Java method's result, but this stub always gives default(T).
            return default(T);
        }

        void Log(string methodName, object[] args)
        {
            string list = string.Join(", ", args.Select(a => a is string s ? "\"" + s + "\"" : a is bool b ? (b ? "true" : "false") : a.ToString()));
            Debug.Log("AndroidJavaObject " + className + "." + methodName + "(" + list + ")");
        }
    }
}
