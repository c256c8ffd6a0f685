/*
 * On pointer release, raycasts from the main camera through the mouse position, up to AC's hotspot
 * raycast length. If a Hotspot is hit, its use interaction runs. If nothing is hit, or the hit
 * object has no Hotspot, nothingSpecialAction runs. A touch marker then flashes at the pointer.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using AC;
using DG.Tweening;

public class InspectorController : MonoBehaviour {

    public Image touchPoint;
    public ActionListAsset nothingSpecialAction;

    void OnEnable () {
        touchPoint.color = new Color(1f, 1f, 1f, 0f);
    }

    public void OnPointerUp(BaseEventData eventData){
        
        RaycastHit hit;
        if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, KickStarter.settingsManager.hotspotRaycastLength)){
            Debug.Log(hit.collider.name);
            Hotspot hs = hit.collider.GetComponent<Hotspot>();
            if(hs != null ){
                hs.RunUseInteraction();
            }else{
                nothingSpecialAction.Interact();
            }
        }else{
            nothingSpecialAction.Interact();
        }
        
        // The marker fades to 0.6 alpha in 0.1 s, holds for 0.1 s and then fades out over 0.25 s.
        touchPoint.transform.position = Input.mousePosition;
        Sequence seq = DOTween.Sequence();
        seq.Append(touchPoint.DOColor(new Color(1f, 1f, 1f, 0.6f), 0.1f));
        seq.AppendInterval(0.1f);
        seq.Append(touchPoint.DOColor(new Color(1f, 1f, 1f, 0f), 0.25f));
        
    }
}
