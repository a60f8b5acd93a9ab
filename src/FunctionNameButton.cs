/*
 * On an NGUI click, plays the button sound and sends funcName as a Unity message to the target
 * object. Nothing happens when no target is set.
 */
using UnityEngine;

//버튼 클릭시 넣은 오브젝트에 넣은 함수를 호출합니다.
public class FunctionNameButton : MonoBehaviour
{
    [SerializeField]
    private GameObject target;
    [SerializeField]
    private string funcName = string.Empty;

    private void OnClick()
    {
        if (target != null)
        {
            GameSceneSound.Instance.playSound(EGameSceneSound.Button_OnClick);
            target.SendMessage(funcName);
        }
    }
}
