/*
 * Delivers mouse events to objects. Any GenericMouseEvent wakes the single MouseEventProccessor,
 * which each frame picks the first object under the mouse that has a mouse event component. It
 * sends button events, and enter and exit events when enabled, to every enabled such component on
 * that object, each of which raises MouseEvent. ParticleSystemEvent separately watches its
 * particle system and raises a done event when playing stops.
 */
using System.Linq;
using UnityEngine;

namespace EduUtils.Events
{
    public enum MouseEventType
    {
        MouseDown,
        MouseUp,
        CLICK,
        ENTER,
        EXIT,
        /// <summary>
        /// Has the same value as CLICK, so either name matches a click.
        /// </summary>
        Click = CLICK
    }

    interface IMouseEventTarget
    {
        bool enabled { get; }

        void Raise(MouseEventType type);
    }

    /// <summary>
    /// Raises MouseEvent for its object; the target is the object itself when T is GameObject, else
    /// its component of type T.
    /// </summary>
    public abstract class GenericMouseEvent<T> : MonoBehaviour, IMouseEventTarget
    {
        public delegate void MouseDelegate(T target, MouseEventType type);

        public event MouseDelegate MouseEvent;

        void Awake()
        {
            // Reading Instance creates the processor if none exists, so mouse events run as soon
            // as any target wakes.
            _ = MouseEventProccessor.Instance;
        }

        void IMouseEventTarget.Raise(MouseEventType type)
        {
            if (MouseEvent != null)
            {
                // For any other T the component may be absent, in which case subscribers get null.
                MouseEvent(typeof(T) == typeof(GameObject) ? (T)(object)gameObject : GetComponent<T>(), type);
            }
        }
    }

    public class MouseEventSystem : GenericMouseEvent<GameObject>
    {
    }

    public class SequenceMouseEvent : GenericMouseEvent<EduUtils.Visual.ObjectSequence>
    {
    }

    /// <summary>
    /// Finds the object under the mouse each frame and sends it the button's events.
    /// </summary>
    public class MouseEventProccessor : MonoBehaviour
    {
        static MouseEventProccessor instance;

        public bool captureMouseMouveEvents;

        GameObject over;

        public static MouseEventProccessor Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameObject("MouseEventProccessor").AddComponent<MouseEventProccessor>();
                }
                return instance;
            }
        }

        void Update()
        {
            Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Only the first overlapping collider whose object has a target counts, so when
            // targets are stacked only one object gets the events.
            GameObject hit = Physics2D.OverlapPointAll(point).Select(c => c.gameObject).FirstOrDefault(g => g.GetComponent<IMouseEventTarget>() != null);
            // Enter and exit are tracked only while captureMouseMouveEvents is on; otherwise over
            // is never updated.
            if (captureMouseMouveEvents && hit != over)
            {
                send(over, MouseEventType.EXIT);
                send(hit, MouseEventType.ENTER);
                over = hit;
            }
            if (Input.GetMouseButtonDown(0))
            {
                send(hit, MouseEventType.MouseDown);
            }
            // On release, MouseUp and then CLICK go to whatever is under the mouse at that moment,
            // even if the press began elsewhere.
            if (Input.GetMouseButtonUp(0))
            {
                send(hit, MouseEventType.MouseUp);
                send(hit, MouseEventType.CLICK);
            }
        }

        static void send(GameObject target, MouseEventType type)
        {
            if (target == null)
            {
                return;
            }
            foreach (IMouseEventTarget t in target.GetComponents<IMouseEventTarget>().Where(t => t.enabled))
            {
                t.Raise(type);
            }
        }
    }

    /// <summary>
    /// Raises ParticleSystemDone each time the particle system on its object stops playing.
    /// </summary>
    public class ParticleSystemEvent : MonoBehaviour
    {
        public delegate void ParticlySystemDoneDelegate(ParticleSystemEvent target);

        public event ParticlySystemDoneDelegate ParticleSystemDone;

        bool wasPlaying;

        public ParticleSystem attachedParticleSystem
        {
            get { return GetComponent<ParticleSystem>(); }
        }

        void Update()
        {
            bool playing = attachedParticleSystem.isPlaying;
            // Fires only on the falling edge: once per stop, and never for a system not seen
            // playing, since wasPlaying starts false.
            if (wasPlaying && !playing && ParticleSystemDone != null)
            {
                ParticleSystemDone(this);
            }
            wasPlaying = playing;
        }

        public void ResetEvent()
        {
            // Drops every subscriber at once.
            ParticleSystemDone = null;
        }
    }
}
