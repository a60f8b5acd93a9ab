/*
 * Plays the reward for a watched video: GET hides the glow, badge and button, then a coroutine
 * clones the missile counter into the popup, grants a bonus attack, flies the rocket along a curve
 * into the next empty missile slot, fades the missiles out and destroys the popup. Awake and
 * OnDestroy pair the Popup_Open and Popup_Close notifications with adding and removing a handler;
 * when the counter's fade-in finishes, that handler flies the rocket along a longer path.
 */
#define USE_AD
#define USE_FBLOG

using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Popup_AdsReward : MonoBehaviour
{
    [SerializeField]
    GameObject popupObject;
    [SerializeField]
    UISprite rocket;
    [SerializeField]
    UISprite glow;
    [SerializeField]
    GameObject NEW;
    [SerializeField]
    GameObject button;
    [SerializeField]
    ParticleSystem particle;
    [SerializeField]
    Transform[] paths;

    Animator animator;
    /// <summary>
    /// Looks the Animator up on first use and caches it for later calls.
    /// </summary>
    Animator SelfAnimator
    {
        get
        {
            if (animator == null)
            {
                animator = GetComponent<Animator>();
            }
            return animator;
        }
    }

    /// <summary>
    /// Set by the first GET click, so repeated clicks start nothing.
    /// </summary>
    bool alreadyGet;


    void Awake()
    {
        NotificationCenter center = SceneSingleton<NotificationCenter>.Instance;
        if (center != null)
        {
            center.SendNotification(Message.Popup_Open);
            center.AddObserver(On_MissileCount_AlphaAppear_Finished, Message.MissileCount_AlphaAppear_Finished);
        }

        SceneSingleton<BgmSoundManager>.Instance.ChangeBGM(BgmSoundManager.EBgm.Normal);
    }

    void OnDestroy()
    {
        NotificationCenter center = SceneSingleton<NotificationCenter>.Instance;
        if (center != null)
        {
            center.SendNotification(Message.Popup_Close);
            center.RemoveObserver(On_MissileCount_AlphaAppear_Finished);
        }
    }

    void OnEnable()
    {
        GameSceneSound.Instance.playSound(EGameSceneSound.RewardVideo_GET);
    }

    /// <summary>
    /// Parses "childName,seconds,startAlpha": "glow,0.5,1" sets the child sprite named glow to
    /// alpha 1 and fades it to 0 over 0.5 s.
    /// </summary>
    public void SetSpriteAlpha(string param)
    {
        string[] parameters = param.Split(',');
        UISprite sprite = Utility.FindInChild(parameters[0], transform).GetComponent<UISprite>();
        float time = float.Parse(parameters[1]);
        sprite.alpha = float.Parse(parameters[2]);
        DOTween.To(() => { return sprite.alpha; }, a => { sprite.alpha = a; }, 0f, time);
    }

    public void OnClick_GET()
    {
        if (!alreadyGet)
        {
            alreadyGet = true;
			SelfAnimator.SetTrigger("OnClickButton");
            particle.Stop();
            SelfAnimator.enabled = false;
            glow.transform.DOScale(0f, 0.5f);
            NEW.transform.DOScale(0f, 0.5f);
            button.transform.DOScale(0f, 0.5f);

            StartCoroutine(Production());
        }
    }

    IEnumerator Production()
    {
        UI_MissileCount count = SceneSingleton<UIManager>.Instance.UIMissileCount;

        // Later steps animate this clone, placed at the original counter's world position, rather
        // than the scene's counter.
        GameObject go = NGUITools.AddChild(popupObject, count.gameObject);
        go.SetActive(true);
        go.transform.position = count.transform.position;
        count = go.GetComponent<UI_MissileCount>();

        SceneSingleton<GameManager>.Instance.Bonus_Attack++;
        for (int i = 0; i < count.mActiveMissiles.Count; i++)
        {
            UISprite sprite = count.mActiveMissiles[i].GetComponent<UISprite>();
            sprite.alpha = 0f;
            sprite.gameObject.SetActive(true);
            DOTween.To(() => { return sprite.alpha; }, a => { sprite.alpha = a; }, 1f, 0.5f);
        }

        // Hides the clone's top, bottom and count displays, leaving its missile sprites to
        // animate.
        count.topContainer.gameObject.SetActive(false);
        count.bottomContainer.gameObject.SetActive(false);
        count.missileCountTrans.gameObject.SetActive(false);

        yield return new WaitForSeconds(0.5f);

        // The target is the first unfilled slot: with 3 active missiles it is mMissiles[3], the
        // fourth.
        Vector3 goal = count.mMissiles[count.mActiveMissiles.Count].transform.position;
        Vector3 localGoal = rocket.transform.InverseTransformPoint(goal);

        Vector3[] path;
        path = new Vector3[]
        {
            paths[0].localPosition,
            paths[1].localPosition,
            paths[2].localPosition,
            localGoal
        };

        UISprite newMissileSprite = null;

        rocket.transform.DOScale(Vector3.one*0.1f, 1.5f);
        rocket.transform.DOLocalRotate(new Vector3(0, 0, 90), 1.5f);
        // WaitForCompletion resumes the coroutine after the 1.5 s path ends; the shrink to 0.1 and
        // the 90 degree turn run alongside it.
        yield return rocket.transform.DOLocalPath(path, 1.5f, PathType.CatmullRom, PathMode.TopDown2D).SetEase(Ease.InSine)
        .OnComplete(() =>
            {
                // Swaps the rocket for the target slot's sprite, which pops from zero to full
                // size.
                rocket.gameObject.SetActive(false);
                GameObject newMissile = count.mMissiles[count.mActiveMissiles.Count].gameObject;
                newMissileSprite = newMissile.GetComponent<UISprite>();
                newMissileSprite.spriteName = "reward_roket_04";
                newMissileSprite.MakePixelPerfect();
                newMissile.SetActive(true);
                newMissile.transform.localScale = Vector3.zero;
                newMissile.transform.DOScale(1f, 0.5f).SetEase(Ease.OutElastic);
        }).WaitForCompletion();

        yield return new WaitForSeconds(0.5f);

        // Runs one past the active count to include the new missile, so 3 active missiles fade 4
        // sprites.
        for (int i = 0; i < count.mActiveMissiles.Count + 1; i++)
        {
            UISprite sprite = count.mMissiles[i].GetComponent<UISprite>();
            sprite.alpha = 1f;
            sprite.gameObject.SetActive(true);
            DOTween.To(() => { return sprite.alpha; }, a => { sprite.alpha = a; }, 0f, 0.5f);
        }

        // Waits out the 0.5 s fades before destroying the popup.
        yield return new WaitForSeconds(0.6f);

        
        Destroy(gameObject);
    }

    /// <summary>
    /// Disables the Animator, clones the counter passed in userInfo under the popup, and sends the
    /// rocket through five waypoints to the next free slot while shrinking it to zero over 1.5 s.
    /// </summary>
    void On_MissileCount_AlphaAppear_Finished(Notification notification)
    {
        SelfAnimator.enabled = false;

        UI_MissileCount count = (UI_MissileCount)notification.userInfo["UIMissileCount"];

        GameObject go = NGUITools.AddChild(popupObject, count.gameObject);

        Vector3 goal = count.mMissiles[count.mActiveMissiles.Count].transform.position;
        Vector3 localGoal = rocket.transform.InverseTransformPoint(goal);

        Vector3[] path;
        path = new Vector3[]
        {
            paths[0].localPosition,
            paths[1].localPosition,
            paths[2].localPosition,
            paths[3].localPosition,
            paths[4].localPosition,
            localGoal
        };

        rocket.transform.DOLocalPath(path, 1.5f, PathType.CatmullRom, PathMode.TopDown2D).SetEase(Ease.InSine);
        rocket.transform.DOScale(Vector3.zero, 1.5f);
    }
}
