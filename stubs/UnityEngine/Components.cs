// Stands in for UnityEngine's built-in components and assets that the project touches (Animation,
// Animator, AudioSource, Camera, Collider, Renderer, MeshFilter, ParticleSystem, Mesh, Material,
// clips, textures...), and GUI, Handheld, RaycastHit. A plain stand-in: nothing is drawn, played or
// simulated; each object holds what is set on it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // An Animation has no real clips: a state exists for any name asked for, and Play marks the
    // named state playing (enabled) and stops the others.
    public sealed class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();

        // The default clip; set by whoever builds the object (a scene or prefab in the engine).
        public AnimationClip clip { get; set; }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                if (!m_states.TryGetValue(name, out state))
                {
                    state = new AnimationState();
                    m_states[name] = state;
                }
                return state;
            }
        }

        public bool Play()
        {
            if (clip == null)
                return false;
            return Play(clip.name);
        }

        public bool Play(string animation)
        {
            return Play(animation, PlayMode.StopAll);
        }

        public bool Play(string animation, PlayMode mode)
        {
            AnimationState playing = this[animation];
            foreach (AnimationState state in m_states.Values)
            {
                if (state != playing)
                    Rewind(state);
            }
            playing.enabled = true;
            playing.weight = 1f;
            playing.m_justPlayed = true;
            return true;
        }

        // A state plays until its time reaches the length of the clip it names (the default
        // clip's length; a state with no known clip plays for one frame). Time counts from the
        // frame after Play, so the scripts' Update sees a state playing at least once.
        public bool isPlaying
        {
            get
            {
                foreach (AnimationState state in m_states.Values)
                {
                    if (state.enabled)
                        return true;
                }
                return false;
            }
        }

        // EngineLoop calls this after the scripts' Update each frame, while the Animation is active.
        internal void Update()
        {
            foreach (KeyValuePair<string, AnimationState> pair in m_states)
            {
                AnimationState state = pair.Value;
                if (!state.enabled)
                    continue;
                if (state.m_justPlayed)
                {
                    state.m_justPlayed = false;
                    continue;
                }
                float length = clip != null && clip.name == pair.Key ? clip.length : 0f;
                state.normalizedTime = length > 0f ? state.normalizedTime + Time.deltaTime / length : 1f;
                if (state.normalizedTime >= 1f)
                    Rewind(state);
            }
        }

        // Applies the states' current times; with no curves there is nothing to apply.
        public void Sample()
        {
        }

        public void Stop()
        {
            foreach (AnimationState state in m_states.Values)
                Rewind(state);
        }

        private static void Rewind(AnimationState state)
        {
            state.enabled = false;
            state.normalizedTime = 0f;
        }
    }

    [Serializable]
    public sealed class AnimationState
    {
        public bool enabled { get; set; }

        public float normalizedTime { get; set; }

        public float weight { get; set; }

        // Set by Play; the state's time starts to run in the next frame.
        internal bool m_justPlayed;
    }

    public enum PlayMode
    {
        StopAll,
    }

    public sealed class AnimationClip : Object
    {
        // Seconds; set by whoever builds the clip (an asset in the engine).
        public float length { get; set; }
    }

    // Holds keys only as a count; no key is added through the members the project uses.
    [Serializable]
    public class AnimationCurve
    {
        internal int m_keyCount;

        public AnimationCurve()
        {
        }

        public int length
        {
            get { return m_keyCount; }
        }
    }

    // Nothing is animated here: triggers are taken and dropped.
    public class Animator : Behaviour
    {
        public void SetTrigger(string name)
        {
        }

        public void ResetTrigger(string name)
        {
        }
    }

    public sealed class AudioSource : Behaviour
    {
        /// <summary>Not Unity API: the stand-in's record of the clip names played, oldest first.</summary>
        public static readonly List<string> Played = new List<string>();

        private float m_volume = 1f;

        // The clip Play plays; set by whoever builds the object (a scene or prefab in the engine).
        public AudioClip clip { get; set; }

        public float volume
        {
            get { return m_volume; }
            set { m_volume = Mathf.Clamp01(value); }
        }

        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            if (clip == null)
                return;
            lock (Played)
                Played.Add(clip.name);
            Console.WriteLine("AudioSource.Play: " + clip.name);
        }
    }

    public sealed class AudioClip : Object
    {
    }

    public sealed class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;

        public float orthographicSize { get; set; } = 5f;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public sealed class BoxCollider : Collider
    {
    }

    public class Renderer : Component
    {
        // Set by whoever builds the object (a scene or prefab in the engine).
        public Material[] sharedMaterials { get; set; } = new Material[0];
    }

    public sealed class MeshRenderer : Renderer
    {
    }

    public sealed class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    // Nothing is drawn here: a mesh takes its data and keeps none.
    public sealed class Mesh : Object
    {
        public Mesh()
        {
        }

        public int[] triangles
        {
            set { }
        }

        public void Clear()
        {
        }

        public void SetVertices(List<Vector3> inVertices)
        {
        }

        public void SetColors(List<Color> inColors)
        {
        }

        public void SetUVs(int channel, List<Vector2> uvs)
        {
        }
    }

    // Nothing is drawn here: a material takes its shader values and keeps none.
    public sealed class Material : Object
    {
        public void SetColor(string name, Color value)
        {
        }

        public void SetFloat(string name, float value)
        {
        }

        public void SetVector(string name, Vector4 value)
        {
        }
    }

    // Nothing is drawn here: there is nothing to play or emit.
    public sealed class ParticleSystem : Component
    {
        public void Play()
        {
        }

        public EmissionModule emission
        {
            get { return new EmissionModule(); }
        }

        public struct EmissionModule
        {
            public bool enabled
            {
                set { }
            }
        }
    }

    public sealed class TextAsset : Object
    {
        // Set by whoever builds the asset (the engine imports it from a file).
        public byte[] bytes { get; set; }
    }

    public class Texture : Object
    {
    }

    public abstract class StateMachineBehaviour : Object
    {
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
    }

    public static class GUI
    {
        // Nothing is drawn.
        public static void Label(Rect position, string text)
        {
        }
    }

    public static class Handheld
    {
        // No video is played; the request is printed.
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            Console.WriteLine("PlayFullScreenMovie: " + path);
            return true;
        }
    }

    public enum FullScreenMovieControlMode
    {
        CancelOnInput,
    }

    public enum FullScreenMovieScalingMode
    {
        AspectFill,
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
