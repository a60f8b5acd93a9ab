/*
 * Loops a tutorial finger swiping from one local position to another, and hides it on request.
 * Move first kills any running loop by its id. It then resets position, scale, alpha and trail and
 * builds a repeating sequence. Off kills the loop and deactivates the object.
 */
using UnityEngine;
using DG.Tweening;

public class TutorialFinger : BaseObject
{
    private UISprite sprite;
    private TrailRenderer trail;

    /// <summary>
    /// The child lookups run on first use and need children named "Sprite (Finger)" and "Trail".
    /// </summary>
    public UISprite SelfSprite
    {
        get
        {
            if (sprite == null)
            {
                sprite = FindInChild("Sprite (Finger)").GetComponent<UISprite>();
            }

            return sprite;
        }
    }
    public TrailRenderer SelfTrail
    {
        get
        {
            if (trail == null)
            {
                trail = FindInChild("Trail").GetComponent<TrailRenderer>();
            }

            return trail;
        }
    }

    public void Move(Vector3 from, Vector3 to)
    {
        DOTween.Kill("TutorialFinger");

        gameObject.SetActive(true);

        transform.localPosition = from;
        SelfTrail.Clear();
        SelfSprite.alpha = 0f;
        transform.localScale = Vector3.one * 1.5f;

        // Each loop scales from 1.5 to 1 and fades in over 0.3 s, then moves for 0.8 s. During the
        // move's first 0.3 s the finger grows back to 1.5 and fades out, so most of the swipe
        // shows only the trail. One loop takes about 1.1 s.
        DOTween.Sequence()
            .Append(transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutSine))
            .Join(DOTween.To(() => SelfSprite.alpha, (a) => SelfSprite.alpha = a, 1f, 0.3f))
            .Append(transform.DOLocalMove(to, 0.8f).SetEase(Ease.InOutSine))
            .Join(transform.DOScale(Vector3.one * 1.5f, 0.3f).SetEase(Ease.OutSine))
            .Join(DOTween.To(() => SelfSprite.alpha, (a) => SelfSprite.alpha = a, 0f, 0.3f))
            .AppendCallback(() => {
                // Snapping back to the start and clearing the trail in the same callback stops the
                // trail from drawing a streak from the end point back to the start.
                this.transform.localPosition = from;
                this.transform.localScale = Vector3.one * 1.5f;
                SelfSprite.alpha = 1f;
                SelfTrail.Clear();
            })
            .SetLoops(-1, LoopType.Restart)
            .SetId("TutorialFinger");
    }
    public void Off()
    {
        DOTween.Kill("TutorialFinger");
        this.gameObject.SetActive(false);
    }
}
