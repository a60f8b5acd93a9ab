/*
 * Swipeable tutorial pages: every UITexture under the popup becomes a page, laid out one window
 * width apart. A long enough horizontal drag slides all pages one window width to show the next or
 * previous page. Input is blocked while the slide plays and is re-enabled when the tweens finish,
 * and the background is stretched to the window size.
 */
using UnityEngine;
using System.Collections.Generic;

using DG.Tweening;

public class Popup_Tutorial : AlphaPopupBase
{
    List<UITexture> textureList = new List<UITexture>();

    bool bCanDrag;

    bool bSetDragStartPos;
    Vector2 dragStartPos = Vector2.zero;
    Vector2 dragCurrentPos = Vector2.zero;
    Vector2 subPos = Vector2.zero;

    int currentSelectTextureIndex;

    float swipeLength = 150f;

    UISprite bgSprite;

    UISprite SelfBGSprite
    {
        get
        {
            if (bgSprite == null)
            {
                bgSprite = FindInChild("Sprite (BG)").GetComponent<UISprite>();
            }

            return bgSprite;
        }
    }

    
    void Awake()
    {
        base.Awake();
        Utility.FindComponentNSetList<UITexture>(transform, textureList);

        // With no textures, drags are ignored for the popup's lifetime.
        if (textureList.Count > 0)
        {
            bCanDrag = true;
            SetTextures();
        }
        else
        {
            bCanDrag = false;
        }

        SelfBGSprite.width = (int)Utility.WindowSize.x;
        SelfBGSprite.height = (int)Utility.WindowSize.y;
    }

    void OnDrag(Vector2 delta)
    {
        if (!bCanDrag)
        {
            return;
        }

        // The first delta becomes the reference; all deltas accumulate into dragCurrentPos.
        if (!bSetDragStartPos)
        {
            dragStartPos = delta;
            bSetDragStartPos = true;
        }

        dragCurrentPos += delta;

        subPos = dragCurrentPos - dragStartPos;

        // A swipe needs 150 units beyond the reference: deltas (-10,0), (-80,0), (-80,0) give
        // (-170,0) minus (-10,0) = (-160,0), length 160, enough to act.
        if (subPos.magnitude < swipeLength)
        {
            return;
        }

        subPos.Normalize();

        // After normalizing, x at or below -0.5 means mostly leftward and moves to the next page
        // if one exists; mostly vertical swipes match neither branch.
        if (subPos.x <= -0.5f)
        {
            if (textureList.Count > (currentSelectTextureIndex + 1))
            {
                currentSelectTextureIndex++;
                // Drag is blocked before the tweens start, and each tween's completion re-enables
                // it.
                bCanDrag = false;
                for (int i = 0; i < textureList.Count; i++)
                {
                    Transform t = textureList[i].transform;
                    float endPosition = t.localPosition.x - Utility.WindowSize.x;
                    t.DOLocalMoveX(endPosition, 0.5f, true).SetEase(Ease.OutQuad).OnComplete(()=> { bCanDrag = true; });
                }
            }
        }
        else if (subPos.x >= 0.5f)
        {
            if (currentSelectTextureIndex > 0)
            {
                currentSelectTextureIndex--;
                bCanDrag = false;
                for (int i = 0; i < textureList.Count; i++)
                {
                    Transform t = textureList[i].transform;
                    float endPosition = t.localPosition.x + Utility.WindowSize.x;
                    t.DOLocalMoveX(endPosition, 0.5f, true).SetEase(Ease.OutQuad).OnComplete(() => { bCanDrag = true; });
                }
            }
        }
    }

    void OnDragEnd()
    {
        dragCurrentPos = Vector2.zero;
    }

    void SetTextures()
    {
        float xPos = 0f;
        // Page 0 keeps its position; page i goes to x = window width times i, so a 720-wide window
        // puts page 2 at 1440.
        for (int i = 1; i < textureList.Count; i++)
        {
            xPos = Utility.WindowSize.x * i;
            UITexture tex = textureList[i];
            tex.width = 720;
            tex.height = 1280;
            Transform t = tex.transform;
            t.localPosition = new Vector3(xPos, 0f);
        }
    }

    void OnClick_GotIt()
    {
        SceneSingleton<TutorialManager>.Instance.SendMessage("OnClick_Ok");
        MoveOut();
    }
}
