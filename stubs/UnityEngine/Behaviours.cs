// Stand-in for the Unity engine's behaviours, coroutines and components: not Unity, only what the game calls.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Component
    {
        internal List<Coroutine> routines = new List<Coroutine>();
        internal bool awoken, started;

        // The messages are the scripts' own private methods.
        internal void Send(string message, params object[] args)
        {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal void Enable()
        {
            if (!awoken)
            {
                awoken = true;
                Send("Awake");
            }
            Send("OnEnable");
        }

        // Runs to the first yield at once.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(routine);
            routines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            routine.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine routine in routines)
            {
                routine.done = true;
            }
        }
    }

    public class Coroutine
    {
        readonly IEnumerator routine;
        internal bool done;
        internal int frame;
        internal float wakeTime;

        internal Coroutine(IEnumerator routine)
        {
            this.routine = routine;
        }

        // A null yield waits for the next frame, WaitForSeconds for that much of Time.time.
        internal void Step()
        {
            frame = Host.frame;
            if (!routine.MoveNext())
            {
                done = true;
            }
            else
            {
                wakeTime = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // A blank placeholder with a size in world units.
    public class Sprite : Object
    {
        public Vector2 size;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public int sortingOrder;

        public Bounds bounds => new Bounds { size = sprite is null ? Vector3.zero : new Vector3(sprite.size.x * transform.lossyScale.x, sprite.size.y * transform.lossyScale.y, 0f) };
    }

    public class Collider2D : Component
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
    }

    public class AudioClip : Object
    {
    }

    // Nothing is heard.
    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public float fillAmount = 1f;
    }

    public class Text : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.SocialPlatforms
{
    // Empty: Player.cs names the namespace and uses nothing in it.
    internal class Placeholder
    {
    }
}
