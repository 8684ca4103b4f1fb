// Stand-in for the ConsoliAds ad SDK's scene object: ads are only announced, and a rewarded video
// ends on the frame after it is shown.
using System;
using System.Collections.Generic;
using UnityEngine;

public class ConsoliAds : MonoBehaviour
{
    public static ConsoliAds Instance;
    public static event Action onRewardedVideoAdCompletedEvent;
    readonly HashSet<int> loaded = new HashSet<int>();
    bool playing;

    void Awake() => Instance = this;

    void Update()
    {
        if (!playing) return;
        playing = false;
        onRewardedVideoAdCompletedEvent?.Invoke();
    }

    public void LoadRewarded(int placement) => loaded.Add(placement);
    public bool IsRewardedVideoAvailable(int placement) => loaded.Contains(placement);

    public void ShowRewardedVideo(int placement)
    {
        Console.WriteLine($"Ad: rewarded video {placement}");
        loaded.Remove(placement);
        playing = true;
    }

    public bool IsInterstitialAvailable(int placement) => true;
    public void ShowInterstitial(int placement) => Console.WriteLine($"Ad: interstitial {placement}");
}
