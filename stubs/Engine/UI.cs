// Stand-in for Unity's UnityEvent, uGUI widgets (hold their values, nothing drawn), EventSystem and Tilemaps.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        readonly List<UnityAction> persistent = new List<UnityAction>();
        readonly List<UnityAction> runtime = new List<UnityAction>();

        /// <summary>Host side: wires a listener the way the inspector does (a persistent call).</summary>
        public void AddPersistentListener(UnityAction call) => persistent.Add(call);
        public void AddListener(UnityAction call) => runtime.Add(call);
        public int GetPersistentEventCount() => persistent.Count;
        public void Invoke()
        {
            foreach (UnityAction a in persistent.Concat(runtime).ToArray())
            {
                if (a.Target is Object o && o == null) continue;
                a();
            }
        }
        /// <summary>For Instantiate: persistent calls on objects inside the copied hierarchy go to the copies.</summary>
        internal UnityEvent CloneFor(Dictionary<Object, Object> map)
        {
            var e = (UnityEvent)Activator.CreateInstance(GetType());
            foreach (UnityAction a in persistent)
                e.persistent.Add(a.Target is Object o && map.TryGetValue(o, out Object copy) ? (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), copy, a.Method) : a);
            return e;
        }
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
        public bool isOn { get; set; }
    }

    public class Slider : Selectable
    {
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
        internal override IEnumerable<Vector2[]> LocalPieces() { yield break; }
    }
}
