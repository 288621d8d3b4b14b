// Stand-in for the ads, billing and analytics services (the app's AdsManager). No ad is shown:
// each hook logs its name; billing answers unpaid; a rewarded video completes as if watched to the end.
using System;
using UnityEngine;

public enum RewardType { Cash, props }

public enum RewardVideoResults { Completed, Failed }

public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance;

    public GameObject CanvasObj;
    public RateUsUiController rateUsPanel;

    public event Action<bool, string> OnItemPurchased;
    public event Action<RewardVideoResults, RewardType, int> OnRewardedVideoCallBack;

    /// <summary>
    /// The services live for the whole run: the first instance is kept across scenes.
    /// </summary>
    void Awake()
    {
        if (Instance)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void HideBanner() { print("[ads] HideBanner"); }
    public void OnLoading() { print("[ads] OnLoading"); }
    public void OnExitScreen() { print("[ads] OnExitScreen"); }
    public void OnSettingsScreen() { print("[ads] OnSettingsScreen"); }
    public void OnGameComplete() { print("[ads] OnGameComplete"); }
    public void OnGamePause() { print("[ads] OnGamePause"); }
    public void OnGameFail() { print("[ads] OnGameFail"); }
    public void OnReplayButton() { print("[ads] OnReplayButton"); }
    public void OnHomeButton() { print("[ads] OnHomeButton"); }

    public void SetEvent(string eventName) { print("[analytics] " + eventName); }

    /// <summary>There is no store here: every purchase answers unpaid.</summary>
    public void PurchaseProduct(string productId)
    {
        print("[billing] " + productId + " not paid");
        if (OnItemPurchased != null) OnItemPurchased(false, productId);
    }

    public bool HasRewardedVideo() { return true; }

    public void ShowRewardedVideo(RewardType type, int value)
    {
        print("[ads] rewarded video " + type + " " + value);
        if (OnRewardedVideoCallBack != null) OnRewardedVideoCallBack(RewardVideoResults.Completed, type, value);
    }

    /// <summary>Shown until the player rates: RatePress stores "HasRate" 0.</summary>
    public void ShowRateUsPopUp()
    {
        if (PlayerPrefs.GetInt("HasRate", 1) != 0) rateUsPanel.gameObject.SetActive(true);
    }
}
