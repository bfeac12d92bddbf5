// Plain stand-in for the Unity engine: rendering components and assets hold their values;
// nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here, while Unity returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        [NonSerialized] internal readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        /// <summary>
        /// Colours set here stay apart from the color field, while in Unity setting "_Color" also
        /// changes material.color.
        /// </summary>
        public void SetColor(string property, Color value) { colors[property] = value; }
        public Material(Shader shader) { name = shader != null ? shader.name : ""; }
        public Material(string name = "") { this.name = name; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
        /// <summary>
        /// This is a unit box scaled by the transform, with no mesh, while Unity's renderer bounds
        /// follow the mesh.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        [NonSerialized] readonly Dictionary<int, Vector3> positions = new Dictionary<int, Vector3>();
        public float startWidth = 1f, endWidth = 1f;
        public Color startColor = Color.white, endColor = Color.white;
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public Vector3 GetPosition(int index) { return positions.TryGetValue(index, out Vector3 p) ? p : Vector3.zero; }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    /// <summary>Plays for its duration (or until stopped when it loops); particles are not simulated.</summary>
    public class ParticleSystem : Component
    {
        public float duration = 1f;
        public bool loop;
        [NonSerialized] float playingUntil = -1f;
        public bool isPlaying { get { return playingUntil >= 0 && (loop || Time.time < playingUntil); } }
        public void Play() { playingUntil = Time.time + duration; }
        public void Stop() { playingUntil = -1f; }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public static Camera main
        {
            get
            {
                return Engine.AllObjects().Where(g => g.activeInHierarchy && g.tag == "MainCamera")
                    .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }

        /// <summary>A camera looking straight down: screen pixels map to the floor around it, one unit per 10 pixels from the screen centre.</summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 p = transform.position;
            var origin = new Vector3(p.x + (pos.x - Screen.width / 2f) / 10f, p.y, p.z + (pos.y - Screen.height / 2f) / 10f);
            return new Ray(origin, Vector3.down);
        }
    }
}
