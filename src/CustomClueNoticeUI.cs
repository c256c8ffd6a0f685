/*
 * Animates the clue notice panel each time it is enabled. It looks up the item whose id
 * ClueNoticeManager stored and shows that item's icon and altLabel. It spins two ray graphics in
 * opposite directions, punches the icon's scale and fades the panel in. The mask button becomes
 * clickable only after the fade finishes. All tweens use unscaled time, so they run while the game
 * is paused, and the endless ray rotations are killed on disable.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using AC;

using TeltaNix.Utils;
using TeltaNix.Localization;

public class CustomClueNoticeUI : MonoBehaviour {

    /// <summary>
    /// {0} is replaced by the item's altLabel, and the color tag is Unity rich text.
    /// </summary>
    public string noticeForamt = "新线索:<color=red>{0}</color>";
    public Button buttonMask;
    public Transform radiantRay;
    public Transform radiantRay2;
    public Image imgInvItem;
    public Text textNotice;
    public CanvasGroup panelNotice;

    private Tween tweenRay;
    private Tween tweenRay2;

    void OnEnable(){
        // Starts transparent and unclickable, and the fade sequence below reveals it.
        panelNotice.alpha = 0f;
        buttonMask.interactable = false;
        InvItem invItem = KickStarter.inventoryManager.GetItem(ClueNoticeManager.instance.invID);
        if(invItem != null){
            // The item texture is wrapped in a full-size sprite with a centred pivot.
            Texture2D icon = (Texture2D)invItem.tex;
            imgInvItem.sprite = Sprite.Create(icon, new Rect(0f, 0f, icon.width, icon.height), new Vector2(0.5f, 0.5f));

            imgInvItem.color = Color.white;
            textNotice.text = string.Format(noticeForamt, invItem.altLabel);
        }else{
            // If the id matches no item, the icon is cleared and made transparent and the text is
            // emptied.
            imgInvItem.sprite = null;

            imgInvItem.color = new Color(1f, 1f, 1f, 0f);
            textNotice.text = string.Empty;
        }
        
        // Each loop adds another -10 degrees over 1 s, and Incremental looping keeps adding to it,
        // so the ray spins without end.
        tweenRay = radiantRay.DOBlendableLocalRotateBy(new Vector3(0f, 0f, -10f), 1f).SetUpdate(true).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);
        tweenRay2 = radiantRay2.DOBlendableLocalRotateBy(new Vector3(0f, 0f, 10f), 1f).SetUpdate(true).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);

        imgInvItem.transform.DOPunchScale(Vector3.one, 0.5f, 10, 1f).SetUpdate(true);

        Sequence seq  = DOTween.Sequence().SetUpdate(true);
        // The fade starts after 0.5 s and lasts 1.5 s, so the mask becomes clickable 2 s after
        // enable.
        seq.AppendInterval(0.5f);
        seq.Append(panelNotice.DOFade(1f, 1.5f).SetUpdate(true).OnComplete(
            () => {
                buttonMask.interactable = true;
            }
        ));

    }

    /// <summary>
    /// The one-shot punch and fade tweens are left to finish on their own.
    /// </summary>
    void OnDisable(){
        if(tweenRay != null){
            tweenRay.Kill();
        }
        if(tweenRay2 != null){
            tweenRay2.Kill();
        }
    }
}
