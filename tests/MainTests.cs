/*
 * Drives the Main scene through Session, typing commands as a player would, and checks the printed
 * screen and the save file. Each test writes its own save and clicks past the title. It then
 * checks stat taps, the calendar, the turn-end button, restored stats, tips, background music, the
 * option panel and both ways to quit.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MainTests
{
    [Fact]
    public void TitleClickLoadsMain()
    {
        Session session = Session.Saved();
        Assert.Contains("== Main", session.Type("click"));
    }

    [Fact]
    public void StatTapsAddToTheirStatWithSentenceSpriteAndSound()
    {
        Session session = Session.Saved();
        session.Type("click");
        // Each row holds the button, the stat text after one tap from 100, the sentence, the
        // character sprite and the sound name.
        string[][] taps =
        {
            new[] { "Button_Jjam", "짬 : 101", "짬에서 나오는 봐이브가 있을 거에요", "Character2", "TapJjam" },
            new[] { "Button_Vibe", "바이브 : 101", "허리부러질라↗구웃~", "Character4", "TapVibe" },
            new[] { "Button_Laugh", "에~ : 101", "에에에에에~", "Character4", "TapLaugh" },
            new[] { "Button_Confidence", "자신감 : 101", "헣헣헣흐", "Character1", "TapConfidence" },
        };
        foreach (string[] tap in taps)
        {
            string screen = session.Type("press " + tap[0]);
            Assert.Contains("\"" + tap[1] + "\"", screen);
            Assert.Contains("Text_Sentence: \"" + tap[2] + "\"", screen);
            Assert.Contains("Image_Character: sprite " + tap[3], screen);
            Assert.Contains("sound: " + tap[4], screen);
        }
        GameManager.instance.isBoosterOn = true;
        // With the booster on, one tap takes jjam from 101 to 104.
        Assert.Contains("짬 : 104", session.Type("press Button_Jjam"));
    }

    /// <summary>
    /// Each row is a saved year, month and day and the date shown one second later. Year 8 has 29
    /// February and year 7 does not, and 31 December moves to 1 January of the next year.
    /// </summary>
    [Theory]
    [InlineData(7, 7, 1, "7월 2일 7")]
    [InlineData(7, 1, 31, "2월 1일 7")]
    [InlineData(7, 2, 28, "3월 1일 7")]
    [InlineData(8, 2, 28, "2월 29일 8")]
    [InlineData(7, 12, 31, "1월 1일 8")]
    public void CalendarStartsOnTheSavedDateAndMovesADayASecond(int year, int month, int day, string next)
    {
        Session session = Session.Saved(("year", year), ("month", month), ("day", day));
        Assert.Equal(month + "월 " + day + "일 " + year, Date(session.Type("click")));
        Assert.Equal(next, Date(session.Type("wait 1")));
    }

    static string Date(string screen)
    {
        string[] texts = { "Text_Month", "Text_Day", "Text_Turn" };
        // Joins the three quoted texts and strips the words around the turn text, leaving the year
        // as a bare number.
        return string.Join(" ", texts.Select(name => Session.Line(screen, name).Split('"')[1])).Replace("쇼미더바이브 ", "").Replace(" 참가!", "");
    }

    [Fact]
    public void TurnEndTakesClicksOnlyInJulyAndSavesBeforeStage1()
    {
        Session session = Session.Saved(("month", 6), ("day", 30));
        session.Type("click");
        string june = session.Type("press Button_TurnEnd");
        Assert.StartsWith("== Main", june);
        Assert.Contains("Button_TurnEnd: sprite none (0.5, 0.5, 0.5, 1) fill 1, takes no clicks", june);
        // A second later it is 1 July, so the button turns coloured and takes clicks; the Vibe tap
        // makes the later save read 101.
        Assert.Contains("Button_TurnEnd: sprite none (1, 0.9922, 0.7804, 1) fill 1, takes clicks", session.Type("wait 1", "press Button_Vibe"));
        Assert.StartsWith("sound: StageSong\n== Stage1", session.Type("press Button_TurnEnd"));
        // Entering Stage1 saved the raised stat and the date.
        Assert.Equal(new[] { 101, 7, 1 }, new[] { PlayerPrefs.GetInt("vibe"), PlayerPrefs.GetInt("month"), PlayerPrefs.GetInt("day") });
    }

    [Fact]
    public void SavedStatsComeBackAndASavedZeroKeepsTheScenesValue()
    {
        // A saved zero counts as no save, so vibe keeps the scene's 100.
        string screen = Session.Saved(("jjam", 150), ("vibe", 0)).Type("click");
        Assert.Contains("짬 : 150", screen);
        Assert.Contains("바이브 : 100", screen);
    }

    [Fact]
    public void TipShowsAtOnceAndChangesEveryFiveSeconds()
    {
        Session session = Session.Saved();
        // Collects the tip line after the click and after each of ten five-second waits.
        string[] tips = new[] { "click" }.Concat(Enumerable.Repeat("wait 5", 10)).Select(line => Session.Line(session.Type(line), "Text_Tip")).ToArray();
        Assert.DoesNotContain("Text_Tip: \"\"", tips);
        Assert.True(tips.Distinct().Count() > 1);
    }

    [Fact]
    public void BgmPlaysInMainAndAgainWhenItEnds()
    {
        Session session = Session.Saved();
        Assert.StartsWith("sound: MainBGM", session.Type("click"));
        // The music restarts only once ten seconds have passed in total.
        Assert.DoesNotContain("sound: MainBGM", session.Type("wait 9.9"));
        Assert.StartsWith("sound: MainBGM", session.Type("wait 0.1"));
    }

    [Fact]
    public void OptionPanelOpensAndClosesAndTheVolumeIsSaved()
    {
        Session session = Session.Saved();
        session.Type("click");
        Assert.Contains("Slider_Volume: value 1", session.Type("press Button_Option"));
        session.Type("slide Slider_Volume 0.25");
        Assert.Equal(0.25f, GameManager.instance.bgmPlayer.volume);
        Assert.DoesNotContain("Slider_Volume", session.Type("press Button_OptionOff"));
        // A plain Session keeps the save file, so the volume set above comes back.
        session = new Session();
        session.Type("click");
        Assert.Equal(0.25f, GameManager.instance.bgmPlayer.volume);
        Assert.Contains("Slider_Volume: value 0.25", session.Type("press Button_Option"));
    }

    [Fact]
    public void EscapeQuitsAndZOrResetWritesTheStartingValuesAndQuits()
    {
        Session session = Session.Saved();
        // Escape on the title quits at once, so the command prints nothing.
        Assert.Equal("", session.Type("key Escape"));
        Assert.True(Application.hasQuit);
        // Both reset routes, the Z key and the panel's reset button, must leave a save that opens
        // on the starting values.
        foreach (string[] reset in new[] { new[] { "key Z" }, new[] { "press Button_Option", "press Button_Reset" } })
        {
            session = Session.Saved(("jjam", 500), ("month", 3), ("day", 9));
            session.Type("click");
            session.Type(reset);
            Assert.True(Application.hasQuit);
            string screen = new Session().Type("click");
            Assert.Contains("짬 : 100", screen);
            Assert.Contains("Text_Month: \"7월\"", screen);
            Assert.Contains("Text_Day: \"1일\"", screen);
        }
    }
}
