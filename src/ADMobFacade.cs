using System;
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// The game's door to the ads SDK: the banner of the concert screens and the rewarded video
/// that HUDPlay shows before every third play. It lives on a DontDestroyOnLoad object.
/// </summary>
public class ADMobFacade : MonoBehaviour
{
    public string bannerId = "concert-banner";
    public string rewardedVideoId = "play-rewarded-video";

    private BannerView bannerView;

    private static ADMobFacade _instance;

    public static ADMobFacade Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        // The first facade stays the instance, as the HUD does.
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
            return;
        }
        _instance = this;
        DontDestroyOnLoad(gameObject);
        RewardBasedVideoAd.Instance.OnAdClosed += videoClosed;
    }

    void OnDestroy()
    {
        RewardBasedVideoAd.Instance.OnAdClosed -= videoClosed;
        if (bannerView != null)
        {
            bannerView.Destroy();
        }
    }

    /// <summary>
    /// Loads the banner at the bottom of the screen; a loaded banner shows until hidden.
    /// </summary>
    public void RequestBanner()
    {
        if (bannerView != null)
        {
            bannerView.Destroy();
        }
        bannerView = new BannerView(bannerId, AdSize.Banner, AdPosition.Bottom);
        bannerView.LoadAd(new AdRequest.Builder().Build());
    }

    /// <summary>
    /// Shows or hides the banner that Gallery requested on entering the concerts.
    /// </summary>
    public void showAdBanner(bool state)
    {
        if (state)
        {
            bannerView.Show();
        }
        else
        {
            bannerView.Hide();
        }
    }

    public void RequestRewardBasedVideo()
    {
        if (!RewardBasedVideoAd.Instance.IsLoaded())
        {
            RewardBasedVideoAd.Instance.LoadAd(new AdRequest.Builder().Build(), rewardedVideoId);
        }
    }

    /// <summary>
    /// Plays the loaded video; its close starts the game (HUD.rewardVideoClose). Without a loaded
    /// video the game starts at once, so the player is never left waiting.
    /// </summary>
    public void ShowRewardBasedVideo()
    {
        if (RewardBasedVideoAd.Instance.IsLoaded())
        {
            RewardBasedVideoAd.Instance.Show();
        }
        else
        {
            HUD.Instance.rewardVideoClose();
        }
    }

    private void videoClosed(object sender, EventArgs args)
    {
        HUD.Instance.rewardVideoClose();
    }
}
