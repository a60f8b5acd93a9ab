/*
 * Shows one distance marker row. On the next-move-is-game-over message it pulses its skull and
 * line red while the game manager reports that the next turn ends the game. The looping pulse
 * carries the id "DistanceLine", so killing that id stops the pulse on every marker at once. That
 * happens both when the warning clears and when any marker is destroyed.
 */
using UnityEngine;
using DG.Tweening;

public class DistanceLine : MonoBehaviour
{
    public UISprite skull;
    public UILabel distance;
    public UISprite line;
    
    private Sequence colorSeq;

    private void Awake()
    {
        NotificationCenter notificationCenter = NotificationCenter.Instance;

        if (notificationCenter != null)
        {
            notificationCenter.AddObserver(On_GameManager_NextMoveIsGameOver, Message.GameManager_NextMoveIsGameOver);
        }

        // Places the skull 35 units in from the left window edge, at x = -width/2 + 35 (-325 for a
        // 720-wide window), and at a fixed height of 30.
        skull.transform.localPosition = new Vector3 (
            -(Utility.WindowSize.x * .5f) + (35f),
            30f);
    }
    private void OnDestroy()
    {
        NotificationCenter notificationCenter = NotificationCenter.Instance;

        if (notificationCenter != null)
        {
            notificationCenter.RemoveObserver(On_GameManager_NextMoveIsGameOver);
        }

        DOTween.Kill("DistanceLine");
    }

    private void On_GameManager_NextMoveIsGameOver(Notification notification)
    {
        if (SceneSingleton<GameManager>.Instance.NextTurnIsGameOver)
        {
            // Starting from white gives the pulse a known base. Each cycle is 0.5 s to red, 0.5 s
            // back to white, then a 1 s pause, repeated forever.
            skull.color = Color.white;
            line.color = Color.white;

            colorSeq = DOTween.Sequence()
                .Append(DOTween.To(() => skull.color, (color) => skull.color = color, Color.red, 0.5f))
                .Join(DOTween.To(() => line.color, (color) => line.color = color, Color.red, 0.5f))
                .Append(DOTween.To(() => skull.color, (color) => skull.color = color, Color.white, 0.5f))
                .Join(DOTween.To(() => line.color, (color) => line.color = color, Color.white, 0.5f))
                .AppendInterval(1f)
                .SetLoops(-1, LoopType.Restart)
                .SetId("DistanceLine");
        }
        else
        {
            DOTween.Kill("DistanceLine");

            skull.color = Color.white;
            line.color = Color.white;
        }
    }
}
