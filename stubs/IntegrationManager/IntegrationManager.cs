// Stand-in for the game's bridge to ads, in-app billing and analytics, services that are not
// rebuilt: it prints each request, the store answers unpaid and no rewarded video is ready. Only a
// test's own call sets storePaid or rewardedVideoReady.
using System;

public class IntegrationManager
{
    public static readonly IntegrationManager Instance = new IntegrationManager();

    public bool storePaid;
    public bool rewardedVideoReady;

    public void GameEvent(EventName eventName, int value) { Console.WriteLine("GameEvent: " + eventName + " " + value); }

    /// <summary>No store prices are known: "0", which the game reads as unavailable.</summary>
    public string GetLocalizedPrice(string sku) { return "0"; }

    public void PurchaseProduct(string sku, Action onPurchased)
    {
        Console.WriteLine("PurchaseProduct: " + sku + (storePaid ? " paid" : " unpaid"));
        if (storePaid) onPurchased();
    }

    public void RemoveAds() { PurchaseProduct("remove_ads", () => UnityEngine.PlayerPrefs.SetInt("remove_ads", 1)); }

    public bool HasRewardedVideo() { return rewardedVideoReady; }

    public void ShowRewardedVideo(Action onRewarded)
    {
        Console.WriteLine("ShowRewardedVideo: " + (rewardedVideoReady ? "watched" : "not available"));
        if (rewardedVideoReady) onRewarded();
    }
}
