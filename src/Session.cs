using System.Collections.Generic;
using S1;

/// <summary>
/// Sesja gracza: scenariusz wybrany do rozgrywki i jego statystyki.
/// </summary>
public class Session
{
    public static Session Instance { get; } = new Session();

    public ScenarioInfo m_CurrentlyScelectedScenarioInfo;
}

/// <summary>
/// Wybrany scenariusz wraz ze statystykami jego rozgrywki.
/// </summary>
public class ScenarioInfo
{
    public ScenarioInfo(Scenario scenario)
    {
        Scenario = scenario;
        Stats = new Stats();
    }

    public Scenario Scenario { get; private set; }
    public Stats Stats { get; private set; }

    /// <summary>
    /// Punkty = suma punktów zadań razy waga ich stanu oraz pozostałe minuty razy punkty za minutę.
    /// </summary>
    public void CountStats(int correctAnswerPoints, int wrongAnswerPoints, int skippedAnswerPoints, int timeLeftPoints, List<TaskInfo> tasksInfo, int minutesLeft)
    {
        int points = minutesLeft * timeLeftPoints;
        int correct = 0;
        int wrong = 0;
        int skipped = 0;

        foreach (TaskInfo taskInfo in tasksInfo)
        {
            switch (taskInfo.State)
            {
                case TaskInfo.TaskState.AnsweredCorrectly:
                    correct++;
                    points += taskInfo.Task.Points * correctAnswerPoints;
                    break;
                case TaskInfo.TaskState.AnsweredIncorrectly:
                    wrong++;
                    points += taskInfo.Task.Points * wrongAnswerPoints;
                    break;
                default:
                    skipped++;
                    points += taskInfo.Task.Points * skippedAnswerPoints;
                    break;
            }
        }

        Stats.AddOrOverwrite("Points", points.ToString());
        Stats.AddOrOverwrite("Correct", correct.ToString());
        Stats.AddOrOverwrite("Wrong", wrong.ToString());
        Stats.AddOrOverwrite("Skipped", skipped.ToString());
        Stats.AddOrOverwrite("MinutesLeft", minutesLeft.ToString());
    }
}

/// <summary>
/// Statystyki rozgrywki: nazwa i wartość.
/// </summary>
public class Stats : Dictionary<string, string>
{
    public void AddOrOverwrite(string key, string value)
    {
        this[key] = value;
    }
}
