/*
 * Shows details for the item clicked in the Inventory menu. These are its localized description
 * and, when the item has a use action list, a View button. ViewItem runs that interaction for the
 * remembered item. The text, button and selection reset on each enable.
 */
using UnityEngine;
using UnityEngine.UI;
using AC;

using TeltaNix.Utils;
using TeltaNix.Localization;

public class CustomInventoryUI : MonoBehaviour {
    public Text textContent;
    public Button buttonView;

    private InvItem invItem;

    void OnEnable(){
        EventManager.OnMenuElementClick += OnMenuElementClick;

        textContent.text = string.Empty;
        buttonView.gameObject.SetActive(false);
        invItem = null;
    }

    void OnDisable(){
        EventManager.OnMenuElementClick -= OnMenuElementClick;
    }

    public void ViewItem(){
        if(invItem != null){
            if(invItem.useActionList != null){
                invItem.RunUseInteraction();
            }
        }
    }

    private void OnMenuElementClick(Menu _menu, MenuElement _element, int _slot, int buttonPressed){
        if(!_menu.title.Equals("Inventory")){
            return;
        }
        if(!(_element is MenuInventoryBox)){
            return;
        }
        MenuInventoryBox menuInvBox = (MenuInventoryBox)_element;
        invItem = menuInvBox.GetItem(_slot);
        // An empty slot clears the details and hides the button.
        if(invItem == null){
            textContent.text = string.Empty;
            buttonView.gameObject.SetActive(false);
            return;
        }
        if(LocalizationManager.IsInstanceExists){
            // The key is INVITEM_DETAIL_ plus the id, e.g. id 12 gives INVITEM_DETAIL_12. Without
            // a LocalizationManager the text is left unchanged.
            textContent.text = LocalizationManager.instance.GetLocalizedValue(string.Format("INVITEM_DETAIL_{0:D}", invItem.id));
        }

        buttonView.gameObject.SetActive(invItem.useActionList != null);
    }
}
