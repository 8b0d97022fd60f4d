// Stand-in for the Unity engine API (not the engine): built-in components without rendering, physics,
// animation or sound; they only keep the values the game sets.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // The first enabled camera on a live object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Object o in Engine.FindAll(typeof(Camera)))
                {
                    Camera cam = (Camera)o;
                    if (cam.enabled && cam.gameObject.tag == "MainCamera") return cam;
                }
                return null;
            }
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class AudioSource : Behaviour
    {
        public bool loop { get; set; }
    }

    public sealed class AnimationClip : Object
    {
        // Placeholder length in seconds.
        public float length { get; set; } = 1f;
    }

    public sealed class AnimationState
    {
        public float normalizedTime { get; set; }
        public float speed { get; set; } = 1f;
    }

    public class Animation : Behaviour
    {
        AnimationClip defaultClip = new AnimationClip();
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationClip clip
        {
            get { return defaultClip; }
            set { defaultClip = value; }
        }

        /// <summary>
        /// An unknown name creates and keeps a new state in this stub, unlike Unity, which returns
        /// null.
        /// </summary>
        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                if (!states.TryGetValue(name, out state))
                {
                    state = new AnimationState();
                    states[name] = state;
                }
                return state;
            }
        }

        string playing;

        public bool Play()
        {
            playing = defaultClip.name;
            return true;
        }

        /// <summary>
        /// Always returns true and only records the name in this stub, unlike Unity, which returns
        /// false when no clip has that name.
        /// </summary>
        public bool Play(string animation)
        {
            playing = animation;
            return true;
        }

        public bool IsPlaying(string name)
        {
            return playing == name;
        }

        public void Rewind()
        {
        }

        public void Sample()
        {
        }

        public void Stop()
        {
            playing = null;
        }
    }
}
