// Stand-in for the engine's UI package (UnityEngine.UI); it is not the package. Plain components
// with only the members that src/ and example/ call.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        [field: SerializeField] public string text { get; set; } = string.Empty;
        [field: SerializeField] public Color color { get; set; } = Color.white;
    }

    public class Image : Component
    {
        [field: SerializeField] public Color color { get; set; } = Color.white;
    }

    public class Button : Component
    {
        [field: SerializeField] public bool interactable { get; set; } = true;
    }
}
