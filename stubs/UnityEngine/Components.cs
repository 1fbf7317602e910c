// Plain stand-in for the Unity engine: animation, sound, camera and art assets. Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    /// Sprites are blank placeholders with a name.
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Camera : Behaviour
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying;

        public void Play() => isPlaying = true;
    }

    /// A trigger, or a bool set true, plays that parameter's clip, as the animation assets would:
    /// a clip takes one second of game time divided by speed, then calls its event by SendMessage
    /// on this object. A newer clip replaces the one playing; inactive objects play nothing.
    public class Animator : Behaviour
    {
        public float speed = 1;
        Dictionary<string, string> clips = new Dictionary<string, string>();
        string playing;
        float progress;

        /// What the engine's animation assets hold: the clip that a parameter plays and its event.
        public void AddClip(string parameter, string animationEvent) => clips[parameter] = animationEvent;

        public void SetTrigger(string name) => Play(name);

        public void SetBool(string name, bool value)
        {
            if (value)
            {
                Play(name);
            }
        }

        void Play(string name)
        {
            if (clips.ContainsKey(name))
            {
                playing = name;
                progress = 0;
            }
        }

        internal void Advance(float deltaTime)
        {
            if (playing == null)
            {
                return;
            }
            progress += deltaTime * speed;
            if (progress >= 1)
            {
                string animationEvent = clips[playing];
                playing = null;
                gameObject.SendMessage(animationEvent);
            }
        }

        internal override Component CopyTo(GameObject owner)
        {
            var copy = (Animator)base.CopyTo(owner);
            copy.playing = null;
            return copy;
        }
    }
}
