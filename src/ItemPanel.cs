/*
 * Toggles an item panel and its button between two positions using a pair of position tweens. A
 * press resets and starts both tweens and flips isShowing. FinishTweenItemPanel must run before
 * another press is accepted. It swaps each tween's from and to, so the next press plays the motion
 * in reverse.
 */
using UnityEngine;

public class ItemPanel : MonoBehaviour
{
    [SerializeField]
    private TweenPosition panelTweenPosition;
    [SerializeField]
    private TweenPosition buttonTweenPosition;

    public bool isShowing = false;
    public bool disableButton = false;
    private bool finishShow = true;

    public void OnReleaseItemButton()
    {
        // finishShow is false from the moment a tween starts until FinishTweenItemPanel runs, so
        // presses made during the motion are dropped.
        if(!finishShow || disableButton)
        {
            return;
        }

        Manager.Audio.SoundControl.PlayCommonSFX(SoundControl.CommonSFX.Button02);
        isShowing = !isShowing;

        finishShow = false;
        panelTweenPosition.Reset();
        panelTweenPosition.enabled = true;

        buttonTweenPosition.Reset();
        buttonTweenPosition.enabled = true;
    }

    public void FinishTweenItemPanel()
    {
        finishShow = true;

        Vector3 toPos = panelTweenPosition.to;
        panelTweenPosition.to = panelTweenPosition.from;
        panelTweenPosition.from = toPos;
        panelTweenPosition.enabled = false;

        toPos = buttonTweenPosition.to;
        buttonTweenPosition.to = buttonTweenPosition.from;
        buttonTweenPosition.from = toPos;
        buttonTweenPosition.enabled = false;
    }
}
