// Stand-in for the engine's cameras, renderers, meshes, particles and audio (UnityEngine). Nothing
// is drawn or heard: renderers keep their state for the host's screen listing, particle systems
// count what they emit, and an audio source prints the name of each clip it plays.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float fov = 60f;

        public static Camera main => allCameras.FirstOrDefault(c => c.tag == "MainCamera");
        public static Camera mainCamera => main;
        public static Camera[] allCameras =>
            Engine.SceneObjects().SelectMany(g => g.components.OfType<Camera>()).Where(c => c.enabled && !c.destroyed).ToArray();

        float TanHalf => (float)Math.Tan(fov * 0.5f * Mathf.Deg2Rad);
        float Aspect => (float)Screen.width / Screen.height;

        /// <summary>Orthographic: one pixel is one world unit from the camera's position, looking along +z.</summary>
        public Ray ScreenPointToRay(Vector3 p)
        {
            if (orthographic) return new Ray(transform.position + new Vector3(p.x, p.y, 0), Vector3.forward);
            Vector3 d = new Vector3((p.x / Screen.width * 2f - 1f) * TanHalf * Aspect, (p.y / Screen.height * 2f - 1f) * TanHalf, 1f);
            return new Ray(transform.position, transform.rotation * d);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            if (orthographic) return transform.position + p;
            Ray r = ScreenPointToRay(p);
            return r.origin + r.direction * p.z;
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            if (orthographic) return w - transform.position;
            Vector3 l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            if (l.z <= 0f) return new Vector3(-1, -1, l.z);
            return new Vector3((l.x / l.z / (TanHalf * Aspect) + 1f) * 0.5f * Screen.width, (l.y / l.z / TanHalf + 1f) * 0.5f * Screen.height, l.z);
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Material(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material shared;
        public Material sharedMaterial { get => shared; set => shared = value; }
        /// <summary>
        /// Unity's material getter hands back a per-renderer copy of the shared material, but this
        /// stub returns the shared one itself; with none set, it makes one named after the
        /// renderer.
        /// </summary>
        public Material material { get => shared ?? (shared = new Material(name)); set => shared = value; }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public float startWidth, endWidth;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices;
        public Vector2[] uv;
        public int[] triangles;
        public Color[] colors;
        /// <summary>
        /// Both bodies are empty in this stub, while Unity recomputes the bounds and normals from
        /// the mesh data.
        /// </summary>
        public void RecalculateBounds() { }
        public void RecalculateNormals() { }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
        public Mesh sharedMesh { get => mesh; set => mesh = value; }
    }

    public class ParticleSystem : Component
    {
        public int particleCount;
        public void Emit(int count) => particleCount += count;
        public void Clear() => particleCount = 0;
    }

    public class AudioClip : Object
    {
        public float length;
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public bool playOnAwake;
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("[sound] " + clip?.name);
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static Color ambientLight;
        public static Color fogColor;
        public static float fogDensity;
    }
}
