/*
 * Runs the saved tutorial step for a scene. Set reads the step from UserDataManager and, unless it
 * is Finished, turns tutorial mode on, listens for Tutorial_End, creates a hidden finger pointer
 * and attaches the matching step component to a new child object. Other systems then call the
 * forwarding methods, which pass block creation, move and missile permission to that step.
 * ShowImageTutorial adds picture popups. Tutorial mode ends when the active step posts
 * Tutorial_End.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UX.UI.ObjectPool;

public class TutorialManager : SceneSingleton<TutorialManager>
{
    [SerializeField]
    private TutorialFinger fingerPrefab;

    [SerializeField]
    private Transform blockParent;

    [SerializeField]
    private GameObject popupParent;

    [Header("- Image Tutorials")]
    [SerializeField]
    private Popup_Tutorial imageTutorial_2048;

    [SerializeField]
    private Popup_Tutorial imageTutorial_LongTouch;

    [SerializeField]
    private Popup_Tutorial imageTutorial_ComboNFever;

    [SerializeField]
    private Popup_Tutorial imageTutorial_LineMatch;

    [SerializeField]
    private Popup_Tutorial imageTutorial_MoveDown;

    [SerializeField]
    private Popup_Tutorial imageTutorial_MissileCount;

    /// <summary>
    /// Step read in Set; tutorial and finger are created only when it isn't Finished.
    /// </summary>
    private eTutorialType curTutorial;
    private BaseTutorial tutorial;

    private bool bTutorial;
    private bool bTutorialGameClear;

    private TutorialFinger finger;

    /// <summary>
    /// Null unless Set found an unfinished step, so the forwarding methods below need IsTutorial to
    /// be true first.
    /// </summary>
    public BaseTutorial CurrentTutorial
    {
        get { return tutorial; }
    }

    public bool IsTutorial
    {
        get { return bTutorial; }
    }

    public bool IsTUtorialGameClear
    {
        get { return bTutorialGameClear; }
        set { bTutorialGameClear = value; }
    }

    protected override void  OnDestroy()
    {
        // base.OnDestroy runs before the Tutorial_End observer added in Set is removed.
        base.OnDestroy();

        var notificationCenter = SceneSingleton<NotificationCenter>.Instance;
        if( null != notificationCenter )
        {
            // RemoveObserver
            notificationCenter.RemoveObserver(On_Tutorial_End);
        }
    }

    public void Set()
    {
        curTutorial = UserDataManager.Instance.CurTutorial ;
        if (curTutorial != eTutorialType.Finished)
        {
            bTutorial = true;

            // AddObserver
            SceneSingleton<NotificationCenter>.Instance.AddObserver(On_Tutorial_End, Message.Tutorial_End);

            // The finger sits under blockParent and starts hidden; FingerMove and StopFingerMove
            // drive it.
            finger = Instantiate(fingerPrefab, blockParent);
            finger.Off();

            // Each step gets its own child GameObject under this manager, named after the step and
            // carrying that step's component.
            switch (curTutorial)
            {
                case eTutorialType.Step1_2048:
                    {
                        GameObject go = new GameObject("Tutorial Step 1. 2048");
                        go.transform.SetParent(transform);
                        tutorial = go.AddComponent<Tutorial_Step1_2048>();
                    }
                    break;
                case eTutorialType.Step2_ComboNFever:
                    {
                        GameObject go = new GameObject("Tutorial Step 2. Combo and Fever");
                        go.transform.SetParent(transform);
                        tutorial = go.AddComponent<Tutorial_Step2_ComboNFever>();
                    }
                    break;
                case eTutorialType.Step3_LineMatch:
                    {
                        GameObject go = new GameObject("Tutorial Step 3. Line Match");
                        go.transform.SetParent(transform);
                        tutorial = go.AddComponent<Tutorial_Step3_LineMatch>();
                    }
                    break;
                case eTutorialType.Step4_DoIt:
                    {
                        GameObject go = new GameObject("Tutorial Step 4. Do It");
                        go.transform.SetParent(transform);
                        tutorial = go.AddComponent<Tutorial_Step4_DoIt>();
                    }
                    break;
                case eTutorialType.Step5_MoveDownNMissileCount:
                    {
                        GameObject go = new GameObject("Tutorial Step 5. Move Down and Missile Count");
                        go.transform.SetParent(transform);
                        tutorial = go.AddComponent<Tutorial_Step5_MoveDownNMissileCount>();
                    }
                    break;
                // Finished can't reach here because of the outer check; any unknown value leaves
                // tutorial null.
                case eTutorialType.Finished:
                default:
                    break;
            }
        }
    }

    public void CreateStartBlocks()
    {
        CurrentTutorial.CreateStartBlocks();
    }

    public void CreateBlock()
    {
        CurrentTutorial.CreateBlock();
    }

    public void FingerMove(Vector3 from, Vector3 to)
    {
        finger.Move(from, to);
    }
    public void StopFingerMove()
    {
        finger.Off();
    }

    public bool CanMoveBlock(MoveDirection direction)
    {
        return CurrentTutorial.CanMoveBlock(direction);
    }

    /// <summary>
    /// Each call adds a fresh copy of the chosen popup prefab under popupParent through
    /// NGUITools.AddChild. Unknown values add nothing.
    /// </summary>
    public void ShowImageTutorial(eImageTutorial imageTutorial)
    {
        switch (imageTutorial)
        {
            case eImageTutorial.IMAGE_2048:
                NGUITools.AddChild(popupParent, imageTutorial_2048.gameObject);
                break;
            case eImageTutorial.IMAGE_COMBO_FEVER:
                NGUITools.AddChild(popupParent, imageTutorial_ComboNFever.gameObject);
                break;
            case eImageTutorial.IMAGE_LINEMATCH:
                NGUITools.AddChild(popupParent, imageTutorial_LineMatch.gameObject);
                break;
            case eImageTutorial.IMAGE_MOVEDOWN:
                NGUITools.AddChild(popupParent, imageTutorial_MoveDown.gameObject);
                break;
            case eImageTutorial.IMAGE_MISSILECOUNT:
                NGUITools.AddChild(popupParent, imageTutorial_MissileCount.gameObject);
                break;
            case eImageTutorial.IMAGE_LONGTOUCH:
                NGUITools.AddChild(popupParent, imageTutorial_LongTouch.gameObject);
                break;
            default:
                break;
        }
    }

    public bool CanFireMissile()
    {
        return CurrentTutorial.CanFireMissile();
    }

    /// <summary>
    /// Does nothing when no step is active.
    /// </summary>
    private void OnClick_Ok()
    {
        if (CurrentTutorial != null)
            CurrentTutorial.Image_OnClick_Ok();
    }

    private void On_Tutorial_End(Notification notification)
    {
        BaseTutorial temp = (BaseTutorial)notification.userInfo["tutorial"];
        // Only the active step's end turns tutorial mode off. The observer stays registered until
        // OnDestroy.
        if (temp == CurrentTutorial)
        {
            bTutorial = false;
        }
    }
}
