using UnityEngine;

/// <summary>
/// Miejsce, którym wybór gracza wchodzi do gry; wyłączony (enabled = false) nie przepuszcza
/// żadnego wyboru, np. w trakcie przesuwania obiektów.
/// </summary>
public class InteractionManager : MonoBehaviour
{
    public static InteractionManager Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    public void Select(Interactable interactable)
    {
        if (enabled)
        {
            interactable.Select();
        }
    }
}
