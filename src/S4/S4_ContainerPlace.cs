using UnityEngine;

namespace S4
{
    /// <summary>
    /// Klasa reprezentująca miejsce na kulkę (<see cref="S4_Ball.Place"/>).
    /// </summary>
    public class S4_ContainerPlace : MonoBehaviour
    {
    }
}
