/*
 * Plays a soliloquy, which is a run of localized lines shown one at a time over a darkened mask.
 * ShowSoliloquy fades the mask to the requested alpha and then starts ShowLines. ShowLines reads
 * the keys prefix0, prefix1 and so on until a key has no translation, fills the Text slots in
 * order and clears them when they are all used. Skip cuts short the current line's wait, and after
 * the last line it closes the panel. running stays true from the call until the final fade
 * finishes.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

using TeltaNix.Utils;
using TeltaNix.Localization;

public class CustomSoliloquyUI : Singleton<CustomSoliloquyUI> {
    public float interval = 1f;
    public Image mask;
    public Text[] lines;
    public CanvasGroup marker;
    private Canvas canvas;
    private CanvasGroup canvasGroup;
    private bool skip;
    public bool running{get; private set;}

    void Start(){
        canvas = GetComponentInChildren<Canvas>();
        canvasGroup = GetComponentInChildren<CanvasGroup>();
        running = false;
        if(canvas != null){
            canvas.enabled = false;
        }

        // The marker bobs without end between its start and world y 10, and it is only made
        // visible after the last line.
        marker.transform.DOMoveY(10f, 0.5f, false).SetLoops(-1, LoopType.Yoyo);
    }

    public void ShowSoliloquy(string key, float alpha){
        running = true;
        foreach (var line in lines)
        {
            line.text = string.Empty;
        }

        mask.color = Color.clear;

        // Lines begin only once the 0.5 s mask fade completes.
        mask.DOFade(alpha, 0.5f).OnComplete(
            () => {
                StartCoroutine(ShowLines(key));
            }
        );
        marker.alpha = 0f;
        canvasGroup.alpha = 1f;
        canvas.enabled = true;
    }

    public void Skip(){
        skip = true;
    }

    IEnumerator ShowLines(string keyPrefix){
        int lineIndex = 0;
        
        int i = 0;
        foreach (var line in lines)
        {
            line.text = string.Empty;
        }

        string nextLine = GetLine(keyPrefix, lineIndex);
        while(!string.IsNullOrEmpty(nextLine)){
            // When every slot is used, all slots are cleared and made transparent and filling
            // restarts; e.g. with 3 slots, the fourth line goes into slot 0 of an empty page.
            if(i >= lines.Length){
                i = 0;
                foreach (var line in lines)
                {
                    line.text = string.Empty;
                    line.color = new Color(1f, 1f, 1f, 0f);
                }
            }

            lines[i].text = nextLine;
            lines[i].DOFade(1f, 0.5f);

            

            // Waits for interval seconds in 0.1 s steps, and Skip ends the wait early. skip is
            // reset for each line, so one press skips one line.
            float timer = 0f;
            skip = false;
            while(!skip && timer < interval){
                yield return new WaitForSeconds(0.1f);
                timer += 0.1f;
            }

            i++;
            nextLine = GetLine(keyPrefix, ++lineIndex);
        }

        // After the last line, the marker appears and the coroutine waits for another Skip before
        // fading out.
        marker.alpha = 1f;
        skip = false;
        while(!skip){
            yield return new WaitForEndOfFrame();
        }

        canvasGroup.DOFade(0f, 0.25f).OnComplete(
            () => {
                running = false;
                canvas.enabled = false;
            }
        );
    }

    private string GetLine(string prefix, int lineIndex){
        // The key is the prefix followed by the index, e.g. prefix A and index 2 gives A2.
        string key = string.Format("{0}{1:D}", prefix, lineIndex);
        string localized = LocalizationManager.instance.GetLocalizedValue(key);
        // A result equal to the key counts as missing, which ends the run.
        if(!localized.Equals(key)){
            return localized;
        }
        return string.Empty;
    }
}
