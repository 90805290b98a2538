// Stand-in for Unity's engine: sound, animation, particles and UI, recorded rather than played or drawn.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    /// <summary>Records what would be heard: the clip played last and whether the source is playing.</summary>
    public class AudioSource : Component
    {
        float vol = 1f;
        public AudioClip clip;
        public bool loop;
        public bool isPlaying;
        public AudioClip lastPlayed;

        public float volume
        {
            get => vol;
            set => vol = Mathf.Clamp(value, 0f, 1f);
        }

        public void Play()
        {
            isPlaying = true;
            lastPlayed = clip;
        }

        public void Stop() => isPlaying = false;

        public void PlayOneShot(AudioClip oneShot) => lastPlayed = oneShot;
    }

    /// <summary>Records the triggers and bools that it is given; animation events come by SendMessage.</summary>
    public class Animator : Component
    {
        public readonly List<string> triggers = new List<string>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        /// <summary>
        /// Triggers are only appended here and never consumed or reset, unlike Unity, where a
        /// transition that fires uses up its trigger.
        /// </summary>
        public void SetTrigger(string name) => triggers.Add(name);
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
    }

    public class ParticleSystem : Component
    {
        public int timesPlayed;

        public void Play() => timesPlayed++;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in listeners.ToArray()) call(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    /// <summary>Keeps its value within minValue..maxValue and tells the listeners of each change.</summary>
    public class Slider : MonoBehaviour
    {
        public class SliderEvent : UnityEvent<float> { }

        float min, max = 1f, current;
        public SliderEvent onValueChanged = new SliderEvent();

        public float minValue
        {
            get => min;
            set
            {
                min = value;
                this.value = current;
            }
        }

        public float maxValue
        {
            get => max;
            set
            {
                max = value;
                this.value = current;
            }
        }

        public float value
        {
            get => current;
            set
            {
                float clamped = Mathf.Clamp(value, min, max);
                if (clamped == current) return;
                current = clamped;
                onValueChanged.Invoke(current);
            }
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";
    }
}
