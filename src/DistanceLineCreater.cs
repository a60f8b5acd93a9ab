/*
 * Builds a column of distance markers the first time the game-start message arrives, and relabels
 * them on later starts. The first start creates lineCount copies of the prefab, spaced 248 units
 * apart vertically. Only the bottom marker keeps its skull, and its label is hidden. Later starts
 * rewrite every label from the stage's enemy attack turn.
 */
using System.Collections.Generic;
using UnityEngine;

public class DistanceLineCreater : MonoBehaviour
{
    [Space(15f)]
    [SerializeField]
    private GameObject linePrefab;

    /// <summary>
    /// Stops the markers from being created twice, because the game-start message arrives again on
    /// every restart.
    /// </summary>
    private bool isCreated = false;

    [SerializeField]
    private int lineCount = 20;
    private List<DistanceLine> lineList = new List<DistanceLine>();

    private void Awake()
    {
        NotificationCenter notificationCenter = NotificationCenter.Instance;

        if (notificationCenter != null)
        {
            notificationCenter.AddObserver(On_GameManager_GameStart, Message.GameManager_GameStart);
        }
    }

    private void CreateDistanceLine()
    {
        float distance = 248f;

        for (int i = 0; i < lineCount; i++)
        {
            GameObject obj = NGUITools.AddChild(gameObject, linePrefab);

            if (obj != null)
            {
                var d = obj.GetComponent<DistanceLine>();

                if (d != null)
                {
                    // Labels go up in steps of 10. For example, index 3 shows "30m" and sits at y
                    // = 3 × 248 = 744.
                    if (i > 0)
                    {
                        d.skull.gameObject.SetActive(false);
                        StringEditorGH.AppendFormat("{0}m", i * 10);
                        d.distance.text = StringEditorGH.GetString();
                    }
                    else
                    {
                        d.distance.gameObject.SetActive(false);
                    }

                    d.transform.localPosition = new Vector3(0f, distance * i);
                    lineList.Add(d);
                }
            }
        }
    }
    private void Set()
    {
        StageData data = SceneSingleton<GameManager>.Instance.stageData;
        int attackTurn = data.Enemy_Attack_Turn * 2;

        for (int i = 0; i < lineList.Count; i++)
        {
            var d = lineList[i];

            // On later starts the labels become attackTurn × i with no unit. With
            // Enemy_Attack_Turn 3 they read 0, 6, 12, and so on. The index-0 label stays hidden.
            d.distance.text = (attackTurn * i).ToString();
        }
    }

    private void On_GameManager_GameStart(Notification notification)
    {
        if (isCreated == false)
        {
            CreateDistanceLine();
            isCreated = true;
        }
        else
        {
            Set();
        }
    }
}
