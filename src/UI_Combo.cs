/*
 * Pops up a combo number, holds it, shrinks it and returns the object to GameObjectPool.
 */
using UnityEngine;
using DG.Tweening;

public class UI_Combo : MonoBehaviour
{
    [SerializeField]
    UISprite comboSprite;
    [SerializeField]
    UILabel comboLabel;

    Sequence appearSq;

    float duration = 0.8f;

    public void Set(int combo)
    {
        comboLabel.text = combo.ToString();
        gameObject.SetActive(true);
        transform.localScale = Vector3.zero;

        appearSq = DOTween.Sequence();
        // Join overlaps the 0.85 s elastic scale with the 0.55 s jump of 90 units, so with the 0.5
        // s hold and 0.3 s shrink the sequence lasts about 1.65 s.
        appearSq.Append(transform.DOLocalJump(transform.localPosition, 90f, 1, 0.55f))
            .Join(transform.DOScale(1f, 0.85f).SetEase(Ease.OutElastic)).AppendInterval(0.5f).
            Append(transform.DOScale(0f, 0.3f)).OnComplete(()=> 
            {
                GameObjectPool.Destroy(gameObject);
            });
    }
}
