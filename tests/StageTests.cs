/*
 * Drives the stages through Session: passing, failing and fading back to Main, the bounce gauge,
 * stage 3's extra sound and sprites, and the Win scene. AtStage gives all four stats one value,
 * and most tests wait 60 seconds for the judgement.
 */
using System;
using Xunit;

public class StageTests
{
    [Fact]
    public void PassShowsYellowPassAndLoadsTheNextStage()
    {
        // 300 in each stat passes stage 1.
        Session session = Session.AtStage(1, 300);
        string judged = session.Type("wait 60");
        Assert.Contains("Text_PASS: \"PASS\" (1, 1, 0, 1)", judged);
        Assert.Contains("sound: PassSound", judged);
        // The next stage loads three seconds after the judgement.
        Assert.Contains("== Stage1", session.Type("wait 2.9"));
        Assert.Contains("== Stage2", session.Type("wait 0.1"));
    }

    [Fact]
    public void FailShowsRedFailThenFadesBackToMainWithTheDateAndStatsSavedOnEntry()
    {
        Session session = Session.Saved(("day", 20));
        // Laugh reaches 101, and two seconds move the day to 22 before the stage saves both on
        // entry.
        session.Type("click", "press Button_Laugh", "wait 2", "press Button_TurnEnd");
        string judged = session.Type("wait 60");
        Assert.Contains("Text_PASS: \"FAIL\" (1, 0, 0, 1)", judged);
        Assert.Contains("sound: LetMeDoItAgain", judged);
        Assert.Contains("sound: IsItAwful", session.Type("wait 3"));
        // Four seconds after the judgement, the black overlay is fading in at alpha 0.4.
        Assert.Contains("Image_Black: sprite none (0, 0, 0, 0.4) fill 1", session.Type("wait 1"));
        string main = session.Type("wait 2");
        Assert.Contains("== Main", main);
        Assert.Contains("에~ : 101", main);
        Assert.Contains("Text_Day: \"22일\"", main);
    }

    [Fact]
    public void BounceTapsFillTheGaugeAndAlternateTheJudgeSpriteUntilTheResult()
    {
        Session session = Session.AtStage(1, 100);
        // wait 0 runs no frame and only reprints the screen, so the gauge can be read.
        float before = Session.Fill(session.Type("wait 0"));
        Assert.Contains("Image_Bg: sprite FirstStage02", session.Type("press Button_Bounce"));
        string tenth = session.Type("press Button_Bounce 9");
        Assert.Contains("Image_Bg: sprite FirstStage01", tenth);
        // The rise is measured against the starting fill: ten taps must raise it by ten
        // four-hundredths of that fill, within 0.5 on that scale.
        Assert.Equal(10, (Session.Fill(tenth) - before) * 400 / before, 0.5);
        // Once judged, the bounce button stops taking clicks.
        Assert.Contains("Button_Bounce: takes no clicks", session.Type("wait 60"));
    }

    [Fact]
    public void Stage3PlaysDridaeAfterItsSongAndJudgesWhenThatEnds()
    {
        Session session = Session.AtStage(3, 6000);
        string songEnd = session.Type("wait 60");
        Assert.Contains("sound: dridae", songEnd);
        // Stage 3 is judged 80 seconds in, once dridae has ended.
        Assert.Contains("Text_PASS: \"\"", session.Type("wait 19.9"));
        Assert.Contains("Text_PASS: \"PASS\"", session.Type("wait 0.1"));
    }

    [Fact]
    public void WinPlaysItsSongAndTakesAClickToTitleOnlyAfterTwoSeconds()
    {
        Session session = Session.AtStage(4, 12000);
        Assert.Contains("sound: PassAllPass", session.Type("wait 63"));
        // A click in the first two seconds of Win is ignored, and the next click after that loads
        // Title.
        Assert.DoesNotContain("== Title", session.Type("click", "wait 1.85", "click"));
        Assert.Contains("== Title", session.Type("click"));
    }

    [Fact]
    public void EachStagesPassLineAndTapValueReadFromTheGauge()
    {
        Session session = Session.AtStage(1, 12000);
        int[] lowest = { 800, 6400, 16000, 32000 };
        int[] tap = { 1, 4, 6, 10 };
        for (int stage = 0; stage < 4; stage++)
        {
            float before = Session.Fill(session.Type("wait 0"));
            // Reads the pass line back from the starting fill; for stage 1 the range is 799 to
            // 1201.
            float passLine = 48000 / before;
            Assert.InRange(passLine, lowest[stage] - 1, lowest[stage] * 1.5f + 1);
            // Ten taps times the tap value must match the fill rise scaled by the pass line,
            // within 5 percent.
            Assert.Equal(10 * tap[stage], (Session.Fill(session.Type("press Button_Bounce 10")) - before) * passLine, 0.05 * tap[stage] * 10);
            // Index 2 is stage 3, which runs 20 seconds longer.
            session.Type(stage == 2 ? "wait 83" : "wait 63");
        }
    }

    /// <summary>
    /// Each row gives the stat value, then the judge sprite on the first tap and on a tap after
    /// dridae.
    /// </summary>
    [Theory]
    [InlineData(2400, "ThirdStage03", "ThirdStage02")]
    [InlineData(6000, "ThirdStage04", "ThirdStage04")]
    public void Stage3JudgeSpriteDependsOnThePassAndOnDridae(int eachStat, string beforeDridae, string afterDridae)
    {
        Session session = Session.AtStage(3, eachStat);
        Assert.Contains("Image_Bg: sprite " + beforeDridae, session.Type("press Button_Bounce"));
        session.Type("wait 60", "press Button_Bounce");
        Assert.Contains("Image_Bg: sprite " + afterDridae, session.Type("press Button_Bounce"));
    }
}
