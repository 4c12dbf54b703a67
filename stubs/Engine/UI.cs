// Stand-in for Unity's UnityEvent, uGUI widgets (hold their values, nothing drawn), EventSystem and Tilemaps.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg);

    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase CloneFor(Dictionary<Object, Object> map);
        protected static Delegate Rebind(Delegate d, Dictionary<Object, Object> map) =>
            d.Target is Object o && map.TryGetValue(o, out Object copy) ? Delegate.CreateDelegate(d.GetType(), copy, d.Method) : d;
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> persistent = new List<UnityAction>();
        readonly List<UnityAction> runtime = new List<UnityAction>();

        /// <summary>Host side: wires a listener the way the inspector does (a persistent call).</summary>
        public void AddPersistentListener(UnityAction call) => persistent.Add(call);
        public void AddListener(UnityAction call) => runtime.Add(call);
        public void RemoveListener(UnityAction call) => runtime.Remove(call);
        public void RemoveAllListeners() => runtime.Clear();
        public int GetPersistentEventCount() => persistent.Count;
        public void Invoke()
        {
            foreach (UnityAction a in persistent.Concat(runtime).ToArray())
            {
                if (a.Target is Object o && o == null) continue;
                a();
            }
        }
        internal override UnityEventBase CloneFor(Dictionary<Object, Object> map)
        {
            var e = (UnityEvent)Activator.CreateInstance(GetType());
            foreach (UnityAction a in persistent) e.persistent.Add((UnityAction)Rebind(a, map));
            return e;
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> persistent = new List<UnityAction<T0>>();
        readonly List<UnityAction<T0>> runtime = new List<UnityAction<T0>>();
        public void AddPersistentListener(UnityAction<T0> call) => persistent.Add(call);
        public void AddListener(UnityAction<T0> call) => runtime.Add(call);
        public void RemoveListener(UnityAction<T0> call) => runtime.Remove(call);
        public void RemoveAllListeners() => runtime.Clear();
        public int GetPersistentEventCount() => persistent.Count;
        public void Invoke(T0 arg) { foreach (var a in persistent.Concat(runtime).ToArray()) a(arg); }
        internal override UnityEventBase CloneFor(Dictionary<Object, Object> map)
        {
            var e = (UnityEvent<T0>)Activator.CreateInstance(GetType());
            foreach (var a in persistent) e.persistent.Add((UnityAction<T0>)Rebind(a, map));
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
        public RectTransform rectTransform => transform as RectTransform;
        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1;
        public bool preserveAspect { get; set; }
    }

    public class RawImage : MaskableGraphic { }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
    }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
        public Image image { get => GetComponent<Image>(); set { } }
        public void Select() => EventSystems.EventSystem.current?.SetSelectedGameObject(gameObject);
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        bool on;
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        public bool isOn { get => on; set { if (on == value) return; on = value; onValueChanged.Invoke(value); } }
        public void SetIsOnWithoutNotify(bool value) => on = value;
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        float current;
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1;
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float value { get => current; set { float v = Mathf.Clamp(value, minValue, maxValue); if (v == current) return; current = v; onValueChanged.Invoke(v); } }
        public void SetValueWithoutNotify(float v) => current = Mathf.Clamp(v, minValue, maxValue);
    }

    public class LayoutGroup : Behaviour { }
    public class HorizontalLayoutGroup : LayoutGroup { }
    public class VerticalLayoutGroup : LayoutGroup { }
}

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }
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
    public class TileBase : Object { }

    public class Tilemap : Component
    {
        public Color color { get; set; } = Color.white;
        readonly Dictionary<Vector3Int, TileBase> tiles = new Dictionary<Vector3Int, TileBase>();
        public void SetTile(Vector3Int p, TileBase t) => tiles[p] = t;
        public TileBase GetTile(Vector3Int p) => tiles.TryGetValue(p, out TileBase t) ? t : null;
    }

    public class TilemapRenderer : Renderer { }

    public class TilemapCollider2D : Collider2D
    {
        internal override IEnumerable<Vector2[]> LocalPieces() { yield break; }
    }
}

namespace UnityEngine
{
    public struct Vector3Int : IEquatable<Vector3Int>
    {
        public int x, y, z;
        public Vector3Int(int x, int y, int z) { this.x = x; this.y = y; this.z = z; }
        public bool Equals(Vector3Int o) => x == o.x && y == o.y && z == o.z;
        public override bool Equals(object o) => o is Vector3Int v && Equals(v);
        public override int GetHashCode() => HashCode.Combine(x, y, z);
    }
}
