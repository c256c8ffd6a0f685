/*
 * Drives the crafting menu through Adventure Creator events while enabled. Clicking an inventory
 * slot moves that item into the first empty ingredient slot. Clicking the Ingredients element only
 * clears the selected item. A successful recipe is crafted, and its result is shown in
 * imageOutput. ShakePanel shakes the crafting root and keeps shaking true for the length of the
 * shake.
 */
using UnityEngine;
using UnityEngine.UI;
using AC;

using TeltaNix.Utils;
using TeltaNix.Localization;
using DG.Tweening;

public class CustomCraftingUI : Singleton<CustomCraftingUI> {
    public Transform craftingRoot;
    public Image imageOutput;
    public ActionListAsset actionList;
    public bool shaking{get; private set;}

    void OnEnable() {
        EventManager.OnMenuElementClick += OnMenuElementClick;
        EventManager.OnCraftingSucceed += OnCraftingSucceed;
        if(imageOutput != null){
            // The output image is hidden on each enable until a recipe succeeds.
            imageOutput.enabled = false;
        }
        shaking = false;
    }

    /// <summary>
    /// Handlers are removed here so that a disabled panel ignores menu and crafting events.
    /// </summary>
    void OnDisable() {
        EventManager.OnMenuElementClick -= OnMenuElementClick;
        EventManager.OnCraftingSucceed -= OnCraftingSucceed;
    }

    public void ShakePanel(){
        shaking = true;
        // A 0.5 s shake of up to 30 units on x and y, with 20 vibrations and randomness 50.
        craftingRoot.DOShakePosition(0.5f, new Vector3(30f, 30f, 0f), 20, 50f).OnComplete(
            () => {
                shaking = false;
            }
        );
    }

    private void OnMenuElementClick(Menu _menu, MenuElement _element, int _slot, int buttonPressed)
    {
        // A click on the ingredient slots deselects the held item and stops here, so no transfer
        // happens.
        if(_element.title.Equals("Ingredients")){
            KickStarter.runtimeInventory.SetNull();
            return;
        }
        if(!(_element is MenuInventoryBox)){
            return;
        }
        InvItem invItem = ((MenuInventoryBox)_element).GetItem(_slot);
        // The menu needs a MenuCrafting element named Ingredients; without it, the click only
        // recalculates the menu.
        MenuElement elementCrafting = _menu.GetElementWithName("Ingredients");
        MenuCrafting menuCrafting = null;
        if(elementCrafting != null){
            if(elementCrafting is MenuCrafting){
                menuCrafting = (MenuCrafting)elementCrafting;
            }
        }

        if(menuCrafting != null){
            int cindex = -1;
            // Finds the first empty ingredient slot; e.g. slots 0 and 1 filled and slot 2 empty
            // gives cindex 2. If every slot is full, nothing is moved.
            for(int i=0;i<menuCrafting.uiSlots.Length;i++){
                if(menuCrafting.GetItem(i) == null){
                    cindex = i;
                    break;
                }
            }
            if(cindex >= 0){
                KickStarter.runtimeInventory.TransferLocalToCrafting(invItem, cindex);
            }
        }

        // Runs whether or not an item moved.
        _menu.Recalculate();
    }

    private void OnCraftingSucceed(Recipe recipe){
        // After crafting, the inventory boxes and the Crafting menu are refreshed so that they
        // show the new contents.
        KickStarter.runtimeInventory.PerformCrafting(recipe, false);
        PlayerMenus.ResetInventoryBoxes();
        PlayerMenus.GetMenuWithName("Crafting").Recalculate();

        InvItem invItem = KickStarter.runtimeInventory.GetItem(recipe.resultID);
        if(invItem != null){
            // Shows the result item's texture as a full-size sprite, and nothing is shown if the
            // result is not in the inventory.
            Sprite sprite = Sprite.Create((Texture2D)invItem.tex, new Rect(0f, 0f, invItem.tex.width, invItem.tex.height), new Vector2(0.5f, 0.5f));
            if(sprite != null){
                imageOutput.sprite = sprite;
                imageOutput.enabled = true;
            }
        }
    }
}
