/*
 * Runs one scenario from the command line. Main checks the codename and feeds each typed line to
 * Game.Play until the game reports its end or input runs out. Game builds the scene under an
 * inactive root and drives frames through Engine.Frame. After every action, Run keeps stepping
 * frames while tweens play, so a move has settled before the next line is read. Click, Look and
 * Shown read the live scene, and the board text and, at the end, the session's stats go to
 * standard output.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The start: dotnet run --project example -- &lt;Codename&gt;, then one typed line per action.</summary>
public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length != 1 || !Scenes.Codenames.Contains(args[0]))
        {
            Console.Error.WriteLine("Usage: dotnet run --project example -- <Codename>");
            Console.Error.WriteLine("Codenames: " + string.Join(", ", Scenes.Codenames));
            // Exit code 2 marks wrong usage; a played run returns 0, whether it finished or input
            // ended first.
            return 2;
        }
        Game game = new Game(args[0]);
        string line;
        while (!game.Finished && (line = Console.ReadLine()) != null)
        {
            game.Play(line);
        }
        return 0;
    }
}

/// <summary>
/// The engine's part for one scenario: builds its scene, runs the frames, takes the player's pointer
/// from typed lines and shows what the player would see.
/// </summary>
public class Game
{
    /// <summary>
    /// Frames run at 60 per second, the same rate wait uses, so settling adds at most 3600 frames,
    /// one minute.
    /// </summary>
    private const int MaxSettleFrames = 60 * 60;
    private readonly Text m_Board;
    private string m_BoardText = string.Empty;

    public Game(string codename)
    {
        Engine.Reset();
        Scenario scenario = ScriptableObject.CreateInstance<Scenario>();
        scenario.name = codename;
        Loader.Set(scenario, "m_Codename", codename, "m_ScenarioName", codename);
        Session.Instance.m_CurrentlyScelectedScenarioInfo = new ScenarioInfo(scenario);
        GameObject root = new GameObject(scenario.Codename);
        // The root stays inactive while Scenes.Build fills it and the finish handler is attached,
        // so the scene's components wake with the whole scene present.
        root.SetActive(false);
        GameManager manager = Scenes.Build(scenario.Codename, root.transform);
        manager.GameFinished += (sender, e) => Finished = true;
        root.SetActive(true);
        // The built scene must hold an object named MessageText with a Text; its text is what Run
        // prints as the board.
        m_Board = GameObject.Find("MessageText").GetComponent<Text>();
        // One frame plus any settling prints the opening board before the first typed line.
        Run(1);
    }

    public bool Finished { get; private set; }

    /// <summary>One typed line: look, wait N (seconds), or the name, shown text or id of the object the player clicks.</summary>
    public void Play(string line)
    {
        line = line.Trim();
        if (line == "look")
        {
            Look();
            return;
        }
        float seconds;
        // A line such as "wait x" that does not parse falls through and is tried as a click
        // target; "wait 1.5" runs 90 frames.
        if (line.StartsWith("wait ") && float.TryParse(line.Substring(5), NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
        {
            Run((int)Math.Round(seconds * 60));
            return;
        }
        // An empty line clicks nothing but still lets running tweens settle and reports a changed
        // board.
        if (line.Length > 0)
        {
            Click(line);
        }
        Run(0);
    }

    /// <summary>Runs the frames, then on until no tween is playing (60 s at most); shows a new board text and, at the game's end, the scene, as look shows it.</summary>
    private void Run(int frames)
    {
        // && binds before ||: the first frames always run, then more only while a tween is
        // playing, up to frames + 3600; paused tweens do not count. For example, Run(0) after a
        // click steps about 60 frames for a one-second move. A finish stops the loop at once.
        for (int i = 0; !Finished && (i < frames || i < frames + MaxSettleFrames && DOTween.TotalPlayingTweens() > 0); i++)
        {
            Engine.Frame();
        }
        // Only a change since the last print is shown.
        if (m_Board.text != m_BoardText)
        {
            m_BoardText = m_Board.text;
            Console.WriteLine("[Board] " + m_BoardText);
        }
        if (Finished)
        {
            Look();
            Console.WriteLine("Game finished");
            foreach (KeyValuePair<string, string> stat in Session.Instance.m_CurrentlyScelectedScenarioInfo.Stats)
            {
                Console.WriteLine(stat.Key + ": " + stat.Value);
            }
        }
    }

    /// <summary>The player points at the object and presses; an inactive object or a disabled collider is not hit.</summary>
    private static void Click(string target)
    {
        // Candidates go by name first, then by instance id, then by shown text, so a name wins
        // when several objects match.
        GameObject[] active = Engine.Objects.Where(o => o.activeInHierarchy).ToArray();
        IEnumerable<GameObject> matches = active.Where(o => o.name == target)
            .Concat(active.Where(o => o.GetInstanceID().ToString() == target))
            .Concat(active.Where(o => Shown(o) == target));
        foreach (GameObject match in matches)
        {
            // Walks up from the matched object; an Interactable whose own BoxCollider is disabled
            // is passed over, and the search goes on to its parent.
            for (Transform part = match.transform; part != null; part = part.parent)
            {
                Interactable interactable = part.GetComponent<Interactable>();
                BoxCollider collider = part.GetComponent<BoxCollider>();
                if (interactable != null && (collider == null || collider.enabled))
                {
                    // Returns even when a disabled InteractionManager drops the choice, so no miss
                    // is printed then.
                    InteractionManager.Instance.Select(interactable);
                    return;
                }
            }
        }
        Console.WriteLine("Nothing to hit: " + target);
    }

    private static void Look()
    {
        foreach (GameObject gameObject in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            Transform transform = gameObject.transform;
            StringBuilder line = new StringBuilder(string.Format("#{0} {1} pos {2} rot {3} scale {4}", gameObject.GetInstanceID(),
                gameObject.name, transform.position, transform.eulerAngles, transform.localScale));
            string shown = Shown(gameObject);
            line.Append(string.IsNullOrEmpty(shown) ? string.Empty : " \"" + shown + "\"");
            MeshRenderer renderer = gameObject.GetComponent<MeshRenderer>();
            if (renderer != null)
            {
                line.Append(renderer.material.mainTexture != null ? " texture " + renderer.material.mainTexture.name : string.Empty);
                line.Append(" colour " + renderer.material.color);
            }
            Image image = gameObject.GetComponent<Image>();
            line.Append(image != null ? " colour " + image.color : string.Empty);
            Animator animator = gameObject.GetComponent<Animator>();
            line.Append(animator != null && animator.LastTrigger != null ? " trigger " + animator.LastTrigger : string.Empty);
            Console.WriteLine(line);
        }
    }

    private static string Shown(GameObject gameObject)
    {
        Text text = gameObject.GetComponent<Text>();
        TextMeshPro textMeshPro = gameObject.GetComponent<TextMeshPro>();
        // A Text wins over a TextMeshPro on the same object; null, when neither exists, never
        // matches a target because Play skips empty lines.
        return text != null ? text.text : textMeshPro != null ? textMeshPro.text : null;
    }
}
