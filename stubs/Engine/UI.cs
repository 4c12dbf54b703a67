// Stand-in for Unity's UnityEvent, uGUI widgets (hold their values, nothing drawn), EventSystem and Tilemaps.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        List<Delegate> persistent = new List<Delegate>(), runtime = new List<Delegate>();

        protected void AddPersistent(Delegate call) => persistent.Add(call);
        protected void AddRuntime(Delegate call) => runtime.Add(call);
        public int GetPersistentEventCount() => persistent.Count;
        /// <summary>The listeners to call: persistent first, none on a destroyed object.</summary>
        protected Delegate[] Calls() => persistent.Concat(runtime).Where(a => !(a.Target is Object o && o == null)).ToArray();

        /// <summary>For Instantiate: persistent calls on objects inside the copied hierarchy go to the copies.</summary>
        internal UnityEventBase CloneFor(Dictionary<Object, Object> map)
        {
            var e = (UnityEventBase)MemberwiseClone();
            e.runtime = new List<Delegate>();
            e.persistent = persistent.Select(a => a.Target is Object o && map.TryGetValue(o, out Object copy) ? Delegate.CreateDelegate(a.GetType(), copy, a.Method) : a).ToList();
            return e;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        /// <summary>Host side: wires a listener the way the inspector does (a persistent call).</summary>
        public void AddPersistentListener(UnityAction call) => AddPersistent(call);
        public void AddListener(UnityAction call) => AddRuntime(call);
        public void Invoke() { foreach (UnityAction a in Calls()) a(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        /// <summary>Host side: wires a listener the way the inspector does (a persistent call).</summary>
        public void AddPersistentListener(UnityAction<T0> call) => AddPersistent(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in Calls()) a(arg0); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public Material material { get; set; } = new Material("UI Default");
        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
    }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
    }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
        public Image image => GetComponent<Image>();
        public void Select() => EventSystems.EventSystem.current?.SetSelectedGameObject(gameObject);
    }

    public class Button : Selectable
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class Toggle : Selectable
    {
        /// <summary>
        /// Setting isOn only stores it; Unity's Toggle also fires onValueChanged.
        /// </summary>
        public bool isOn { get; set; }
    }

    public class Slider : Selectable
    {
        /// <summary>
        /// The value is stored unclamped and fires no event, whereas Unity's Slider clamps it to
        /// minValue..maxValue and fires onValueChanged.
        /// </summary>
        public float value { get; set; }
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour { }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current { get; set; }
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject go) => currentSelectedGameObject = go;
    }
}

namespace UnityEngine.Tilemaps
{
    public class Tilemap : Component
    {
        public Color color { get; set; } = Color.white;
    }

    public class TilemapRenderer : Renderer { }

    public class TilemapCollider2D : Collider2D
    {
        /// <summary>
        /// Yields no shapes, so a tilemap here collides with nothing; in Unity each tile with a
        /// collider type gets a collision shape.
        /// </summary>
        internal override IEnumerable<Vector2[]> LocalPieces() { yield break; }
    }
}
