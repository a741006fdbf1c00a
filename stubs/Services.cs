// Stand-ins for the outside services the game calls: AdMob (AdMobManager), the leaderboards and
// achievements (SocialPlayManager), Flurry analytics (FlurryManager), the share sheet (SocialConnector)
// and the race's game server (RaceServer). None of them is here: each call is logged with Debug.Log.
using UnityEngine;

public class AdMobManager : MonoBehaviour
{
    private int gameCount;

    public void HideBannerAd() => Debug.Log("AdMob HideBannerAd");

    public void ShowInterstitialAd() => Debug.Log("AdMob ShowInterstitialAd");

    public void IncrementGameCount() => Debug.Log("AdMob IncrementGameCount " + ++gameCount);
}

public class SocialPlayManager
{
    public static SocialPlayManager Instance { get; } = new SocialPlayManager();

    public void ShowLeaderBoardUI(int board) => Debug.Log("SocialPlay ShowLeaderBoardUI " + board);

    public void ShowAchievementsUI() => Debug.Log("SocialPlay ShowAchievementsUI");
}

public static class FlurryManager
{
    public static void logEvent(string eventName) => Debug.Log("Flurry " + eventName);
}

public static class SocialConnector
{
    public static void Share(string text, string url, string textureUrl) => Debug.Log("Share \"" + text + "\" " + url + " " + textureUrl);
}

// the race's server: takes what the game sends it
public static class RaceServer
{
    public static void PlayerUseItem(string color, string item) => Debug.Log("RaceServer " + color + " uses " + item);
}
