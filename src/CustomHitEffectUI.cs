using DG.Tweening;
using UnityEngine;

public class CustomHitEffectUI : MonoBehaviour {
    public CanvasGroup canvasGroup;

    void Awake(){
        canvasGroup.alpha = 0f;
        canvasGroup.interactable = false;
    }

    /// <summary>
    /// Fades in from transparent over 0.2s on each enable; Awake makes it non-interactive.
    /// </summary>
    void OnEnable(){
        canvasGroup.alpha = 0f;
        canvasGroup.DOFade(1f, 0.2f);
    }
}
