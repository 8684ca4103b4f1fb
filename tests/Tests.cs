/*
 * Runs the scenes that Scenes builds on the stub engine and checks what the scripts show and
 * store. xUnit makes a new Tests instance per test, whose constructor clears the static state all
 * tests share (live scripts, PlayerPrefs, bought products) and sends console output to log, which
 * the ad and scene-load checks read back. Tests run one at a time because that state is static.
 */
using System;
using System.IO;
using SIS;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Tests
{
    readonly StringWriter log = new StringWriter();

    public Tests()
    {
        // Unload comes before DeleteAll, so anything the OnDisable handlers store is wiped too.
        Engine.Unload();
        PlayerPrefs.DeleteAll();
        DBManager.bought.Clear();
        Console.SetOut(log);
    }

    static T Find<T>() where T : MonoBehaviour => (T)MonoBehaviour.FindObjectOfType(typeof(T));

    static Purchase OpenShowroom()
    {
        Scenes.Showroom();
        // One frame runs Start, after which the showroom's texts hold the first vehicle.
        Engine.Frame();
        return Find<Purchase>();
    }

    static void Watch(Purchase showroom, int adType)
    {
        showroom.WatchVideo(adType);
        // 0.04 seconds rounds to two 0.02-second frames.
        Engine.Play(0.04f);
    }

    [Fact]
    public void CameraLooksAtTheLevelsStartTargetThenItsEndTargetOnceAPassengerSits()
    {
        Scenes.Game(2);
        Engine.Frame();
        var camera = Find<LookAt>();
        // eye sits at the origin, where the camera's object was created, so for level 2 targets[1]
        // at (20, 0, 10) gives yaw atan2(20, 10) ≈ 63.4 and pitch 0, and the end target at (20, 5,
        // 10) gives pitch −atan2(5, √500) ≈ −12.6.
        var eye = new GameObject("eye").transform;
        eye.LookAt(camera._startTarget[1]);
        Assert.Equal(eye.eulerAngles, camera.transform.eulerAngles);
        Find<LastPassenger>().isSit = true;
        Engine.Frame();
        eye.LookAt(camera._endTarget[1]);
        Assert.Equal(eye.eulerAngles, camera.transform.eulerAngles);
    }

    [Fact]
    public void RocksFallAfterTheWarningAndTheTimerForTwentySeconds()
    {
        Scenes.Game(1);
        Engine.Frame();
        var drop = Find<RockDrop>();
        drop.EnableRocks();
        float played = 0;
        // Each tuple is a time in seconds and whether the danger panel and the rocks are shown:
        // the panel holds for 2.5 s, the rocks appear 5 s later at 7.5 and go at 27.5; checks fall
        // 0.1 s either side of each edge.
        foreach (var (at, danger, rocks) in new[] { (0, true, false), (2.4f, true, false), (2.6f, false, false), (7.4f, false, false), (7.6f, false, true), (27.4f, false, true), (27.6f, false, false) })
        {
            // Plays only the gap since the last check, e.g. 2.6 − 2.4 = 0.2 s, ten frames.
            Engine.Play(at - played);
            played = at;
            Assert.Equal((danger, rocks), (GameController.ins.dangerPanel.activeSelf, drop.rocks.activeSelf));
        }
    }

    [Fact]
    public void WheelTurnsAboutXByTenTimesTheBusSpeedASecond()
    {
        Scenes.Game(1);
        Find<RCC_CarControllerV3>().speed = 3;
        Engine.Play(1);
        // Play(1) is 50 frames of 0.02 s; speed 3 gives 3 × 10 = 30 degrees, compared to three
        // decimal places.
        Assert.Equal(30, Find<Rotation>().transform.eulerAngles.x, 3);
    }

    [Fact]
    public void ShowroomOpensOnTheFreeVehicleAndFillsItsStatBars()
    {
        PlayerData.AddCurrency(300);
        PlayerPrefs.SetInt("AdsWatched", 1);
        var showroom = OpenShowroom();
        Assert.Equal(("Vehicle0", "Free", "300", "1"), (showroom.iapBikeImage.sprite.name, showroom.Score_Txt.text, showroom.ScoreMenu.text, showroom.adsWatched_txt.text));
        // Half a second in, the power bar is only part way to its final 0.2, so the bars fill over
        // time.
        Engine.Play(0.5f);
        Assert.InRange(showroom.power_br.fillAmount, 0.05f, 0.15f);
        Engine.Play(2);
        Assert.Equal(new[] { 0.2f, 0.5f, 0.3f, 0.3f }, new[] { showroom.power_br.fillAmount, showroom.weight_bar.fillAmount, showroom.grip_bar.fillAmount, showroom.nitro_bar.fillAmount });
    }

    [Fact]
    public void BrowsingShowsPriceOrOwnedAndWrapsAround()
    {
        // Marks vehicle 2 as owned, so it shows as Free with Play instead of Buy.
        PlayerPrefs.SetInt("Vehicle2", 1);
        var showroom = OpenShowroom();
        showroom.Next();
        Assert.Equal(("$ 200", true, false), (showroom.Score_Txt.text, showroom.BuyButton.activeSelf, showroom.PlayButton.activeSelf));
        showroom.Next();
        Assert.Equal((" Free", false, true), (showroom.Score_Txt.text, showroom.BuyButton.activeSelf, showroom.PlayButton.activeSelf));
        // From vehicle 2, three Prev calls go to 1, then 0, then wrap to 4.
        showroom.Prev();
        showroom.Prev();
        showroom.Prev();
        Assert.Equal(("Vehicle4", "$ 1600"), (showroom.iapBikeImage.sprite.name, showroom.Score_Txt.text));
        showroom.Next();
        Assert.Equal(("Vehicle0", " Free", false, true), (showroom.iapBikeImage.sprite.name, showroom.Score_Txt.text, showroom.BuyButton.activeSelf, showroom.PlayButton.activeSelf));
    }

    [Fact]
    public void BuyingTakesThePriceOnlyWhenTheCurrencyIsEnough()
    {
        PlayerData.AddCurrency(100);
        var showroom = OpenShowroom();
        showroom.Next();
        showroom.ItemShow();
        Assert.Equal((true, false, false), (showroom.NotEnough.activeSelf, showroom.BuyButton.activeSelf, showroom.BuyCanvas.activeSelf));
        // A rewarded video's 100 makes the price of 200 affordable.
        Watch(showroom, 1);
        showroom.ItemShow();
        Assert.True(showroom.BuyCanvas.activeSelf);
        showroom.No_Buy();
        Assert.Equal((false, true, "$ 200"), (showroom.BuyCanvas.activeSelf, showroom.BuyButton.activeSelf, showroom.Score_Txt.text));
        showroom.ItemShow();
        showroom.Buy_item();
        Assert.Equal((0, 1, false, false, " Free"), (PlayerData.GetCurrency(), PlayerPrefs.GetInt("Vehicle1"), showroom.BuyCanvas.activeSelf, showroom.BuyButton.activeSelf, showroom.Score_Txt.text));
    }

    [Fact]
    public void RewardedVideosGiveTheirRewardAndUnlockEveryVehicleAtTheCount()
    {
        var showroom = OpenShowroom();
        Watch(showroom, 1);
        Assert.Equal(("100", "1"), (showroom.ScoreMenu.text, showroom.adsWatched_txt.text));
        Watch(showroom, 3);
        // Autumn unlocks, but two ads are still below AdsToWatch of 3, so no vehicle is unlocked
        // yet.
        Assert.Equal((1, true, false, 0), (PlayerPrefs.GetInt("AutumnUnlock"), showroom.autumnBtn.interactable, showroom.UnlockConfirmation.activeSelf, PlayerPrefs.GetInt("Vehicle1")));
        Watch(showroom, 4);
        Assert.Equal((1, true, true, 1, false), (PlayerPrefs.GetInt("WinterUnlock"), showroom.winterBtn.interactable, showroom.UnlockConfirmation.activeSelf, PlayerPrefs.GetInt("Vehicle4"), showroom.BikesWatchVideo.activeSelf));
        showroom.WatchVideo(1);
        // Hiding the showroom before the video ends leaves the ad count at 3 and the currency at
        // 100.
        showroom.gameObject.SetActive(false);
        Engine.Play(0.1f);
        Assert.Equal((3, 100), (PlayerPrefs.GetInt("AdsWatched"), PlayerData.GetCurrency()));
    }

    [Fact]
    public void UnpaidPurchasesUnlockNothingAndNoAdsIsHonoured()
    {
        var showroom = OpenShowroom();
        showroom.RemoveAds();
        showroom.UnlockAllBikes();
        Engine.Frame();
        Assert.Equal((0, true), (PlayerPrefs.GetInt("Vehicle1"), showroom.BikesWatchVideo.activeSelf));
        // Once no_ads is bought, one frame is enough for the showroom to unlock vehicle 1 and hide
        // the watch-video offer.
        DBManager.bought.Add("no_ads");
        Engine.Frame();
        Assert.Equal((1, false), (PlayerPrefs.GetInt("Vehicle1"), showroom.BikesWatchVideo.activeSelf));
        showroom.PlayLevel();
        Assert.DoesNotContain("interstitial", log.ToString());
    }

    [Fact]
    public void PlayLevelStoresTheVehicleAndHomeLoadsTheMenuEachWithAnInterstitial()
    {
        var showroom = OpenShowroom();
        showroom.Next();
        showroom.PlayLevel();
        Assert.Equal(1, PlayerPrefs.GetInt("PlayerIndex"));
        Assert.EndsWith("Ad: interstitial 4\n", log.ToString());
        showroom.HomeButton();
        Assert.EndsWith("Scene: loading MainMenu\nAd: interstitial 0\n", log.ToString());
    }
}
