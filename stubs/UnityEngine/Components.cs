// Stand-in for Unity's built-in components and assets (UI Text, Image and Button, Sprite, AudioClip,
// Animator with its clips' end events, AudioSource, AudioListener, Camera, Renderer, SpriteRenderer,
// ParticleSystem) and the event system's pointer handlers: plain replacements that keep the state the
// scripts set and read, and print what sounds and where particles are emitted. Nothing is drawn or
// played. Not the Unity engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A named blank placeholder for an image asset.</summary>
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    /// <summary>A named blank placeholder for a sound asset, one second long.</summary>
    public class AudioClip : Object
    {
        public float length = 1f;

        public AudioClip(string name) { this.name = name; }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;

        internal AnimatorStateInfo(string state, float normalizedTime)
        {
            this.state = state;
            this.normalizedTime = normalizedTime;
        }

        /// <summary>Time in the state over a one-second clip.</summary>
        public readonly float normalizedTime;

        public bool IsName(string name) { return name == state || name == "Base." + state; }
    }

    public class Animator : Behaviour
    {
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();

        /// <summary>The controller's transitions, which the host sets: the state that a bool parameter's value selects.</summary>
        [SerializeField] Dictionary<string, string> boolStates = new Dictionary<string, string>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        /// <summary>The clips' animation events, which the host sets: the method sent to the object's components when a state's clip ends.</summary>
        [SerializeField] Dictionary<string, string> endEvents = new Dictionary<string, string>();
        [SerializeField] string state = string.Empty;
        float enteredAt;
        bool ended;

        public static int StringToHash(string name)
        {
            int hash = 0;
            foreach (char c in name) hash = unchecked(hash * 31 + c);
            names[hash] = name;
            return hash;
        }

        public string currentState { get { return state; } }

        public void SetBoolState(string parameter, bool value, string stateName) { boolStates[parameter + "=" + value] = stateName; }

        public void SetEndEvent(string stateName, string method) { endEvents[stateName] = method; }

        /// <summary>The end event of the state's clip, once, when the clip has reached its end.</summary>
        internal string TakeEndEvent()
        {
            if (ended || GetCurrentAnimatorStateInfo(0).normalizedTime < 1 || !endEvents.TryGetValue(state, out string method)) return null;
            ended = true;
            return method;
        }

        public void Play(int stateNameHash)
        {
            if (names[stateNameHash] != state) Play(stateNameHash, 0, 0);
        }

        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            state = names[stateNameHash];
            enteredAt = Time.time - normalizedTime;
            ended = false;
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
            if (boolStates.TryGetValue(name + "=" + value, out string next) && next != state) Play(StringToHash(next));
        }

        public bool GetBool(string name) { return bools.TryGetValue(name, out bool value) && value; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(state, Time.time - enteredAt); }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        bool playing;
        float startAt;

        public bool isPlaying
        {
            get { return playing && clip != null && Time.time >= startAt && (loop || Time.time - startAt < clip.length); }
        }

        public void Play() { PlayDelayed(0); }

        public void PlayDelayed(float delay)
        {
            playing = true;
            startAt = Time.time + delay;
            Console.WriteLine("[sound] " + (clip != null ? clip.name : "(no clip)") + (delay > 0 ? " after " + delay + " s" : string.Empty));
        }

        public void Pause() { playing = false; }

        public void Stop() { playing = false; }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class Camera : Behaviour
    {
        /// <summary>The stand-in's camera looks at the screen as it is: a screen point is the world point.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public class Renderer : Component
    {
        public string sortingLayerName = "Default";
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        bool emission;

        /// <summary>Off until a script turns it on; printed when it changes, with where the system is.</summary>
        public bool enableEmission
        {
            get { return emission; }
            set
            {
                if (value != emission) Console.WriteLine("[particles] " + (value ? "emitting at " + transform.position : "stopped"));
                emission = value;
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = string.Empty;
        public TextAnchor alignment;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }

    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }

    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }

    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public class PointerEventData
    {
        public Vector2 position;
    }
}
