/*
 * Shows the game's attack count on a label, refreshed when the game starts and when the attack
 * count or bonus attack count changes; both change messages share one handler.
 */
using UnityEngine;
using DG.Tweening;

public class UI_AttackButton : MonoBehaviour
{
    [SerializeField]
    UILabel countLabel;

    void Awake()
    {
        NotificationCenter center = SceneSingleton<NotificationCenter>.Instance;
        if (center != null)
        {
            center.AddObserver(On_GameManager_SetAttackCount, Message.GameManager_SetAttackCount);
            center.AddObserver(On_GameManager_SetAttackCount, Message.GameManager_SetBonusAttackCnt);
            center.AddObserver(On_GameManager_GameStart, Message.GameManager_GameStart);
        }
    }

    void Set()
    {
        // Reads the count from GameManager each time instead of from the notification.
        countLabel.text = SceneSingleton<GameManager>.Instance.Attack_Count.ToString();
    }

    void On_GameManager_SetAttackCount(Notification notification)
    {
        Set();
    }

    void On_GameManager_GameStart(Notification notification)
    {
        Set();
    }
}
