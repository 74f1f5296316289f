// Stand-in for UnityEngine's components and assets that the scripts touch: legacy Animation (the
// playing clip is tracked; there is no art), Animator bools, AudioSource (counts plays), Camera,
// renderers, Material, Texture, Sprite, Terrain. Nothing is drawn or heard.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationState
    {
        public string name;
        public float speed = 1;
    }

    public class Animation : Behaviour, IEnumerable
    {
        public List<AnimationState> states = new List<AnimationState>();
        public string playing;

        /// <summary>
        /// Any unknown clip name gets a new state here, so Play always returns true, unlike Unity,
        /// where Play returns false for a clip the component does not hold.
        /// </summary>
        AnimationState State(string clip)
        {
            AnimationState s = states.FirstOrDefault(x => x.name == clip);
            if (s == null) states.Add(s = new AnimationState { name = clip });
            return s;
        }

        /// <summary>Clips loop, so the one started keeps playing until another is.</summary>
        public bool Play(string clip) { State(clip); playing = clip; return true; }
        /// <summary>
        /// CrossFade switches at once here; in Unity it blends over time.
        /// </summary>
        public void CrossFade(string clip) { Play(clip); }
        public bool IsPlaying(string clip) { return playing == clip; }
        public IEnumerator GetEnumerator() { return states.ToList().GetEnumerator(); }
    }

    public class Animator : Behaviour
    {
        public Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
    }

    public class AudioSource : Behaviour
    {
        public bool mute;
        public int plays;
        public void Play() { plays++; }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
        }
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Sprite : Object { }

    public class Material : Object
    {
        public Texture mainTexture;
        public Color color = Color.white;
        public Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class MeshFilter : Component { }

    public class TerrainData : Object { }
    public class Terrain : Behaviour
    {
        public TerrainData terrainData;
    }
}
