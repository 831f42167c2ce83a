// Stand-in for Unity's built-in components this project calls: Animator (named states from the
// prefab; a state may end in an animation event sent to the object's components), AudioSource
// ("plays" by printing one line naming the clip), Rigidbody2D and Canvas.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public class AnimatorState
    {
        public string name;
        public float length;
        public string @event;
    }

    public class Animator : Behaviour
    {
        public List<AnimatorState> states = new List<AnimatorState>();
        public float speed = 1f;
        [NonSerialized]
        public string currentState;
        [NonSerialized]
        float left;
        [NonSerialized]
        bool pendingEvent;

        public void Play(string stateName)
        {
            currentState = stateName;
            // A name that matches no state still becomes currentState and plays nothing, with no
            // message, while Unity logs a warning that the state could not be found.
            AnimatorState state = states.Find(s => s.name == stateName);
            pendingEvent = state != null && !string.IsNullOrEmpty(state.@event);
            left = state == null ? 0f : state.length;
            if (pendingEvent)
                EngineLoop.Frame += Tick;
        }

        /// <summary>Layers are not kept apart: the state plays from its start.</summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            Play(stateName);
        }

        /// <summary>Advances the current state by dt seconds.</summary>
        public void Update(float deltaTime)
        {
            if (pendingEvent && deltaTime > 0)
                Tick(deltaTime, deltaTime);
        }

        public void StopPlayback()
        {
            Stop();
        }

        void Stop()
        {
            if (pendingEvent)
                EngineLoop.Frame -= Tick;
            pendingEvent = false;
        }

        void Tick(float dt, float unscaledDt)
        {
            if (destroyed || !gameObject.activeInHierarchy)
            {
                Stop();
                return;
            }
            left -= dt * speed;
            if (left > 0)
                return;
            AnimatorState state = states.Find(s => s.name == currentState);
            Stop();
            if (state != null)
                gameObject.SendMessage(state.@event);
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        [NonSerialized]
        public bool isPlaying;
        [NonSerialized]
        bool paused;

        public void Play()
        {
            if (clip == null)
                return;
            isPlaying = true;
            paused = false;
            Console.WriteLine("♪ " + name + ": " + clip.name + (loop ? " (loop)" : ""));
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot != null)
                Console.WriteLine("♪ " + name + ": " + oneShot.name);
        }

        public void Stop()
        {
            isPlaying = false;
            paused = false;
        }

        public void Pause()
        {
            if (isPlaying)
            {
                isPlaying = false;
                paused = true;
                Console.WriteLine("♪ " + name + ": paused");
            }
        }

        public void UnPause()
        {
            if (paused)
            {
                isPlaying = true;
                paused = false;
                Console.WriteLine("♪ " + name + ": resumed " + (clip != null ? clip.name : ""));
            }
        }
    }

    public class Rigidbody2D : Component
    {
        /// <summary>
        /// Nothing in this stub reads velocity, so the body never moves, unlike Unity, whose
        /// physics moves a Rigidbody2D by its velocity each fixed step.
        /// </summary>
        public Vector2 velocity;
    }

    public class Canvas : Behaviour
    {
        public bool overrideSorting;
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }
}
