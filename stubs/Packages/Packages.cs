// Stand-ins for the MyBox attributes and extensions, TextMeshPro, Cinemachine and URP (Light2D,
// PixelPerfectCamera, PostProcessingData): each holds the values that the scripts set and read.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MyBox
{
    public enum ButtonMethodDrawOrder { BeforeInspector, AfterInspector }
    /// <summary>
    /// These constructors drop their arguments and nothing draws from them, so conditions, labels,
    /// read-only fields and buttons do nothing in the Inspector, unlike MyBox, which stores them
    /// for its editor drawers.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public sealed class ConditionalFieldAttribute : Attribute { public ConditionalFieldAttribute(string field) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class ReadOnlyAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class OverrideLabelAttribute : Attribute { public OverrideLabelAttribute(string label) { } }
    [AttributeUsage(AttributeTargets.Method)] public sealed class ButtonMethodAttribute : Attribute { public ButtonMethodAttribute(ButtonMethodDrawOrder order = ButtonMethodDrawOrder.AfterInspector) { } }

    public static class MyCollections
    {
        public static bool IsNullOrEmpty<T>(this T[] array) => array == null || array.Length == 0;
        public static bool IsNullOrEmpty<T>(this List<T> list) => list == null || list.Count == 0;
    }
}

namespace TMPro
{
    public struct TMP_CharacterInfo
    {
        public int vertexIndex;
    }

    public class TMP_TextInfo
    {
        public int characterCount;
        public TMP_CharacterInfo[] characterInfo = new TMP_CharacterInfo[0];
    }

    public class TMP_Text : MaskableGraphic
    {
        string value = "";
        public string text { get => value; set => this.value = value ?? ""; }
        public TMP_TextInfo textInfo { get; } = new TMP_TextInfo();
        public Mesh mesh { get; } = new Mesh();

        /// <summary>Lays the text out: one character info and four mesh vertices a character.</summary>
        public void ForceMeshUpdate()
        {
            textInfo.characterCount = value.Length;
            textInfo.characterInfo = new TMP_CharacterInfo[value.Length];
            var vertices = new Vector3[value.Length * 4];
            // Each character gets a unit quad at x equal to its index, unlike TextMeshPro, which
            // sizes and places glyphs from the font asset.
            for (int i = 0; i < value.Length; i++)
            {
                textInfo.characterInfo[i] = new TMP_CharacterInfo { vertexIndex = i * 4 };
                vertices[i * 4] = new Vector3(i, 0); vertices[i * 4 + 1] = new Vector3(i, 1);
                vertices[i * 4 + 2] = new Vector3(i + 1, 1); vertices[i * 4 + 3] = new Vector3(i + 1, 0);
            }
            mesh.vertices = vertices;
        }
    }

    public class TextMeshProUGUI : TMP_Text { }
}

namespace Cinemachine
{
    // bgCamScript's cameraUpdate takes two of these and reads nothing from them.
    public interface ICinemachineCamera { }

    public class CinemachineVirtualCamera : MonoBehaviour, ICinemachineCamera
    {
        public int Priority { get; set; } = 10;
        public Transform Follow { get; set; }
    }
}

namespace UnityEngine.Experimental.Rendering.Universal
{
    public class Light2D : Behaviour
    {
        // Kept in a private field of this name: PanelFunctions writes it by reflection.
        [SerializeField] Vector2 m_ShapeLightFalloffOffset;
        public float intensity { get; set; } = 1;
        public Color color { get; set; } = Color.white;
        public Vector2 shapeLightFalloffOffset { get => m_ShapeLightFalloffOffset; set => m_ShapeLightFalloffOffset = value; }
    }

    public class PixelPerfectCamera : Behaviour
    {
        public int refResolutionX { get; set; } = 320;
        public int refResolutionY { get; set; } = 180;
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class PostProcessingData : ScriptableObject { }
}
