/*
 * Plays the S1 tile scenarios and the S8 distraction variant through Play with typed lines: names
 * of objects to press, Apply to leave a task or end the game, and wait N to let N seconds pass.
 * Assertions read the board text, where tiles end up and the session's stats. Every point total
 * asserted fits one rule: correct tasks add their points, wrong and skipped ones subtract theirs,
 * and each whole minute left adds one.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class S1Tests
{
    /// <summary>
    /// Board texts of the three S1 tasks, used to tell which task is open, because their order is
    /// shuffled.
    /// </summary>
    private const string Question1 = "Jaki kolor powstaje z niebieskiego i żółtego?";
    private const string Question2 = "Który kształt kończy ciąg?";
    private const string Question3 = "Który element uzupełnia siatkę?";

    [Fact]
    public void S1_1_PlaysTheShuffledTasksInTurnAndScoresTheAnswersGiven()
    {
        Play play = new Play("S1_1");
        List<string> questions = new List<string>();
        // The order is unknown, so each pass answers by the question shown: task 1 correctly, task
        // 2 wrongly and task 3 not at all.
        for (int task = 0; task < 3; task++)
        {
            questions.Add(Play.Board);
            if (Play.Board == Question1)
            {
                // The answer's colour comes onto its tile; picking another answer swaps, picking the placed one sends it back.
                Assert.Equal(Color.green, Play.Showing("Zielony").GetComponent<MeshRenderer>().material.color);
                play.Do("Czerwony", "Zielony");
                Play.Near(Play.At("Layout_One_Place1"), Play.Showing("Zielony").transform.position);
                Play.Near(Play.At("AnswerPlaces_Place1"), Play.Showing("Czerwony").transform.position);
                // Picking the placed answer sends it back and picking it again places it once
                // more, so the correct answer ends on the tile.
                play.Do("Zielony", "Zielony");
            }
            else if (Play.Board == Question2)
            {
                play.Do("Koło");
                Play.Near(Play.At("Layout_Line_Place4"), Play.Showing("Koło").transform.position);
            }
            // When nothing was placed, Apply leaves the task skipped.
            play.Do("Apply");
        }

        // The questions are compared after sorting, because the shuffle decides their order; each
        // one must appear exactly once.
        Assert.Equal(new[] { Question1, Question2, Question3 }.OrderBy(q => q), questions.OrderBy(q => q));
        Assert.True(play.Game.Finished);
        // The question of a task whose tiles have left is not shown again.
        Assert.False(MessageBoard.Instance.IsShown);
        Assert.Contains("Game finished", play.Output);
        // Task 1 (1 point) right, task 2 (2 points) wrong, task 3 (3 points) skipped, 14 whole minutes left.
        Assert.Equal("10", Play.Stat("Points"));
        Assert.Equal(new[] { "1", "1", "1", "14" }, new[] { "Correct", "Wrong", "Skipped", "MinutesLeft" }.Select(Play.Stat));
    }

    [Fact]
    public void S1_2_OpensAnyTaskFromThePanelScoresItWhenLeftAndEndsOnApply()
    {
        Play play = new Play("S1_2").Do("TaskButton2");

        Assert.Equal(Color.green, Play.Find("TaskButton2").GetComponent<Image>().color);
        Assert.Equal(Question2, Play.Board);
        Assert.Equal("TaskButton2", Play.Showing("2 pkt").transform.parent.name);
        Assert.Equal("TaskButton2", Play.Showing("2").transform.parent.name);
        // Opening task 1 turns button 2 back to white and scores task 2 as it is left.
        play.Do("Trójkąt", "1");
        Assert.Equal(Color.white, Play.Find("TaskButton2").GetComponent<Image>().color);
        Assert.Equal(Question1, Play.Board);

        // Coming back puts the answer given on the target place again.
        play.Do("2");
        Play.Near(Play.At("Layout_Line_Place4"), Play.Showing("Trójkąt").transform.position);
        play.Do("Apply");

        Assert.True(play.Game.Finished);
        // Task 2 is right, tasks 1 and 3 are skipped and 14 minutes are left: 2 - 1 - 3 + 14 = 12.
        Assert.Equal("12", Play.Stat("Points"));
        Assert.Equal(new[] { "1", "0", "2" }, new[] { "Correct", "Wrong", "Skipped" }.Select(Play.Stat));
    }

    [Fact]
    public void S1_3_GoesOnAfterTimeUpAndEndsOnlyOnApply()
    {
        // 900 seconds runs the clock out, but unlike S1_1 the game keeps running at 0:00.
        Play play = new Play("S1_3").Do("wait 900");

        Assert.Contains("TimeUp", play.Output);
        Assert.False(play.Game.Finished);
        Assert.Equal("0:00", Play.Find("Timer").GetComponent<Text>().text);
        play.Do("3", "Serce", "Apply");

        Assert.True(play.Game.Finished);
        // Task 3 is right, the other two are skipped and no minutes are left: 3 - 1 - 2 + 0 = 0.
        Assert.Equal(new[] { "0", "1", "2", "0" }, new[] { "Points", "Correct", "Skipped", "MinutesLeft" }.Select(Play.Stat));
    }

    [Fact]
    public void Timer_CountsDownAsMinutesAndTwoDigitSecondsAndEndsS1_1AtZero()
    {
        Play play = new Play("S1_1");
        Text timer = Play.Find("Timer").GetComponent<Text>();
        List<string> shown = new List<string>();
        // Samples the timer once a second until it shows 14:05, with 70 samples as a bound. Every
        // sample must read 14 minutes and two-digit seconds, such as 14:05 rather than 14:5.
        while (shown.Count < 70 && timer.text != "14:05")
        {
            shown.Add(timer.text);
            play.Do("wait 1");
        }

        Assert.Equal("14:05", timer.text);
        Assert.All(shown, text => Assert.Matches(new Regex(@"^14:\d\d$"), text));
        play.Do("wait 900");
        Assert.True(play.Game.Finished);
        // Time ran out in S1_1 with nothing answered: -1 - 2 - 3 = -6.
        Assert.Equal(new[] { "0", "3", "-6" }, new[] { "MinutesLeft", "Skipped", "Points" }.Select(Play.Stat));
    }

    [Fact]
    public void S8_ShowsTheDistractionsInTurnWithTheTimerPaused()
    {
        // After 36 seconds the first distraction is up; 5 more seconds must leave the timer where
        // it paused.
        Play play = new Play("S8").Do("wait 36");
        Text popUp = Play.Find("DistractionText").GetComponent<Text>();
        string first = popUp.text;
        string pausedAt = Play.Find("Timer").GetComponent<Text>().text;
        play.Do("wait 5");

        Assert.StartsWith("W ramach tego ćwiczenia", first);
        Assert.Equal(pausedAt, Play.Find("Timer").GetComponent<Text>().text);
        // Back closes the pop-up, and the timer runs again.
        play.Do("Back", "wait 2");
        Assert.Null(Play.Find("DistractionText"));
        Assert.NotEqual(pausedAt, Play.Find("Timer").GetComponent<Text>().text);
        play.Do("wait 36");
        // The same text object shows the next distraction after another 36 seconds.
        Assert.StartsWith("Efekt piły łańcuchowej pojawia się", popUp.text);
        play.Do("Apply");

        Assert.True(play.Game.Finished);
        Assert.Equal("3", Play.Stat("Skipped"));
        // All three tasks are skipped, so the points are -6 plus the minutes left.
        Assert.Equal(-6 + int.Parse(Play.Stat("MinutesLeft")), int.Parse(Play.Stat("Points")));
    }
}
