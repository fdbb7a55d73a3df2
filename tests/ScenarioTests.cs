/*
 * Plays S1_4, S2, S3 and S9 end to end through Play and checks how the MessageBoard is sized.
 * Objects are pressed by name, and the tests assert where objects land, what the board says and
 * the final stats. The S2 and S9 cases also use Press to click while moves are still running,
 * which covers clicks that arrive mid-animation. The tests rely on the order of Values: prefixes
 * of it are chosen in each round, and its last entry is never chosen.
 */
using System.Linq;
using S9;
using UnityEngine;
using Xunit;

public class ScenarioTests
{
    private static readonly string[] Values = { "Rodzina", "Zdrowie", "Przyjaźń", "Miłość", "Uczciwość", "Wolność", "Rozwój", "Praca",
        "Pieniądze", "Bezpieczeństwo", "Szacunek", "Odwaga", "Spokój", "Wiedza", "Przygoda", "Twórczość" };

    [Fact]
    public void S1_4_NarrowsTheValuesFrom15To10To5AndEndsAfterTheSummary()
    {
        Play play = new Play("S1_4");
        Assert.StartsWith("Za Tobą znajduje się zestawienie", Play.Board);
        // With only 14 chosen, Apply is not a hit target, so the output logs it as nothing to hit.
        play.Do(Values.Take(14).ToArray());
        play.Do("Apply");
        Assert.Contains("Nothing to hit: Apply", play.Output);
        play.Do(Values[14]);
        // The fifteenth value fills the last table place.
        Play.Near(Play.At("Table_15_Place15"), Play.Showing(Values[14]).transform.position);
        // A chosen value picked again goes back to the wall.
        play.Do(Values[0]);
        Play.Near(Play.At("Places_60_Place1"), Play.Showing(Values[0]).transform.position);
        // Choosing it once more refills the table to 15, and Apply now goes through.
        play.Do(Values[0], "Apply");

        Assert.StartsWith("A teraz, z 15 wybranych wartości", Play.Board);
        // The one value left unchosen goes to DisposePoint, and the chosen ones line up on the
        // 15-place wall for the next round.
        Play.Near(Play.At("DisposePoint"), Play.Showing(Values[15]).transform.position);
        Play.Near(Play.At("Places_15_Place1"), Play.Showing(Values[1]).transform.position);
        play.Do(Values.Take(10).ToArray());
        play.Do("Apply");
        Assert.StartsWith("A teraz, z 10 wybranych wartości", Play.Board);
        play.Do(Values.Take(4).ToArray());
        play.Do("Apply");
        // With only 4 of the 5 chosen, Apply does not finish the round.
        Assert.False(play.Game.Finished);
        play.Do(Values[4], "Apply");
        Assert.StartsWith("A teraz, gdy patrzysz na swoje wartości", Play.Board);
        // Values from the sixth onward, dropped in the last round, go to DisposePoint.
        Play.Near(Play.At("DisposePoint"), Play.Showing(Values[5]).transform.position);
        play.Do("Apply");

        Assert.True(play.Game.Finished);
    }

    [Fact]
    public void S1_4_TypesCustomValuesOnTheKeyboardUntilTheUserPlacesAreFull()
    {
        // Before AddCustomValue opens the keyboard, its keys are not hit targets.
        Play play = new Play("S1_4").Do("Key_A");
        Assert.Contains("Nothing to hit: Key_A", play.Output);

        // CLEAR empties the entry and BACKSPACE removes the X, so APPLY places KOT on the first
        // user place and closes the keyboard.
        play.Do("AddCustomValue", "Key_CLEAR", "Key_K", "Key_O", "Key_T", "Key_X", "Key_BACKSPACE", "Key_APPLY");
        Play.Near(Play.At("UserPlaces_Place1"), Play.Showing("KOT").transform.position);
        Assert.Null(Play.Find("Key_A"));
        // Applying with nothing typed still places a value showing NAZWA, so two such entries fill
        // user places 2 and 3; a fourth AddCustomValue then has no target.
        play.Do("AddCustomValue", "Key_APPLY", "AddCustomValue", "Key_APPLY");
        Play.Near(Play.At("UserPlaces_Place3"), Play.Showing("NAZWA").transform.position);
        play.Do("AddCustomValue");
        Assert.Contains("Nothing to hit: AddCustomValue", play.Output);

        // A custom value is chosen like the others.
        play.Do("KOT");
        Play.Near(Play.At("Table_15_Place1"), Play.Showing("KOT").transform.position);
        // The custom values not chosen go with the other free values.
        play.Do(Values.Take(14).ToArray());
        play.Do("Apply");
        Play.Near(Play.At("DisposePoint"), Play.Showing("NAZWA").transform.position);
    }

    [Fact]
    public void S2_PutsBoxesOnShelvesAndVerifyPushesTheWrongOnesBack()
    {
        Play play = new Play("S2");
        Vector3 box1 = Play.At("Box1");
        // A box is put on a shelf by pressing the box and then the place.
        play.Do("Box1", "ShelfPlace3");
        Play.Near(Play.At("ShelfPlace3"), Play.At("Box1"));
        // Picking a placed box sends it back; the place is free again.
        play.Do("Box1");
        Play.Near(box1, Play.At("Box1"));
        // Box1 and Box3 are placed on each other's correct places. Verify returns both of them and
        // keeps Box2 and Box4.
        play.Do("Box1", "ShelfPlace3", "Box2", "ShelfPlace1", "Box3", "ShelfPlace2", "Box4", "ShelfPlace4", "Verify");

        Assert.StartsWith("Nie wszystkie zadania zostały prawidłowo rozdzielone", Play.Board);
        Play.Near(box1, Play.At("Box1"));
        Play.Near(Play.At("ShelfPlace1"), Play.At("Box2"));
        play.Do("Box1", "ShelfPlace2", "Verify");
        // Every box on a shelf is right, but Box3 is still off the shelves, so the game goes on.
        Assert.StartsWith("Pudełka są rozstawione prawidłowo, ale", Play.Board);
        Assert.False(play.Game.Finished);
        play.Do("Box3", "ShelfPlace3", "Verify");

        Assert.True(play.Game.Finished);

        // Verify pressed again while the wrong box is on its way back.
        play = new Play("S2").Do("Box1", "ShelfPlace3").Press("Verify", 0.5f).Press("Verify", 2f);
        // Box2 landing on ShelfPlace3 shows that the returning box freed that place.
        play.Do("Box2", "ShelfPlace3");
        Play.Near(Play.At("ShelfPlace3"), Play.At("Box2"));

        // Another box put on a shelf while the wrong one is on its way back.
        play = new Play("S2").Do("Box1", "ShelfPlace3").Press("Verify", 0.5f).Press("Box2", 0f).Press("ShelfPlace1", 2f);
        // The new box lands where it was sent, and the returning box still leaves ShelfPlace2 free
        // afterwards.
        Play.Near(Play.At("ShelfPlace1"), Play.At("Box2"));
        play.Do("Box1", "ShelfPlace2", "Verify");
        Assert.StartsWith("Pudełka są rozstawione prawidłowo, ale", Play.Board);
    }

    [Fact]
    public void MessageBoard_IsSizedToItsTextAndHidesAndReplacesIt()
    {
        Play play = new Play("S2").Do("Box3", "ShelfPlace1", "Verify");
        RectTransform board = (RectTransform)Play.Find("MessageBoard").transform;
        string wrong = Play.Board;

        // The height grows 3.215 per character on top of 245, so a 100-character text gives 566.5.
        Assert.Equal(wrong.Length * 3.215f + 245f, board.rect.height, 3);
        Play.Near(new Vector3(1f, 1f, 1f), board.localScale);
        // A second Verify replaces the text and resizes the board; moving a box then hides it by
        // scaling it to zero.
        play.Do("Verify");
        Assert.NotEqual(wrong, Play.Board);
        Assert.Equal(Play.Board.Length * 3.215f + 245f, board.rect.height, 3);
        Assert.True(MessageBoard.Instance.IsShown);
        play.Do("Box1", "ShelfPlace1");
        Assert.False(MessageBoard.Instance.IsShown);
        Play.Near(new Vector3(0f, 0f, 0f), board.localScale);
    }

    [Fact]
    public void S3_PutsTheYesBricksOnTheScalesAndTiltsTheSlopeTwoDegreesABrick()
    {
        Play play = new Play("S3");
        int answered = 0;
        // At most four answers are given. Before each one, the newest brick clone must be waiting
        // at RestPoint.
        while (!play.Game.Finished && answered++ < 4)
        {
            GameObject brick = Engine.Objects.Last(o => o.name == "Brick(Clone)");
            Play.Near(Play.At("RestPoint"), brick.transform.position);
            string text = brick.GetComponent<TMPro.TextMeshPro>().text;
            // Work activities get Yes, Life ones No.
            play.Do(text.StartsWith("Praca") || text.StartsWith("Spotkanie") ? "Yes" : "No");
        }

        Assert.True(play.Game.Finished);
        Assert.Equal("MoveUp", Play.Find("Scales").GetComponent<Animator>().LastTrigger);
        // Two Yes bricks at two degrees each tilt the slope to 4 degrees.
        Assert.Equal(4f, Play.Find("Slope").transform.eulerAngles.z, 3);
        Play.Near(Play.At("WorkPlace2"), Engine.Objects.Single(o => o.transform.parent?.name == "WorkPlace2").transform.position);
        // One brick sits on WorkPlace2, and LifePlace1 stays empty.
        Assert.DoesNotContain(Engine.Objects, o => o.transform.parent?.name == "LifePlace1");
    }

    [Fact]
    public void S9_FillsTheTubesChecksThemAndScoresTheTries()
    {
        // Tube then ball, or ball then tube, both pair them: ball 20 goes in tube 20, ball 30 in
        // tube 50 and ball 80 in tube 80.
        Play play = new Play("S9").Do("Tube20", "Ball20", "Ball30", "Tube50", "Tube80", "Ball80");
        // The second Fluid object, by creation order, is taken as tube 50's.
        Transform fluid50 = Engine.Objects.Where(o => o.name == "Fluid").ElementAt(1).transform;

        // The fluid height is the ball's percentage as a fraction, so 30% gives 0.3.
        Assert.Equal(0.3f, fluid50.localScale.y, 3);
        Assert.Equal("Ball30", Play.Showing("30%").name);
        // Check empties the wrongly filled tube 50 and leaves tube 80 at 0.8.
        play.Do("Check");
        Assert.StartsWith("Niestety, tym razem", Play.Board);
        Assert.Equal(0f, fluid50.localScale.y, 3);
        Assert.Equal(0.8f, Engine.Objects.Where(o => o.name == "Fluid").ElementAt(2).transform.localScale.y, 3);
        // Picking a filled tube takes its ball out.
        play.Do("Tube80");
        Assert.Equal(0f, Engine.Objects.Where(o => o.name == "Fluid").ElementAt(2).transform.localScale.y, 3);
        play.Do("Ball80", "Tube50", "Ball50", "Check");

        Assert.True(play.Game.Finished);
        Assert.Equal(new[] { "95", "2" }, new[] { "Points", "Tries" }.Select(Play.Stat));

        // A swap: the old ball is back before the new one has dropped, and clicks wait for the drop.
        new Play("S9").Do("Tube20", "Ball20", "Ball30").Press("Tube20", 4f).Press("Tube50", 3f);
        // Ball30 ends in Tube20, and Tube50 gets no ball.
        Assert.Equal("Ball30", Play.Find("Tube20").GetComponent<S9_FluidContainer>().AnswerBallInside.name);
        Assert.Null(Play.Find("Tube50").GetComponent<S9_FluidContainer>().AnswerBallInside);
    }
}
