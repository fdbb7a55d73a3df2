using System;
using Rennotia;
using UnityEngine;

/// <summary>
/// Bazowy manager rozgrywki scenariusza. Rozgrywka zaczyna się (GameBegin) dopiero po całym
/// przebiegu inicjalizacji, więc Init każdej klasy pochodnej jest już wykonany.
/// </summary>
public class GameManager : MonoBehaviour
{
    public event EventHandler GameBegin;
    public event EventHandler GameFinished;

    #region Metody wywołujące zdarzenia
    protected void InvokeGameBegin()
    {
        if (GameBegin != null)
        {
            GameBegin(this, EventArgs.Empty);
        }
    }

    protected void InvokeGameFinished()
    {
        if (GameFinished != null)
        {
            GameFinished(this, EventArgs.Empty);
        }
    }
    #endregion

    #region Metody obsługujące zdarzenia
    protected virtual void OnGameBegin(object sender, EventArgs e)
    {
        Debug.Log("GameBegin");
    }

    protected virtual void OnGameFinished(object sender, EventArgs e)
    {
        Debug.Log("GameFinished");
    }
    #endregion

    protected virtual void Awake()
    {
        InitializationManager.Instance.RegisterEntry(Init, 0);
        // Najwyższy priorytet: gra zaczyna się po wszystkich wpisach inicjalizacji
        InitializationManager.Instance.RegisterEntry(InvokeGameBegin, int.MaxValue);
    }

    protected virtual void Init()
    {
        GameBegin += OnGameBegin;
        GameFinished += OnGameFinished;
    }
}
