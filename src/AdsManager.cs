/*
 * Shows a game-over banner and a rewarded video that revives the player, and runs a revive
 * countdown by tweening reviveTimer's X scale from 1 to 0 over timerDuration seconds. Start
 * initializes the ads SDK, attaches the reward and close handlers, then loads both ads; the banner
 * stays hidden until showGameOverBanner. isVisibleReviveWindow is set by startReviveTimer and
 * cleared by setInvisibleReviveWindow, by the video closing, or by Update once the scale reaches
 * 0, which also makes GameManager close the revive window. hasCompletedVideo is reset by
 * showVideoReward and set by the reward event; handleOnAdClosed reads it to have GameManager
 * either continue the game or close the window.
 */
using GoogleMobileAds.Api;
using System;
using UnityEngine;
using DG.Tweening;

public class AdsManager : MonoBehaviour
{
    public GameObject reviveTimer;
    private BannerView gameOverBanner;
    private RewardBasedVideoAd reviveVideo;
    private bool hasCompletedVideo;
    private bool isVisibleReviveWindow;
    private string admobAppID = "YOUR_ADMOB_APP_ID";
    private string adUnitIdGameOverBanner = "YOUR_BANNER_AD_UNIT_ID";
    private string adUnitIdReviveVideo = "YOUR_REWARDED_VIDEO_AD_UNIT_ID";
    private float timerDuration = 3.0f;

    // Use this for initialization
    void Start () {
        MobileAds.Initialize(admobAppID);
        this.reviveVideo = RewardBasedVideoAd.Instance;
        this.handleVideoRewardEvents();
        this.requestBanner();
        this.requestVideoReward();
    }
	
	// Update is called once per frame
	void Update () {
        // The flag is cleared right after the call, so GameManager is told only once per countdown
        // rather than every frame while the scale stays at 0.
        if (reviveTimer.transform.localScale.x <= 0 && isVisibleReviveWindow) {
            GameObject.Find("GameManager").GetComponent<GameManager>().closeReviveWindow(true);
            isVisibleReviveWindow = false;
        }
        
    }

    private void requestBanner() {
        this.gameOverBanner = new BannerView(adUnitIdGameOverBanner, AdSize.Banner, AdPosition.Bottom);
        AdRequest request = new AdRequest.Builder().Build();
        this.gameOverBanner.LoadAd(request);
        this.gameOverBanner.Hide();
    }

    private void requestVideoReward() {
        AdRequest request = new AdRequest.Builder().Build();
        this.reviveVideo.LoadAd(request, adUnitIdReviveVideo);
    }

    public void showGameOverBanner() {
        this.gameOverBanner.Show();
    }

    public void hideGameOverBanner() {
        this.gameOverBanner.Hide();
    }

    private void handleVideoRewardEvents() {
        this.reviveVideo.OnAdRewarded += this.handleVideoRewarded;
        this.reviveVideo.OnAdClosed += handleOnAdClosed;
    }

    public void handleVideoRewarded(object sender, Reward args)
    {
        this.hasCompletedVideo = true;
    }

    public void setInvisibleReviveWindow() {
        // Killing the scale tween freezes the countdown, and clearing the flag keeps Update from
        // closing the window later.
        reviveTimer.transform.DOKill();
        isVisibleReviveWindow = false;
    }

    public void handleOnAdClosed(object sender, EventArgs args)
    {
        isVisibleReviveWindow = false;
        requestVideoReward();

        if (hasCompletedVideo) {
            GameObject.Find("GameManager").GetComponent<GameManager>().continueGame();
        }
        else
        {
            GameObject.Find("GameManager").GetComponent<GameManager>().closeReviveWindow(true);
        }
    }

    public bool isLoadedReviveVideo() {
        return this.reviveVideo.IsLoaded();
    }

    public void showVideoReward() {
        this.hasCompletedVideo = false;
        this.gameOverBanner.Hide();

        if (this.reviveVideo.IsLoaded())
        {
            this.reviveVideo.Show();
        }
        
    }

    public void startReviveTimer() {
        // Only X is reset to 1; Y and Z keep their current values.
        Vector3 scale = new Vector3(1.0f, reviveTimer.transform.localScale.y, reviveTimer.transform.localScale.z);
        isVisibleReviveWindow = true;
        reviveTimer.transform.localScale = scale;
        reviveTimer.transform.DOScaleX(0.0f, timerDuration).SetEase(Ease.Linear);
    }
}
