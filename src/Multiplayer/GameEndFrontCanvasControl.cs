/*
 * Runs the multiplayer result screen. On Awake it collects the main camera's game components and
 * the ad managers, initializes Unity Ads, and uses a PlayerPrefs counter to choose between showing
 * the reward-ad button and the premium button. The button handlers play a sound and then end the
 * game, return to the title scene, open leaderboards, achievements or the premium store, or share
 * a screenshot. The reward button tries an AdColony zone video first and falls back to Unity Ads.
 * Both completion paths restart the background music and call AddPoint. The counter stored under
 * AdBtnCountKey is advanced by both AdBtnCount and OnTitleBack.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;

namespace Multiplayer
{
    public class GameEndFrontCanvasControl : MonoBehaviour
    {
        private const string ZONE_KEY = "V4VCZone1";
        private const string ZONE_KEY2 = "V4VCZone2";
        /// <summary>
        /// AdColony zone used for both the availability check in IsReady_Cube and playback in
        /// Show_Cube.
        /// </summary>
        private const string ZONE_KEY3 = "V4VCZone3";
        private GameObject m_soundManager;
        private GameControl m_gameControl;
        private MapControl m_mapControl;
        private ScoreControl m_scoreControl;
        private GameNetHandle m_gameNetHandle;
        private CoinControl m_coinControl;

        public GameObject Failed;

        /// <summary>
        /// PlayerPrefs key for the visit counter that decides, in AdBtnCount, when the reward-ad
        /// button appears.
        /// </summary>
        public string AdBtnCountKey = "AdBtnCountKey";
        private ADCAdManager m_ADCAdManager;
        public int m_AdBtnCount;
        public GameObject AdPoint;
        public GameObject AdPointEffect;
        private AdMobManager m_AdMobManager;

        public void Awake()
        {
            m_soundManager = GameObject.Find("SoundManager");
            m_mapControl = Camera.main.gameObject.GetComponent<MapControl>();
            m_gameControl = Camera.main.gameObject.GetComponent<GameControl>();
            m_scoreControl = Camera.main.gameObject.GetComponent<ScoreControl>();
            m_gameNetHandle = Camera.main.gameObject.GetComponent<GameNetHandle>();
            m_coinControl = Camera.main.gameObject.GetComponent<CoinControl>();
            m_AdMobManager = GameObject.Find("AdMobManager").GetComponent<AdMobManager>();

            m_ADCAdManager = this.gameObject.GetComponent<ADCAdManager>();
            IsReady_Cube();
            Advertisement.Initialize(SingletonMonoBehaviour<Util>.Instance.UNITYADS_ID, false);

            AdBtnCount();

        }

        public void OnBackButton()
        {
            m_AdMobManager.HideBannerAd();
            m_AdMobManager.ShowInterstitialAd();
            m_AdMobManager.IncrementGameCount();

            // The goal box collider's enabled state decides whether OnScoreEnd is also started.
            // OnScoreEnd is started first, so it runs up to its first yield before OnGameEnd
            // begins in the same frame.
            if (GameObject.Find("runway1/GoalTargetBox12").GetComponent<BoxCollider>().enabled)
            {
                SingletonMonoBehaviour<SoundManager>.Instance.Play("tap");
                m_gameControl.StartCoroutine("OnScoreEnd");
                m_gameControl.StartCoroutine("OnGameEnd");
            }
            else
            {
                SingletonMonoBehaviour<SoundManager>.Instance.Play("tap");
                m_gameControl.StartCoroutine("OnGameEnd");

            }
        }


        public void OnTitleBack()
        {
            int AdBtnCount = PlayerPrefs.GetInt(AdBtnCountKey);

            // With ADD_COUNT_MOVI4 as N, a stored N becomes 1 and any other value v becomes v+1.
            // AdBtnCount instead resets to 0 once the value reaches N.
            if (AdBtnCount == SingletonMonoBehaviour<Util>.Instance.ADD_COUNT_MOVI4)
            {
                PlayerPrefs.SetInt(AdBtnCountKey, 1);
                PlayerPrefs.Save();
            }
            else
            {
                PlayerPrefs.SetInt(AdBtnCountKey, AdBtnCount + 1);
                PlayerPrefs.Save();
            }

            m_AdMobManager.HideBannerAd();
            m_AdMobManager.ShowInterstitialAd();
            m_AdMobManager.IncrementGameCount();


            SingletonMonoBehaviour<SoundManager>.Instance.Play("button");
            SingletonMonoBehaviour<SoundManager>.Instance.Stop("endlessBGM", true);
            SingletonMonoBehaviour<SoundManager>.Instance.Stop("endlessBGMRhythm", true);
            
            
            SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("Title", 0.4f, 0f);
        }

        public void OnLeaderBoardTime()
        {

            SingletonMonoBehaviour<SoundManager>.Instance.Play("button");
            SocialPlayManager.Instance.ShowLeaderBoardUI(1);
            


        }
        public void OnLeaderBoardGP()
        {

            SingletonMonoBehaviour<SoundManager>.Instance.Play("button");
            SocialPlayManager.Instance.ShowLeaderBoardUI(2);


        }

        public void OnAchievement()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.Play("button");
            SocialPlayManager.Instance.ShowAchievementsUI();


        }
        public void OnStorePopup()
        {
            FlurryManager.logEvent("Premium_Multi_Result");
            SingletonMonoBehaviour<SoundManager>.Instance.Play("button");
            string url = SingletonMonoBehaviour<Util>.Instance.PREMIUM_STORE_URL;
            Application.OpenURL(url);
        }

        public void AdBtn()
        {
            FlurryManager.logEvent("Multi_Ad_VIew");
            // AdColony is preferred, and Unity Ads is tried only when no AdColony video is
            // available. If neither is ready, the tap only logs the event.
            if (IsReady_Cube())
            {
                SingletonMonoBehaviour<SoundManager>.Instance.Stop("endlessBGM");
              Show_Cube();
            }
            else if (Advertisement.isReady())
            {
                SingletonMonoBehaviour<SoundManager>.Instance.Stop("endlessBGM");

                Advertisement.Show("rewardedVideoZone", new ShowOptions
                {

                    resultCallback = result =>
                    {

                        // Music resumes and the reward is granted here, inside the callback, after
                        // the Unity Ads video closes.
                        SingletonMonoBehaviour<SoundManager>.Instance.Play("endlessBGM", true);
                        AddPoint();
                    }
                });

                
            }

        }

        public void AdBtnCount()
        {
            m_AdBtnCount = PlayerPrefs.GetInt(AdBtnCountKey);
            // Example with N = ADD_COUNT_MOVI4 = 3: a stored 3 is reset to 0 and the ad button is
            // shown; stored 0, 1 and 2 are stored as 1, 2 and 3 and show the premium button.
            // GameObject.Find returns only active objects, so these three buttons must be active
            // in the scene when Awake runs.
            if (m_AdBtnCount >= SingletonMonoBehaviour<Util>.Instance.ADD_COUNT_MOVI4)
            {
                PlayerPrefs.SetInt(AdBtnCountKey, 0);
                PlayerPrefs.Save();
                GameObject.Find("AdBtn").SetActive(true);
                GameObject.Find("NoAdBtn").SetActive(false);
                GameObject.Find("PremiumButton").SetActive(false);
                FlurryManager.logEvent("Multi_Ad_Show");
            }
            else
            {
                PlayerPrefs.SetInt(AdBtnCountKey, m_AdBtnCount + 1);
                PlayerPrefs.Save();
                GameObject.Find("AdBtn").SetActive(false);
                GameObject.Find("NoAdBtn").SetActive(false);
                GameObject.Find("PremiumButton").SetActive(true);



            }
        }

        public bool IsReady_Cube() { return ADCAdManager.IsVideoAvailableByZoneKey(ZONE_KEY3); }
        public void Show_Cube()
        {
            // The handler is registered just before playback and removed in OnVideoFinished, so
            // repeated views do not stack callbacks. Removing with a new delegate works because C#
            // delegates compare equal by target and method.
            ADCAdManager.AddOnV4VCResultMethod(new AdColony.V4VCResultDelegate(OnVideoFinished));
            ADCAdManager.ShowVideoAdByZoneKey(ZONE_KEY3, false, false);
        }

        public void OnVideoFinished(bool success, string name, int amount)
        {
            ADCAdManager.RemoveOnV4VCResultMethod(new AdColony.V4VCResultDelegate(OnVideoFinished));

            SingletonMonoBehaviour<SoundManager>.Instance.Play("endlessBGM", true);
            AddPoint();
        }



        public void AddPoint()
        {


            SingletonMonoBehaviour<SoundManager>.Instance.Play("button");
            // After this, GameObject.Find can no longer locate AdBtn, because it is inactive.
            GameObject.Find("AdBtn").SetActive(false);
            StartCoroutine("AdPointAnimation");
            AdPoint.SetActive(true);
            AdPointEffect.SetActive(true);
            // The 50-coin reward is counted both in this round's score tally and in the coin total
            // kept by CoinControl.
            m_scoreControl.m_GetCoinPoint += 50;

            m_coinControl.AddCoin(50);
        }

        /// <summary>
        /// Although it is started before AdPoint is activated, the 1.3-second wait means the hide
        /// happens after the effect has been shown.
        /// </summary>
        public IEnumerator AdPointAnimation()
        {
            yield return new WaitForSeconds(1.3f);
            AdPoint.SetActive(false);
            AdPointEffect.SetActive(false);


        }
        #region 게임오버창에서 공유
        
        public void OnShareButton()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.Play("tap");
            StartCoroutine(Share());
        }
        IEnumerator Share()
        {
            // The capture is written at the end of the frame, so the file exists only after the
            // yield below.
            Application.CaptureScreenshot("screenShot.png");

            // We should only read the screen buffer after rendering is complete
            yield return new WaitForEndOfFrame();


            // The share text carries the round's clear time from ScoreControl.
            string shareText = "Time : " + m_scoreControl.m_ClearTime + " #CubicTourPlus ";
            string url = SingletonMonoBehaviour<Util>.Instance.STORE_URL;
            // On mobile, Application.CaptureScreenshot with a bare file name writes under
            // persistentDataPath, so this path points at the file captured above.
            string texture_url = Application.persistentDataPath + "/screenShot.png";
            SocialConnector.Share(shareText, url, texture_url);

       }
        #endregion

    }

}
