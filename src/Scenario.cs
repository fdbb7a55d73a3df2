/*
 * A ScriptableObject asset that holds a scenario's codename, display name and two Content blocks.
 * Each block pairs displayed text with an optional narration clip, and all of it is exposed
 * read-only through getter properties.
 */
using UnityEngine;

// Stworzenie scenariusza z poziomu Unity -> Assets -> Create -> ScenarioData
[CreateAssetMenu(fileName = "Scenario", menuName = "ScenarioData")]
public class Scenario : ScriptableObject
{
    /// <summary>
    /// Marked serializable so that Unity stores and edits it inline inside the asset.
    /// </summary>
    [System.Serializable]
    public class Content
    {
        [Tooltip("Dźwięk nagrania tekstu czytanego.")]
        [SerializeField] private AudioClip m_Sound;
        [Tooltip("Tekst wyświetlany.")]
        [SerializeField, TextArea(3, 666)] private string m_Text;

        public AudioClip Sound
        {
            get { return m_Sound; }
        }

        public string Text
        {
            get { return m_Text; }
        }
    }

    [Tooltip("Wewnętrzny identyfikator scenariusza, jednocześnie nazwa sceny tego scenariusza.")]
    [SerializeField] private string m_Codename;
    [Tooltip("Nazwa scenariusza.")]
    [SerializeField] private string m_ScenarioName;
    [Tooltip("Opis przed rozpoczęciem rozgrywki w wirtualnej rzeczywistości.")]
    [SerializeField] private Content m_Description;
    [Tooltip("Część teoretyczna.")]
    [SerializeField] private Content m_Theory;

    public string Codename
    {
        get { return m_Codename; }
    }

    public string Name
    {
        get { return m_ScenarioName; }
    }

    public Content Description
    {
        get { return m_Description; }
    }

    public Content Theory
    {
        get { return m_Theory; }
    }
}
