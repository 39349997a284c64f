// Stand-in for the Unity engine's built-in components that the scripts use (Animator, NavMeshAgent,
// AudioSource, AudioClip, Rigidbody, Collider, BoxCollider) and for UnityEngine.UI: plain C#, only
// the called members. Nothing is animated, simulated or heard; sounds are logged.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Keeps the bools that the scripts set and read.</summary>
    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;

        internal override Component copy()
        {
            var clone = (Animator)base.copy();
            clone.bools = new Dictionary<string, bool>(bools);
            return clone;
        }
    }

    /// <summary>Moves its object straight to the destination at its speed; there is no mesh. Stop
    /// holds it, whatever destination it is given, until Resume.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        Vector3 destination;
        bool stopped;
        public bool hasPath { get; private set; }

        public void SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
        }

        public void ResetPath() => hasPath = false;
        public void Stop() => stopped = true;
        public void Resume() => stopped = false;

        void Update()
        {
            if (!hasPath || stopped) return;
            transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
            if (transform.position == destination) hasPath = false;
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Debug.Log("Play " + clip?.name + " on " + gameObject.name);
        }

        public void Stop()
        {
            isPlaying = false;
            Debug.Log("Stop " + clip?.name + " on " + gameObject.name);
        }

        public void PlayOneShot(AudioClip one_shot) => Debug.Log("PlayOneShot " + one_shot?.name + " on " + gameObject.name);
    }

    public class Rigidbody : Component
    {
        public bool isKinematic, useGravity;
    }

    public class Collider : Behaviour { }

    public class BoxCollider : Collider { }
}

namespace UnityEngine.UI
{
    /// <summary>Only so that the scripts' using of this namespace resolves.</summary>
    public class Text : Behaviour { }
}
