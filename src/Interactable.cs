using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Obiekt, który gracz może wybrać; wybór dozwolony od początku wywołuje zdarzenie podpięte w
/// scenie do metody obiektu.
/// </summary>
public class Interactable : MonoBehaviour
{
    [Tooltip("Wywoływane przy wyborze obiektu.")]
    [SerializeField]
    private UnityEvent m_Selected;

    private bool m_IsAllowedToSelect = true;

    public void AllowToSelect()
    {
        m_IsAllowedToSelect = true;
    }

    public void DisallowToSelect()
    {
        m_IsAllowedToSelect = false;
    }

    public void Select()
    {
        if (m_IsAllowedToSelect)
        {
            m_Selected.Invoke();
        }
    }
}
