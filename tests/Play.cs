using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's world is one per process: tests run one at a time, each from an empty world.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A scenario started as the README's command starts it and played by typed lines; keeps what it prints.</summary>
internal sealed class Play
{
    private readonly StringWriter m_Output = new StringWriter();

    public Play(string codename)
    {
        Console.SetOut(m_Output);
        Game = new Game(codename);
    }

    public Game Game { get; private set; }
    public string Output { get { return m_Output.ToString(); } }

    public Play Do(params string[] lines)
    {
        foreach (string line in lines)
        {
            Game.Play(line);
        }
        return this;
    }

    /// <summary>The player presses the named object while moves may still run; then the seconds of frames pass.</summary>
    public Play Press(string name, float seconds)
    {
        InteractionManager.Instance.Select(Find(name).GetComponent<Interactable>());
        for (int frame = 0; frame < seconds * 60; frame++)
        {
            Engine.Frame();
        }
        return this;
    }

    /// <summary>The text the board shows now.</summary>
    public static string Board { get { return Find("MessageText").GetComponent<Text>().text; } }

    public static GameObject Find(string name) { return GameObject.Find(name); }

    /// <summary>The active object that shows the text.</summary>
    public static GameObject Showing(string text)
    {
        return Engine.Objects.Last(o => o.activeInHierarchy && (o.GetComponent<TextMeshPro>()?.text == text || o.GetComponent<Text>()?.text == text));
    }

    public static Vector3 At(string name) { return Find(name).transform.position; }

    public static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True(Math.Abs(expected.x - actual.x) + Math.Abs(expected.y - actual.y) + Math.Abs(expected.z - actual.z) < 0.01f,
            "expected " + expected + ", was " + actual);
    }

    public static string Stat(string name) { return Session.Instance.m_CurrentlyScelectedScenarioInfo.Stats[name]; }
}
