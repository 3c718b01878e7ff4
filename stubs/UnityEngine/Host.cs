// Stand-in for the part of the Unity engine that runs frames: not Unity; what a host does for the scripts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        internal static int frame;
        internal static readonly List<GameObject> destroyed = new List<GameObject>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        public static void SetMouseButton(int button, bool held)
        {
            Input.buttons[button] = held;
        }

        /// <summary>
        /// Only Start, Update and coroutines run here; unlike Unity, no FixedUpdate, LateUpdate or
        /// physics step takes place.
        /// </summary>
        public static void Step(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>())
            {
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
            }
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>())
            {
                if (behaviour.started && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.Send("Update");
                }
            }
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>())
            {
                foreach (Coroutine routine in behaviour.routines.ToArray())
                {
                    if (!routine.done && routine.frame < frame && Time.time >= routine.wakeTime)
                    {
                        routine.Step();
                    }
                }
                behaviour.routines.RemoveAll(r => r.done);
            }
            Triggers();
            foreach (GameObject gameObject in destroyed.ToArray())
            {
                gameObject.Dispose();
            }
            destroyed.Clear();
        }

        // Empties the scene and resets Time, for tests.
        public static void Clear()
        {
            GameObject.scene.Clear();
            destroyed.Clear();
            touching.Clear();
            Array.Clear(Input.buttons);
            Time.time = Time.deltaTime = 0f;
        }

        static List<T> Active<T>() => GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();

        // Each pair of boxes that begins to overlap in this frame gets OnTriggerEnter2D, both ways.
        static void Triggers()
        {
            // Unlike Unity, a pair fires without a Rigidbody2D or isTrigger, and layers are
            // ignored; no Stay or Exit message is ever sent.
            List<BoxCollider2D> boxes = Active<BoxCollider2D>();
            HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            List<(BoxCollider2D, BoxCollider2D)> entered = new List<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    if (boxes[i].gameObject != boxes[j].gameObject && Overlap(boxes[i], boxes[j]))
                    {
                        now.Add((boxes[i], boxes[j]));
                        if (!touching.Contains((boxes[i], boxes[j])))
                        {
                            entered.Add((boxes[i], boxes[j]));
                        }
                    }
                }
            }
            touching = now;
            foreach ((BoxCollider2D a, BoxCollider2D b) in entered)
            {
                Send(a, b);
                Send(b, a);
            }
        }

        static void Send(Collider2D to, Collider2D other)
        {
            if (to.gameObject.activeInHierarchy && other.gameObject.activeInHierarchy)
            {
                foreach (MonoBehaviour behaviour in to.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    behaviour.Send("OnTriggerEnter2D", other);
                }
            }
        }

        /// <summary>
        /// Boxes are axis-aligned at the transform's position; unlike Unity's BoxCollider2D,
        /// rotation is ignored and there is no offset.
        /// </summary>
        static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            Vector3 distance = a.transform.position - b.transform.position;
            Vector3 scaleA = a.transform.lossyScale, scaleB = b.transform.lossyScale;
            return Math.Abs(distance.x) * 2f < Math.Abs(a.size.x * scaleA.x) + Math.Abs(b.size.x * scaleB.x)
                && Math.Abs(distance.y) * 2f < Math.Abs(a.size.y * scaleA.y) + Math.Abs(b.size.y * scaleB.y);
        }
    }
}
