/*
 * Singleton UI panel that shows one message at a time with DOTween animations. Show sets the panel
 * height, queues a hide of any visible message, swaps the text, expands the panel and fades the
 * text in. Hide fades the text out, shrinks the panel to zero scale and returns its sequence, so
 * Show can place it ahead of the new message. Instance is assigned in Awake.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class MessageBoard : MonoBehaviour
{
    #region Pola prywatne - Serializowane w Inspektorze
    [Tooltip("Text z wiadomością.")]
    [SerializeField]
    private Text m_MessageText;

    [SerializeField]
    private RectTransform m_RectTransform;
    #endregion
    #region Właściwości
    public static MessageBoard Instance { get; private set; }
    public bool IsShown { get; private set; }
    #endregion
    #region Pola prywatne
    private float m_DefaultHeight;
    private string m_TextBuffer = string.Empty;
    #endregion

    /// <summary>
    /// Scales to zero width at full height over 0.3 s, then to full size over 0.5 s, so a panel at
    /// (0,0,0) first becomes a thin vertical strip and then widens.
    /// </summary>
    Sequence Expand()
    {
        var sequence = DOTween.Sequence();

        sequence.Append(m_RectTransform.DOScale(new Vector3(0f, 1f, 1f), 0.3f));
        sequence.Append(m_RectTransform.DOScale(new Vector3(1f, 1f, 1f), 0.5f));

        return sequence;
    }

    /// <summary>
    /// Reverse of Expand: width collapses over 0.5 s, then height and depth reach zero over 0.3 s.
    /// </summary>
    Sequence Shrink()
    {
        var sequence = DOTween.Sequence();

        sequence.Append(m_RectTransform.DOScale(new Vector3(0f, 1f, 1f), 0.5f));
        sequence.Append(m_RectTransform.DOScale(new Vector3(0f, 0f, 0f), 0.3f));

        return sequence;
    }

    private void Awake()
    {
        Instance = this;

        m_DefaultHeight = m_RectTransform.rect.height;
    }

    public void Show(string text)
    {
        // Height grows linearly with character count: for a 100-character text, 100 × 3.215 + 245
        // = 566.5. A null text throws here.
        Show(text, (text.Length * 3.215f + 245f));
    }

    public void Show(string text, float height)
    {
 
        var _textSequence = DOTween.Sequence();

        // The resize happens at once, while a queued hide of the previous message is still
        // running.
        m_RectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);

        // The old message's hide goes first, so the text swap waits until the old panel has
        // shrunk.
        if (IsShown)
        {
            _textSequence.Append(Hide());
        }

        _textSequence.AppendCallback(() => { m_MessageText.text = text; });
        _textSequence.Append(Expand());
        _textSequence.Append(m_MessageText.DOFade(1f, 0.5f));

        _textSequence.Play();

        // IsShown turns true when the animation starts, not when it ends. Hide clears it the same
        // way.
        IsShown = true;
    }

    public Sequence Hide()
    {
        IsShown = false;

        Sequence _disappearSequence = DOTween.Sequence();

        _disappearSequence.Append(m_MessageText.DOFade(0f, 0.5f));

        _disappearSequence.Append(Shrink());

        return _disappearSequence;
    }
}
