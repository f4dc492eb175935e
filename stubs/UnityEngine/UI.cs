// Stand-in for the Unity engine, the host, which is not on these machines and is not rebuilt: UI
// labels and buttons, events, audio mixer snapshots and the image effect the scripts use.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
                call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        // Stand-in's own: the snapshot last transitioned to.
        public AudioMixerSnapshot activeSnapshot { get; internal set; }
    }

    public class AudioMixerSnapshot : Object
    {
        public AudioMixer audioMixer { get; }

        public AudioMixerSnapshot(AudioMixer mixer, string name)
        {
            audioMixer = mixer;
            this.name = name;
        }

        // Makes this snapshot the active one; the fade time is not played out.
        public void TransitionTo(float timeToReach) { audioMixer.activeSnapshot = this; }
    }
}

namespace UnityStandardAssets.ImageEffects
{
    public class VignetteAndChromaticAberration : UnityEngine.MonoBehaviour
    {
        public float chromaticAberration = 0.2f;
    }
}
