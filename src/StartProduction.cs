/*
 * Stages the intro that plays before the game begins. On the game-init message, Init moves the
 * camera to the top of the background, picks a featured enemy, greys it, starts its eye blink and
 * parks it at a display point. Play then runs the intro. On the first run only, the logo flies off
 * and the rocket flames animate. Then the enemy lights up, shakes and glides back to its real
 * position while the camera moves down. When the glide ends, the label reappears and the game
 * manager starts the game. Init must run before Play, because Play uses mainEnemy and its saved
 * position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class StartProduction: MonoBehaviour
{
    [Space(10f)]
    [SerializeField]
    private Transform bgTopPosition;

    [SerializeField]
    private Enemy mainEnemy;
    [SerializeField]
    private UISprite logo;
    [SerializeField]
    private Transform mainEnemyPosition;

    [SerializeField]
    private List<Transform> missileFireParents;

    /// <summary>
    /// The featured enemy's real world position, saved before Init moves it; PlayCoroutine tweens
    /// the enemy back to this point.
    /// </summary>
    private Vector3 mainEnemyOrgPosition;

    [SerializeField]
    private float moveDownDuration = 2f;

    [SerializeField]
    private Vector3 gameCameraPosition = Vector3.zero;

    /// <summary>
    /// Limits the logo and rocket part of the intro to the first Play.
    /// </summary>
    private bool isFirstProduction = true;
    private Coroutine mainEnemyEyesCoroutine;

    private void Awake()
    {
        NotificationCenter notificationCenter = NotificationCenter.Instance;

        if (notificationCenter != null)
        {
            notificationCenter.AddObserver(On_GameManager_GameInit, Message.GameManager_GameInit);
        }
    }
    private void OnDestroy()
    {
        NotificationCenter notificationCenter = NotificationCenter.Instance;

        if (notificationCenter != null)
        {
            notificationCenter.RemoveObserver(On_GameManager_GameInit);
        }
    }

    private void Init()
    {
        transform.position = Vector3.zero;

        float windowHeight = Utility.WindowSize.y;

        // The camera target is half a window height below the background top point in that point's
        // local space. For a 1280-high window it is 640 units down.
        gameCameraPosition = bgTopPosition.TransformPoint(new Vector3(0f, -windowHeight * .5f, 0));
        GameCameraManager.Instance.SetGameCameraPosition(gameCameraPosition, false);

        transform.position = gameCameraPosition;

        // Every enemy's eyes are hidden here; only the chosen enemy gets them back, through
        // EnemyEyesAnimation.
        List<Enemy> bossList = new List<Enemy>();
        List<Enemy> normalList = new List<Enemy>();

        var coreList = EnemyManager.Instance.coreList;

        for (int n = 0; n < coreList.Count; n++)
        {
            var core = coreList[n];
            var enemyList = core.enemyList;

            for (int i = 0; i < enemyList.Count; i++)
            {
                Enemy enemy = enemyList[i];

                if (enemy.eyes != null)
                    enemy.eyes.gameObject.SetActive(false);

                if (enemy.isBoss)
                {
                    bossList.Add(enemy);
                }
                else
                {
                    normalList.Add(enemy);
                }
            }
        }
        // Each boss in turn replaces the current pick if it has a higher Value, or failing that if
        // it sits higher; otherwise a random boss replaces the pick. Example: bosses A (Value 4, y
        // 2) then B (Value 4, y 1) with no prior pick. A is taken, B loses both tests, so a random
        // boss is chosen. With no bosses, a random normal enemy is used, which needs at least one
        // normal enemy.
        if (bossList.Count > 0)
        {
            for (int i = 0; i < bossList.Count; i++)
            {
                Enemy newEnemy = bossList[i];

                if (mainEnemy == null)
                {
                    mainEnemy = newEnemy;
                }
                else if (mainEnemy.Value < newEnemy.Value)
                {
                    mainEnemy = newEnemy;
                }
                else if (mainEnemy.transform.position.y < newEnemy.transform.position.y)
                {
                    mainEnemy = newEnemy;
                }
                else
                {
                    mainEnemy = bossList[Random.Range(0, bossList.Count)];
                }
            }
        }
        else
        {
            mainEnemy = normalList[Random.Range(0, normalList.Count)];
        }

        // Grey marks the enemy as dormant until PlayCoroutine fades it to white.
        mainEnemy.sprite.color = Color.gray;

        if (mainEnemy.eyes != null)
            mainEnemyEyesCoroutine = StartCoroutine(EnemyEyesAnimation());

        // 팀블럭 이펙트 나올 위치 기억.
        Vector3 teamBlockOffset = mainEnemy.transform.InverseTransformPoint(mainEnemy.TargetPos);

        // The real position is saved before the enemy is parked at the display point.
        mainEnemyOrgPosition = mainEnemy.transform.position;
        mainEnemy.transform.position = mainEnemyPosition.position;

        // The label stays hidden until the glide back finishes.
        mainEnemy.label.gameObject.SetActive(false);
    }

    public void Play()
    {
        StartCoroutine(PlayCoroutine());
    }

    private void SetSpriteColor(Color color)
    {
        mainEnemy.sprite.color = color;
    }
    private void SetEyesSpriteColor(Color color)
    {
        mainEnemy.eyes.color = color;
    }

    private void ProductionEnd()
    {
        mainEnemy.label.gameObject.SetActive(true);
        SceneSingleton<GameManager>.Instance.GameStart();
    }

    /// <summary>
    /// Every 0.8 s the eyes snap to one colour and tween for 0.5 s to the other, alternating
    /// grey-to-white and white-to-grey. This runs until PlayCoroutine stops the coroutine.
    /// </summary>
    private IEnumerator EnemyEyesAnimation()
    {
        float time = 0.8f;
        var wait = new WaitForSeconds(time);

        mainEnemy.eyes.gameObject.SetActive(true);

        while (true)
        {
            mainEnemy.eyes.color = Color.gray;
            DOTween.To(() => mainEnemy.eyes.color, (color) => mainEnemy.eyes.color = color, Color.white, 0.5f).SetEase(Ease.OutSine);
            yield return wait;

            mainEnemy.eyes.color = Color.white;
            DOTween.To(() => mainEnemy.eyes.color, (color) => mainEnemy.eyes.color = color, Color.gray, 0.5f).SetEase(Ease.OutSine);
            yield return wait;
        }
    }

    private IEnumerator PlayCoroutine()
    {
        // The first run waits 1 s for the logo fly-off and the rocket start; later runs go
        // straight to the enemy reveal.
        if(isFirstProduction)
        {
            isFirstProduction = false;
            // Tweens tagged with SetTarget(this) can be killed together through this component.
            logo.transform.DOLocalMoveY(Utility.WindowSize.y * 2f, 1.5f).SetEase(Ease.InCubic).SetTarget(this);
            
            for (int i = 0; i < missileFireParents.Count; i++)
            {
                StartCoroutine(RocketFireAnimation(missileFireParents[i]));
            }
            yield return new WaitForSeconds(1f);
        }

        // Timeline: a 0.5 s fade to white, the shake and first sound at 0.35 s, then 1.5 s later
        // the eyes stop and the glide begins.
        mainEnemy.sprite.color = Color.gray;
        DOTween.To(() => mainEnemy.sprite.color, (color) => mainEnemy.sprite.color = color, Color.white, 0.5f).SetEase(Ease.InSine).SetTarget(this);
        yield return new WaitForSeconds(0.35f);

        // Arguments are duration 0.3, strength 1, vibrato 60, randomness 90 and fade-out on.
        mainEnemy.sprite.transform.DOShakeScale(0.3f, 1, 60, 90, true).SetTarget(this);

        GameSceneSound.Instance.playSound(EGameSceneSound.Intro_01);
        yield return new WaitForSeconds(1.5f);

        if(mainEnemyEyesCoroutine != null)
        {
            StopCoroutine(mainEnemyEyesCoroutine);
            mainEnemyEyesCoroutine = null;
            mainEnemy.eyes.gameObject.SetActive(false);
        }
        
        GameSceneSound.Instance.playSound(EGameSceneSound.Intro_02);

        // When the glide completes, the label is restored, the game manager is told to start and
        // the end sound plays.
        mainEnemy.transform.DOMove(mainEnemyOrgPosition, moveDownDuration).SetEase(Ease.InOutSine).OnComplete(() =>
        {
            mainEnemy.label.gameObject.SetActive(true);
            SceneSingleton<GameManager>.Instance.GameStart();

            GameSceneSound.Instance.playSound(EGameSceneSound.Intro_End);
        }).SetAutoKill().Play();

        var bottomEnemy = EnemyManager.Instance.bottomEnemy;

        // The camera moves over the same duration to 0.45 below the bottom enemy. If the featured
        // enemy is the bottom one, its saved position is used, because its transform is still at
        // the display point at this moment.
        if (bottomEnemy == mainEnemy)
        {
            // mainEnemy가 맨 하단에 있음.
            // 메인 에너미가 땅에 엄청 가까움.
            Utility.MainCamera.transform.DOMoveY(mainEnemyOrgPosition.y - .45f, moveDownDuration).SetEase(Ease.InOutSine);
        }
        else
        {
            Utility.MainCamera.transform.DOMoveY(bottomEnemy.transform.position.y - .45f, moveDownDuration).SetEase(Ease.InOutSine);
        }
    }

    /// <summary>
    /// Steps once through the parent's flame sprites, 0.1 s apart. Each sprite is switched on, and
    /// the previous one is switched off a frame later. It then hands over to the two-frame loop.
    /// Every child needs a UISprite.
    /// </summary>
    private IEnumerator RocketFireAnimation(Transform parent)
    {
        var wait = new WaitForSeconds(.1f);

        UISprite preSprite = null;
        for (int i = 0; i < parent.childCount; i++)
        {
            var sprite = parent.GetChild(i).GetComponent<UISprite>();
            sprite.gameObject.SetActive(true);
            yield return null;
            if (preSprite != null)
            {
                preSprite.gameObject.SetActive(false);
            }
            preSprite = sprite;
            yield return wait;
        }

        StartCoroutine(RocketFireLoopAnimation(parent));
    }
    private IEnumerator RocketFireLoopAnimation(Transform parent)
    {
        var wait = new WaitForSeconds(.15f);

        // Needs at least eight children. Children 6 and 7 swap every 0.15 s forever.
        parent.GetChild(6).gameObject.SetActive(true);
        parent.GetChild(7).gameObject.SetActive(false);

        while (true)
        {
            parent.GetChild(7).gameObject.SetActive(false);
            parent.GetChild(6).gameObject.SetActive(true);
            yield return wait;
            parent.GetChild(6).gameObject.SetActive(false);
            parent.GetChild(7).gameObject.SetActive(true);
            yield return wait;
        }
    }

    private void On_GameManager_GameInit(Notification notification)
    {
        Init();
    }
}
