// Job 13: ads. The house-ad banner on Home comes from the game server and a tap opens its URL; the banner ad
// shows and hides on the concert screens; every third play shows a rewarded video whose close starts the game.
using UnityEngine;
using Xunit;

public class AdsTests
{
    [Fact]
    public void HouseAdOnHomeOpensItsUrlAndTheBannerAdShowsOnConcertScreens()
    {
        Session s = Harness.LaunchHome();
        string[] banner = s.Show("buttonAds");
        Assert.Contains("title: Open Air Night", banner);
        Assert.Contains("subtitle: Tickets on sale now", banner);
        AdsBannerView view = HUD.Instance.buttonAds;
        Assert.NotNull(view.photo.sprite);
        Assert.Contains("OpenURL https://example.com/festival", s.Run("click buttonAds"));

        // Leaving Home slides the house ad out below the screen; a city's concerts show the banner ad.
        float shownY = view.transform.position.y;
        Assert.Contains("Ads: banner shown", s.Run("click buttonConciert", "wait 3", "click discCity(Clone)#1", "wait 2"));
        Assert.True(view.transform.position.y < shownY - 1);
        // A concert's songs hide it; back at the concerts it shows again; Home hides it.
        Assert.Contains("Ads: banner hidden", s.Run("click discConcert(Clone)#1", "wait 3"));
        Assert.Contains("Ads: banner shown", s.Run("click menuButton", "wait 2"));
        Assert.Contains("Ads: banner hidden", s.Run("click menuButton", "wait 2", "click menuButton", "wait 2"));
        Assert.NotNull(GameObject.Find("Home"));
        s.AssertNoErrors();
    }

    [Fact]
    public void RewardedVideoOnTheThirdPlayStartsTheGameWhenClosed()
    {
        Session s = Harness.LaunchHome();
        s.Run("click buttonPlay", "wait 2");
        const string open = "click containerSong/songCell(Clone)#3";
        const string exit = "click pauseButton\nwait 0.5\nclick exitButton\nwait 0.5\nclick okExitButton\nwait 2";
        for (int play = 1; play <= 2; play++)
        {
            string o = s.Run(open, "wait 1.5", "click hudPlay/buttonPlay", "wait 2");
            Assert.DoesNotContain("Ads: rewarded video playing", o);
            Assert.Contains("GameManager: start song 1", o);
            s.Run(exit);
        }

        // The third play: the video plays first, and the game starts only once it has closed.
        string third = s.Run(open, "wait 1.5", "click hudPlay/buttonPlay", "wait 2");
        Assert.Contains("Ads: rewarded video playing", third);
        Assert.DoesNotContain("GameManager: start song", third);
        third = s.Run("wait 3");
        Assert.Contains("Ads: rewarded video closed", third);
        Assert.Contains("GameManager: start song 1", third);
        Assert.True(third.IndexOf("Ads: rewarded video closed") < third.IndexOf("GameManager: start song"));
        s.AssertNoErrors();
    }
}
