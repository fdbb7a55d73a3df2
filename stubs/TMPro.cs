// Stand-in for the engine's text package (TMPro); it is not the package. A plain component with
// only the member that src/ and example/ call.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : Component
    {
        [field: SerializeField] public string text { get; set; } = string.Empty;
    }
}
