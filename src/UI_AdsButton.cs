/*
 * Rewarded-video button that shows a ready or no-ads state for the ItemRewardVideo placement,
 * plays the ad when clicked, and pulses two shadow sprites while enabled. Game notifications hide
 * it when play starts or a coming-soon message arrives, and show it again on reset once a game has
 * started. Each ad request result re-runs Set, which tries one load before switching to the no-ads
 * look.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using DG.Tweening;

public class UI_AdsButton : MonoBehaviour
{
    [SerializeField]
    UISprite bg;
    [SerializeField]
    UILabel label;
    [SerializeField]
    UISprite bgShadow;
    [SerializeField]
    UISprite bgShadow2;
    [SerializeField]
    UILocalize localize;
    [SerializeField]
    Color adsBGColor = Color.white;
    [SerializeField]
    Color noAdsBGColor = Color.white;

    bool adsAvailable;
    WaitForSeconds waitCheck;
    /// <summary>
    /// Counts misses in Set; nothing in this class resets it.
    /// </summary>
    int adsCallCount;

    /// <summary>
    /// True while the load started by Set is pending; during that time clicks only log.
    /// </summary>
    bool bLoding;

    bool isNotYetPlaying = true;

    void Awake()
    {
        NotificationCenter center = SceneSingleton<NotificationCenter>.Instance;
        if (center != null)
        {
            center.AddObserver(On_GameManager_PressToStart, Message.GameManager_PressToStart);
            center.AddObserver(On_GameManager_ComingSoon, Message.GameManager_ComingSoon);
            center.AddObserver(On_GameManager_GameReset, Message.GameManager_GameReset);

            center.AddObserver(On_AdsManager_Ads_RequestFinished, Message.AdsManager_Ads_RequestFinished);
        }

        waitCheck = new WaitForSeconds(0.2f);
    }

    void OnDestroy()
    {
        NotificationCenter center = SceneSingleton<NotificationCenter>.Instance;
        if (center != null)
        {
            center.RemoveObserver(On_GameManager_PressToStart);
            center.RemoveObserver(On_GameManager_ComingSoon);
            center.RemoveObserver(On_GameManager_GameReset);

            center.RemoveObserver(On_AdsManager_Ads_RequestFinished);
        }
    }

    void OnEnable()
    {
        Set();
        StartCoroutine(BGShadowAnimation());
    }

    void OnDisable()
    {
        // Kills the shadow sequences, which are targeted at this component; OnEnable rebuilds
        // them.
        DOTween.Kill(this);
    }

    /// <summary>
    /// Example: enabled with no ad ready, the count becomes 1 and a load is requested. When the
    /// request-finished notification calls Set again and the ad is still not ready, the count is 2
    /// and the no-ads color and text appear. Any later miss goes straight to no-ads without
    /// loading.
    /// </summary>
    void Set()
    {
        if (AdsManager.Instance.IsReady("ItemRewardVideo"))
        {
            bg.color = adsBGColor;
            localize.key = "watch_video";
            bLoding = false;
        }
        else
        {
            adsCallCount++;
            if (adsCallCount > 1)
            {
                bg.color = noAdsBGColor;
                localize.key = "no_ads";
                bLoding = false;
            }
            else
            {
                bLoding = true;
                AdsManager.Instance.LoadAd("ItemRewardVideo");
            }
        }
    }

    /// <summary>
    /// Parses "childName,seconds,startAlpha", sets that child sprite's alpha and fades it to 0.
    /// </summary>
    public void SetSpriteAlpha(string param)
    {
        string[] parameters = param.Split(',');
        UISprite sprite = Utility.FindInChild(parameters[0], transform).GetComponent<UISprite>();
        float time = float.Parse(parameters[1]);
        sprite.alpha = float.Parse(parameters[2]);
        DOTween.To(() => { return sprite.alpha; }, a => { sprite.alpha = a; }, 0f, time);
    }

    public void OnClick_AdsButton()
    {
        FBLog.OnClickAdsButton();
		
        // A ready ad stops the music, plays, and hides the button. Otherwise, unless a load is
        // pending, the no-ads message opens and Set runs again, adding another miss.
        if (AdsManager.Instance.IsReady("ItemRewardVideo"))
        {
            SceneSingleton<BgmSoundManager>.Instance.stopBGM();
            AdsManager.Instance.ShowAds("ItemRewardVideo");
            gameObject.SetActive(false);
        }
        else
        {
			if (!bLoding)
			{
                FBLog.DoNotHaveAds();
                SceneSingleton<MessagePopupManager>.Instance.MessagePopup("message_no_ads");
                Set ();
			}
        }
    }

    void On_GameManager_PressToStart(Notification notification)
    {
        gameObject.SetActive(false);
        isNotYetPlaying = false;
    }

    /// <summary>
    /// Shows the button on reset only after PressToStart has cleared isNotYetPlaying.
    /// </summary>
    void On_GameManager_GameReset(Notification notification)
    {
        if (!isNotYetPlaying)
        {
            gameObject.SetActive(true);
        }
        else
        {
           gameObject.SetActive(false);
        }
    }

    void On_GameManager_ComingSoon(Notification notification)
    {
        gameObject.SetActive(false);
    }

    void On_AdsManager_Ads_RequestFinished(Notification notification)
    {
        Set();
    }

    IEnumerator BGShadowAnimation()
    {
        Sequence shadow1 = DOTween.Sequence();
        bgShadow.alpha = 0.8f;
        bgShadow2.alpha = 0.8f;
        bgShadow.transform.localScale = Vector3.one;
        bgShadow2.transform.localScale = Vector3.one;
        // Each shadow grows to 1.5 by 2 over 0.8 s, fades out from 0.25 s, snaps back, pauses 0.5
        // s and repeats until the button is disabled.
        shadow1.Append(bgShadow.transform.DOScale(new Vector3(1.5f, 2f), 0.8f)).Insert(0.25f,  DOTween.To(() => { return bgShadow.alpha; }, a => { bgShadow.alpha = a; }, 0f, 0.25f)).
            AppendCallback(() => 
        {
            bgShadow.transform.localScale = Vector3.one;
            bgShadow.alpha = 0.8f;
        }).AppendInterval(0.5f).SetEase(Ease.OutSine).SetLoops(-1).SetTarget(this);

        // The second shadow starts 0.025 s later, keeping the two pulses offset; each loop lasts
        // 1.3 s, the 0.8 s scale plus the 0.5 s pause.
        yield return new WaitForSeconds(0.025f);
        Sequence shadow2 = DOTween.Sequence();

        shadow2.Append(bgShadow2.transform.DOScale(new Vector3(1.5f, 2f), 0.8f)).Insert(0.25f, DOTween.To(() => { return bgShadow2.alpha; }, a => { bgShadow2.alpha = a; }, 0f, 0.25f)).
            AppendCallback(() =>
            {
                bgShadow2.transform.localScale = Vector3.one;
                bgShadow2.alpha = 0.8f;
            }).AppendInterval(0.5f).SetEase(Ease.OutSine).SetLoops(-1).SetTarget(this);
    }

    IEnumerator CheckForAds()
    {
        adsAvailable = AdsManager.Instance.IsReady("ItemRewardVideo");
        if (!adsAvailable)
        {
            AdsManager.Instance.LoadAd("ItemRewardVideo");
        }

        yield return null;

        if (!adsAvailable)
        {
            bg.color = Color.gray;
            label.text = "No Ads";
        }
        else
        {
            bg.color = Color.white;
            label.text = "Watch Video";
        }
    }
}
