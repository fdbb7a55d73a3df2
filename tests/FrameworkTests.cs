/*
 * Drives the framework pieces directly through the test engine. Each test first resets the world
 * with Engine.Reset, builds objects with the Loader helpers, advances time with Engine.Frame and
 * then asserts on what the components record. Scenes are often built inactive and switched on
 * later, so that Awake runs at a chosen point. Private members are reached by reflection or by
 * Loader.Set with field names. The last test runs Program.Main as a process would and reads the
 * redirected console streams.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using Rennotia;
using S1;
using S4;
using S9;
using TMPro;
using UnityEngine;
using Xunit;

public class FrameworkTests
{
    [Fact]
    public void Initialization_RunsTheEntriesByPriorityAfterEveryAwakeThenTheGameBegins()
    {
        Engine.Reset();
        List<string> order = new List<string>();
        GameObject scene = new GameObject("Scene");
        // Keeping the parent inactive holds back the GameManager's Awake until the scene is
        // switched on, so entries can be registered around that moment.
        scene.SetActive(false);
        GameManager manager = Loader.Make("GameManager", scene.transform).AddComponent<GameManager>();
        manager.GameBegin += (sender, e) => order.Add("begin");
        InitializationManager.Instance.RegisterEntry(() => order.Add("10"), 10);
        InitializationManager.Instance.RegisterEntry(() => order.Add("1"), 1);
        InitializationManager.Instance.RegisterEntry(() => order.Add("0 first"), 0);
        scene.SetActive(true);
        // This entry is registered after activation but has the same priority 0, and it still runs
        // before priority 1: equal priorities keep their registration order.
        InitializationManager.Instance.RegisterEntry(() => order.Add("0 last"), 0);

        // Registration and activation alone run nothing; the entries and GameBegin wait for the
        // first frame.
        Assert.Empty(order);
        Engine.Frame();
        // Ascending priority (0, 0, 1, 10) comes first, and GameBegin fires only after every
        // entry.
        Assert.Equal(new[] { "0 first", "0 last", "1", "10", "begin" }, order);
    }

    [Fact]
    public void CountStats_WeighsEachTaskByItsStateAndAddsTheMinutesLeft()
    {
        // Builds three tasks worth 2, 1 and 3 points; the third keeps its initial state, which
        // counts as skipped.
        List<TaskInfo> tasks = new[] { 2, 1, 3 }.Select(points =>
        {
            S1_CorrectTileChoiceTask task = ScriptableObject.CreateInstance<S1_CorrectTileChoiceTask>();
            Loader.Set(task, "m_Points", points);
            return new TaskInfo(task);
        }).ToList();
        tasks[0].State = TaskInfo.TaskState.AnsweredCorrectly;
        tasks[1].State = TaskInfo.TaskState.AnsweredIncorrectly;
        ScenarioInfo scenarioInfo = new ScenarioInfo(ScriptableObject.CreateInstance<Scenario>());

        // Read as weights for correct, wrong and skipped tasks and for each minute left: 1*2 - 1*1
        // - 1*3 + 1*4 = 2 points, with one task in each state and 4 minutes.
        scenarioInfo.CountStats(1, -1, -1, 1, tasks, 4);

        Assert.Equal(new[] { "2", "1", "1", "1", "4" },
            new[] { "Points", "Correct", "Wrong", "Skipped", "MinutesLeft" }.Select(key => scenarioInfo.Stats[key]));
    }

    [Fact]
    public void Selection_PassesNeitherADisabledInteractionManagerNorADisallowedInteractable()
    {
        Engine.Reset();
        InteractionManager manager = new GameObject("InteractionManager").AddComponent<InteractionManager>();
        int picks = 0;
        Interactable interactable = Loader.Clickable(new GameObject("Button"), () => picks++);

        // Both gates are checked in turn: first the manager is disabled, then the manager is on
        // but the interactable refuses, and neither Select reaches the click callback.
        manager.enabled = false;
        InteractionManager.Instance.Select(interactable);
        manager.enabled = true;
        interactable.DisallowToSelect();
        InteractionManager.Instance.Select(interactable);
        Assert.Equal(0, picks);
        interactable.AllowToSelect();
        // Only after AllowToSelect does the same call count one pick.
        InteractionManager.Instance.Select(interactable);
        Assert.Equal(1, picks);
    }

    [Fact]
    public void S4_Ball_ShowsItsValueFacesThePlayerReportsAPickAndJumps()
    {
        Engine.Reset();
        GameObject scene = new GameObject("Scene");
        scene.SetActive(false);
        Loader.Make("Player", scene.transform, 0f, 0f, -5f).AddComponent<S9_Player>();
        GameObject ballObject = Loader.Make("Ball", scene.transform);
        MeshRenderer renderer = ballObject.AddComponent<MeshRenderer>();
        renderer.material.color = new Color(1f, 0f, 0f);
        // The name-value pairs fill the ball's fields, with nested ones written with a dot, before
        // the scene wakes; so it shows 40 and tints the given renderer.
        S4_Ball ball = Loader.Add<S4_Ball>(ballObject, "m_Value", 40, "m_Components.m_Text", ballObject.AddComponent<TextMeshPro>(),
            "m_Components.m_MeshRenderer", renderer);
        scene.SetActive(true);
        Engine.Frame();

        Assert.Equal("40", ballObject.GetComponent<TextMeshPro>().text);
        // The player is at (0, 0, -5) and the ball at the origin, so facing the player means a yaw
        // of 180 degrees, checked to three decimals.
        Assert.Equal(180f, ball.transform.eulerAngles.y, 3);
        S4_Ball picked = null;
        ball.Selected += (sender, e) => picked = e.Ball;
        ball.SelectTrigger();
        Assert.Same(ball, picked);
        ball.Select();
        // Select tints the ball green, and Deselect restores the red set before waking rather than
        // a fixed colour.
        Assert.Equal(Color.green, renderer.material.color);
        ball.Deselect();
        Assert.Equal(new Color(1f, 0f, 0f), renderer.material.color);

        // At 60 frames a second, one second into the jump the ball is halfway across and at the
        // top of its arc, (1, 3, 0); 150 frames later it has landed on the target.
        ball.Jump(new Vector3(2f, 0f, 0f)).Play();
        for (int frame = 0; frame < 60; frame++)
        {
            Engine.Frame();
        }
        Play.Near(new Vector3(1f, 3f, 0f), ball.transform.position);
        for (int frame = 0; frame < 150; frame++)
        {
            Engine.Frame();
        }
        Play.Near(new Vector3(2f, 0f, 0f), ball.transform.position);
        // Unlike Jump, Move is not followed by Play, yet the ball still reaches (2, 1, 1) within
        // 100 frames.
        ball.Move(new Vector3(2f, 1f, 1f));
        for (int frame = 0; frame < 100; frame++)
        {
            Engine.Frame();
        }
        Play.Near(new Vector3(2f, 1f, 1f), ball.transform.position);
    }

    [Fact]
    public void Message_SaveMessageBoardRectCopiesTheLiveBoardsRectOrLogsAnError()
    {
        Engine.Reset();
        Message message = ScriptableObject.CreateInstance<Message>();
        // The method is private, so it is called through reflection; the first call runs before
        // any MessageBoard object exists.
        MethodInfo save = typeof(Message).GetMethod("SaveMessageBoardRect", BindingFlags.Instance | BindingFlags.NonPublic);
        StringWriter errors = new StringWriter();
        // The missing board is reported on Console.Error, so that stream is redirected into a
        // buffer for the assertion.
        System.Console.SetError(errors);

        save.Invoke(message, null);
        Assert.Contains("Nie można znaleźć obiektu MessageBoard", errors.ToString());
        RectTransform board = (RectTransform)new GameObject("MessageBoard", typeof(RectTransform)).transform;
        // 566.5 is the height the board gets for a 100-character text (100 * 3.215 + 245).
        board.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 566.5f);
        save.Invoke(message, null);
        Assert.Equal(566.5f, message.MessageBoardRect.height);
    }

    [Fact]
    public void Start_PlaysTheChosenScenarioAndRefusesAnUnknownCodename()
    {
        StringWriter output = new StringWriter();
        StringWriter errors = new StringWriter();
        System.Console.SetOut(output);
        System.Console.SetError(errors);

        // S5 is not among the listed codenames, so Main returns non-zero and writes the accepted
        // list to the error stream.
        Assert.NotEqual(0, Program.Main(new[] { "S5" }));
        Assert.Contains("S1_1, S1_2, S1_3, S1_4, S2, S3, S8, S9", errors.ToString());
        // Main takes moves from standard input. Once the input ends it returns 0, and the board
        // texts appear on standard output prefixed with [Board].
        System.Console.SetIn(new StringReader("Verify\n"));
        Assert.Equal(0, Program.Main(new[] { "S2" }));
        Assert.Contains("[Board] Pudełka są rozstawione prawidłowo", output.ToString());
    }
}
