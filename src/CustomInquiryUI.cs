/*
 * Handles the Inquiry menu, where the player picks an inventory item to present and then confirms
 * or leaves. Clicking an item slot highlights that slot's button image, shows the item's label and
 * reveals the inquiry button. Confirming writes the item id to the Dialogue System variable
 * InquiryChoice and sends the InquiryEnd sequencer message. Leaving writes -99 instead. The
 * selection resets on every enable and on every new click.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using AC;

using PixelCrushers.DialogueSystem;

public class CustomInquiryUI : MonoBehaviour {
    public Color colorNormal;
    public Color colorSelect;
    public Image[] imageButtons;
    public Text textTitle;
    public CanvasGroup buttonInquiry;

    private InvItem invItem;

    void OnEnable(){
        EventManager.OnMenuElementClick += OnMenuElementClick;

        DisableInquiryButtons();
    }

    void OnDisable(){
        EventManager.OnMenuElementClick -= OnMenuElementClick;
    }

    public void Leave(){
        
        // -99 means the player left without choosing, while Inquiry writes -1 when no item is
        // selected.
        DialogueLua.SetVariable("InquiryChoice", -99);
        PixelCrushers.DialogueSystem.Sequencer.Message("InquiryEnd");
    }

    public void Inquiry(){
        // The menu is closed before the result is reported to the dialogue.
        PlayerMenus.GetMenuWithName("Inquiry").TurnOff(true);

        DialogueLua.SetVariable("InquiryChoice", (invItem != null) ? invItem.id : -1);
        PixelCrushers.DialogueSystem.Sequencer.Message("InquiryEnd");
    }

    private void DisableInquiryButtons(){
        
        // Puts every button image back to the normal colour and makes the inquiry button invisible
        // and click-through.
        foreach (var image in imageButtons)
        {
            image.color = colorNormal;
        }
        buttonInquiry.alpha = 0f;
        buttonInquiry.interactable = false;
        buttonInquiry.blocksRaycasts = false;
        textTitle.gameObject.SetActive(false);

        invItem = null;
    }

    private void OnMenuElementClick(Menu _menu, MenuElement _element, int _slot, int buttonPressed){
        if(!_menu.title.Equals("Inquiry")){
            return;
        }
        if(!(_element is MenuInventoryBox)){
            return;
        }
        // Clears the previous selection first, so only one slot stays highlighted.
        DisableInquiryButtons();

        MenuInventoryBox menuInvBox = (MenuInventoryBox)_element;
        invItem = menuInvBox.GetItem(_slot);

        if(invItem != null){
            // The slot index is used directly as the imageButtons index, so imageButtons must line
            // up with the box's slots.
            imageButtons[_slot].color = colorSelect;
            buttonInquiry.alpha = 1f;
            buttonInquiry.interactable = true;
            buttonInquiry.blocksRaycasts = true;
            textTitle.text = invItem.altLabel;
            textTitle.gameObject.SetActive(true);
        }
        
    }
}
