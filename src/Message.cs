/*
 * A ScriptableObject asset, made from the Game/Message asset menu, that holds a message text and
 * the rectangle the message board should use for it. Its Inspector context-menu action copies the
 * current rect of the scene object named MessageBoard into the asset, so a size laid out in the
 * scene can be stored per message.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewMessage", menuName = "Game/Message")]
public class Message : ScriptableObject
{
    #region Stałe
    private const string MESSAGEBOARD_OBJECT_NAME = "MessageBoard";
    #endregion
    #region Pola prywatne
    [Tooltip("Wiadomość do wyświetlenia na MessageBoardzie.")]
    [TextArea]
    [SerializeField]
    private string m_Text;

    [Tooltip("Wymiary MessageBoarda dla tej wiadomośći.")]
    [SerializeField]
    private Rect m_MessageBoardRect;

    [Header("Opcjonalne")]
    [Tooltip("Opis wiadomość, np. kiedy jest pokazywana. Opis nie jest nigdzie używany.")]
    [TextArea]
    [SerializeField]
    private string m_Description;
    #endregion
    #region Właściwości
    public string Text
    {
        get { return m_Text; }
    }
    public Rect MessageBoardRect
    {
        get { return m_MessageBoardRect; }
    }
    #endregion

    [ContextMenu("Save MessageBoard Rect")]
    private void SaveMessageBoardRect()
    {
        try
        {
            // If no active object has that name, or it lacks a RectTransform, this chain throws;
            // the catch logs an error and the stored rect stays unchanged.
            m_MessageBoardRect = GameObject.Find(MESSAGEBOARD_OBJECT_NAME).GetComponent<RectTransform>().rect;
        }
        catch
        {
            Debug.LogError("[Message]: Nie można znaleźć obiektu MessageBoard.");
        }
    }
}
