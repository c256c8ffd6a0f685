using DG.Tweening;
using UnityEngine;

public class CustomHitEffectUI : MonoBehaviour {
    public CanvasGroup canvasGroup;

    void Awake(){
        canvasGroup.alpha = 0f;
        canvasGroup.interactable = false;
    }

    /// <summary>
    /// Fades in over 0.2s on each enable; Awake starts it transparent and non-interactive.
    /// </summary>
    void OnEnable(){
        canvasGroup.DOFade(1f, 0.2f);
    }
}
