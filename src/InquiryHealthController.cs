/*
 * Shows the inquiry life icons. TurnOn reads InquiryLife from the Dialogue System, resets every
 * icon and its loss text, shows as many icons as there are lives and fades the canvas in. LoseLife
 * animates losing the last icon shown, and TurnOff fades the canvas out and then hides it.
 * iconHealth and textHealthLose are paired by index, so they need equal lengths.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TeltaNix.Utils;
using PixelCrushers.DialogueSystem;

public class InquiryHealthController : Singleton<InquiryHealthController>
{
    public Image[] iconHealth;
    public Text[] textHealthLose;
    private Canvas canvas;
    private CanvasGroup canvasGroup;

    private void Start()
    {
        canvas = GetComponentInChildren<Canvas>();
        canvasGroup = GetComponentInChildren<CanvasGroup>();
        if (canvas != null)
        {
            canvas.enabled = false;
        }
    }

    public void TurnOn()
    {
        // E.g. life 3 with 5 icons enables icons 0 to 2.
        int life = DialogueLua.GetVariable("InquiryLife").AsInt;
        for (int i = 0; i < iconHealth.Length; i++)
        {
            iconHealth[i].transform.localPosition = Vector3.zero;
            // A zero-duration tween sets alpha at once, here to 0.75.
            iconHealth[i].DOFade(0.75f, 0f);
            iconHealth[i].enabled = i < life;
            textHealthLose[i].transform.localScale = Vector3.one;
            textHealthLose[i].DOFade(0f, 0f);
        }

        if (canvasGroup != null)
        {
            canvasGroup.alpha = 0f;
            canvasGroup.DOFade(1f, 0.35f);

        }

        if (canvas != null)
        {
            canvas.enabled = true;
        }
    }

    public void TurnOff()
    {
        if(canvasGroup != null) {
            // The canvas is disabled only after the 0.25 s fade.
            canvasGroup.DOFade(0f, 0.25f).OnComplete(
                () => {
                    canvas.enabled = false;
                }
            );
        }else{
            canvas.enabled = false;
        }
    }

    public void LoseLife()
    {
        int activeIcon = -1;
        // Picks the enabled icon with the highest index, which is the last remaining life.
        for (int i = 0; i < iconHealth.Length; i++)
        {
            if(iconHealth[i].enabled){
                activeIcon = i;
            }
        }

        if(activeIcon >= 0){
            iconHealth[activeIcon].DOFade(0f, 0.8f);
            // The icon is disabled only when its 1.2 s drop completes, so it still counts as
            // active until then.
            iconHealth[activeIcon].transform.DOLocalMoveY(-30f, 1.2f).OnComplete(
                () => {
                    iconHealth[activeIcon].enabled = false;
                }
            );

            // The loss text flashes in over 0.05 s, grows to 1.5x over 0.75 s and then fades out
            // over 0.25 s.
            DOTween.Sequence()
            .Append(textHealthLose[activeIcon].DOFade(1f, 0.05f))
            .Append(textHealthLose[activeIcon].transform.DOScale(Vector3.one * 1.5f, 0.75f))
            .Append(textHealthLose[activeIcon].DOFade(0f, 0.25f));
        }       
    }
}
