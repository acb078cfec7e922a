/*
 * Full-screen fade driven by the alpha of one Image. OnShow reads a VO. With FadeOut, the panel
 * fades from its current alpha to 0 and closes. With FadeIn or AutoFade, it first fades to 1 and
 * calls onFadeIn. AutoFade then fades out by itself, while FadeIn passes the fade-out action to
 * onFade so the caller decides when to reveal the screen.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;


public class FadePanel : UIPanelBase
{
    public class VO
    {
        public Type type;
        public float duration = 0.25f;
        public Action onFadeIn;
        public Action onFadeOut;
        public Action<Action> onFade;


        public enum Type
        {
            AutoFade,
            FadeIn,
            FadeOut
        }
    }

    public Image img;

    protected override bool useMask => false;

    private VO vo;
    

    protected override void OnInit()
    {
        // Starts transparent, so the first fade-in begins at alpha 0.
        Color col = img.color;
        col.a = 0;
        img.color = col;
    }


    protected override void OnShow(UISwitchEvent e)
    {
        vo = e.data as VO;

        switch(vo.type)
        {
            case VO.Type.AutoFade:
            case VO.Type.FadeIn:
                FadeIn();
                break;
            case VO.Type.FadeOut:
                FadeOut();
                break;
        }
    }

    private void FadeIn()
    {
        // Fade length comes from the VO, 0.25 by default.
        img.DOFade(1, vo.duration).onComplete = OnFadeIn;
    }


    private void OnFadeIn()
    {
        vo?.onFadeIn?.Invoke();

        if (vo.type == VO.Type.AutoFade)
        {
            FadeOut();
            return;
        }

        // If onFade is null, or never calls the action it receives, the panel stays opaque.
        vo.onFade?.Invoke(FadeOut);
    }


    private void FadeOut()
    {
        img.DOFade(0, vo.duration).onComplete = OnFadeOut;
    }


    private void OnFadeOut()
    {
        vo.onFadeOut?.Invoke();
        // Cleared after onFadeOut and before HideSelf, so the finished VO is not kept.
        vo = null;
        HideSelf();
    }
}
