// Job 1: launch. First launch: splash, tutorial (three pages by swipe or arrows, dots following), finish ->
// Home; later launches go straight to Home, in the stored language.
using UnityEngine;
using Xunit;

public class LaunchTests
{
    [Fact]
    public void FirstLaunchShowsTheTutorialThenHomeLaterLaunchesGoStraightToHome()
    {
        Session s = Harness.Launch();
        string o = s.Run("wait 1", "show Tutorial");
        Assert.Contains("tutorialTitle: Tutorial", o);
        Assert.Contains("tutorialContent/tutorial1/subtitlet11: Tap each button when a note reaches it", o);
        HUDTutorial t = HUD.Instance.tutorial;
        Assert.True(HUD.Instance.isTutorial());
        Assert.Equal(1, t.currentPage);
        Assert.Equal("dot1", t.dot1.CurrentSpriteName);

        // A swipe to the left shows the next page, the right arrow the one after, the left arrow goes back.
        s.Run("touch 900 960 Began", "touch 200 960 Ended", "wait 0.5");
        Assert.Equal(2, t.currentPage);
        Assert.Equal("dot1", t.dot2.CurrentSpriteName);
        Assert.Equal("dot2", t.dot1.CurrentSpriteName);
        s.Run("click arrowRight", "wait 0.5");
        Assert.Equal(3, t.currentPage);
        Assert.Equal("dot1", t.dot3.CurrentSpriteName);
        Assert.False(t.arrowRight.gameObject.activeSelf);
        s.Run("click arrowLeft", "wait 0.5", "touch 200 960 Began", "touch 900 960 Ended", "wait 0.5");
        Assert.Equal(1, t.currentPage);
        Assert.False(t.arrowLeft.gameObject.activeSelf);

        // Under the tutorial the splash moves on to its launch page, then the content update runs.
        o = s.Run("wait 3", "show Home");
        Assert.Contains("loadingInfo/textIntro1: Welcome!", o);
        s.Run("wait 8");
        Assert.True(DBFacade.Instance.getCities().Length > 0);

        // Finish on the last page -> Home.
        s.Run("click arrowRight", "click arrowRight", "wait 0.5", "click tutorialFinishButton", "wait 3");
        Assert.False(HUD.Instance.isTutorial());
        o = s.Run("show Home", "show HUD");
        Assert.Contains("buttonPlay/buttonTitlePlay0: Quick match", o);
        Assert.Contains("buttonConciert/buttonTitleConciert2: Unlock new songs", o);
        Assert.Contains("menuButton/menuIcon: \uEA0D", o);
        Assert.DoesNotContain("tutorialTitle", o);
        s.AssertNoErrors();

        // Spanish chosen in the menu; the next launch goes straight to Home (buttons in, header, music,
        // house-ad banner) in Spanish.
        s.Run("click menuButton", "wait 1", "click languageButton", "wait 0.5", "click spanishButton");
        Assert.Equal("ES", PlayerPrefs.GetString("language"));
        s = s.Relaunch();
        o = s.Run("wait 3", "show Home", "show HUD");
        Assert.False(HUD.Instance.isTutorial());
        Home home = GameObject.Find("Home").GetComponent<Home>();
        Assert.False(home.loadingCanvas.activeSelf);
        // The background pulses from its fitted size upwards, so it still covers the screen's height.
        Assert.True(home.backgroundSprite.bounds.size.y >= 2 * home.homeCamera.orthographicSize);
        Assert.True(home.buttonPlay.GetComponent<tk2dButton>().enabled);
        Assert.True(HUD.Instance.audioSource.isPlaying);
        Assert.Contains("buttonPlay/buttonTitlePlay0: Partida rápida", o);
        Assert.Contains("buttonConciert/buttonTitleConciert0: Conciertos", o);
        Assert.Contains("menuButton/menuIcon: \uEA0D", o);
        Assert.Contains("buttonAds/title: Open Air Night", o);
        s.AssertNoErrors();
    }
}
