/*
 * Exercises the custom menu UIs (clue notice, crafting, inquiry, inventory, player name) and the
 * inspector's tap handling. Each test registers a Menu for a canvas with KickStarter.menuManager
 * and wires the UI's fields. It then turns the menu on, clicks through ProcessClick or calls the
 * UI directly, and steps frames.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AC;
using PixelCrushers.DialogueSystem;
using TeltaNix.Localization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class MenuTests : EngineTest
{
    /// <summary>
    /// Adds a Canvas to the object and registers the menu with KickStarter.menuManager.
    /// </summary>
    private static Menu AddMenu(string title, GameObject canvas, params MenuElement[] elements)
    {
        canvas.AddComponent<Canvas>();
        Menu menu = new Menu { title = title, canvas = canvas.GetComponent<Canvas>(), elements = elements.ToList() };
        KickStarter.menuManager.menus.Add(menu);
        return menu;
    }

    /// <summary>
    /// Defines the item in the inventory manager and also puts it in the runtime local items, which
    /// the box clicks index into.
    /// </summary>
    private static InvItem Item(int id, string label, ActionListAsset useActionList = null)
    {
        InvItem item = new InvItem { id = id, altLabel = label, tex = new Texture2D(16, 16), useActionList = useActionList };
        KickStarter.inventoryManager.items.Add(item);
        KickStarter.runtimeInventory.localItems.Add(item);
        return item;
    }

    /// <summary>
    /// An action list asset whose single action logs the given name when run.
    /// </summary>
    private static ActionListAsset Actions(List<string> log, string name)
    {
        ActionListAsset asset = ScriptableObject.CreateInstance<ActionListAsset>();
        asset.actions.Add(() => log.Add(name));
        return asset;
    }

    [Fact]
    public void ClueNoticeShowsTheItemAndFadesInOnUnscaledTime()
    {
        GameObject player = new GameObject("Player");
        player.transform.position = new Vector3(4f, 0f, 0f);
        KickStarter.player = player.AddComponent<Player>();
        KickStarter.inventoryManager.items.Add(new InvItem { id = 3, altLabel = "Knife", tex = new Texture2D(64, 32) });
        ClueNoticeManager manager = new GameObject("Clue").AddComponent<ClueNoticeManager>();
        manager.clueClip = new AudioClip();

        GameObject canvas = Make("ClueNoticeCanvas");
        CustomClueNoticeUI ui = canvas.AddComponent<CustomClueNoticeUI>();
        ui.buttonMask = Add<Button>(canvas, "Mask");
        ui.radiantRay = Make("Ray", canvas).transform;
        ui.radiantRay2 = Make("Ray2", canvas).transform;
        ui.imgInvItem = Add<Image>(canvas, "Icon");
        ui.textNotice = Add<Text>(canvas, "Notice");
        ui.panelNotice = Add<CanvasGroup>(canvas, "Panel");
        Menu menu = AddMenu("ClueNotice", canvas);
        // With timeScale 0, each Step leaves deltaTime and the clock that WaitForSeconds reads at
        // zero. Only unscaledDeltaTime moves, so the timings below are unscaled.
        Time.timeScale = 0f;

        manager.ShowClueNotice(3);
        Assert.True(canvas.activeSelf);
        // The clue sound plays from a single AudioSource placed at the player.
        AudioSource shot = Object.FindObjectsOfType<AudioSource>().Single();
        Assert.Same(manager.clueClip, shot.clip);
        Assert.Equal(player.transform.position, shot.transform.position);
        Assert.Equal(64f, ui.imgInvItem.sprite.rect.width);
        Assert.Equal("新线索:<color=red>Knife</color>", ui.textNotice.text);

        // After 27 frames the panel is still transparent, and at 1.95 s the mask is not yet
        // interactable. At 2.05 s the panel is opaque, the mask clickable, the icon at full scale
        // and the ray turned to about -20 degrees.
        Engine.Run(0.45f);
        Assert.Equal(0f, ui.panelNotice.alpha);
        Engine.Run(1.5f);
        Assert.False(ui.buttonMask.interactable);
        Engine.Run(0.1f);
        Assert.Equal(1f, ui.panelNotice.alpha);
        Assert.True(ui.buttonMask.interactable);
        Assert.Equal(Vector3.one, ui.imgInvItem.transform.localScale);
        Assert.InRange(ui.radiantRay.localEulerAngles.z, -21f, -19f);

        // Turning the menu off stops the ray's rotation.
        menu.TurnOff();
        float stopped = ui.radiantRay.localEulerAngles.z;
        Engine.Run(1f);
        Assert.Equal(stopped, ui.radiantRay.localEulerAngles.z);

        // An unknown id clears the icon, makes it transparent and empties the notice.
        manager.ShowClueNotice(99);
        Assert.Null(ui.imgInvItem.sprite);
        Assert.Equal(0f, ui.imgInvItem.color.a);
        Assert.Equal(string.Empty, ui.textNotice.text);
    }

    [Fact]
    public void CraftingFillsEmptySlotsMakesTheRecipeAndShakes()
    {
        Item(1, "Knife");
        Item(2, "Rope");
        InvItem key = Item(3, "Key"), coin = Item(4, "Coin");
        KickStarter.inventoryManager.items.Add(new InvItem { id = 9, altLabel = "Hook", tex = new Texture2D(24, 12) });
        KickStarter.inventoryManager.recipes.Add(new Recipe { ingredients = { 2, 1 }, resultID = 9 });
        GameObject canvas = Make("CraftingCanvas");
        CustomCraftingUI ui = canvas.AddComponent<CustomCraftingUI>();
        ui.craftingRoot = Make("Panel", canvas).transform;
        ui.imageOutput = Add<Image>(canvas, "Output");
        MenuInventoryBox box = new MenuInventoryBox { title = "Items" };
        Menu menu = AddMenu("Crafting", canvas, box, new MenuCrafting { title = "Ingredients", uiSlots = new UISlot[2] });
        menu.TurnOn();
        Assert.False(ui.imageOutput.enabled);

        // Each click takes the first local item: Knife, then Rope, which has moved to index 0. The
        // recipe lists them as 2, 1, yet this order makes it. Both leave the local items, Hook (9)
        // is added, and the output shows its 24-wide texture.
        box.ProcessClick(menu, 0);
        box.ProcessClick(menu, 0);
        Assert.Equal(new[] { 3, 4, 9 }, KickStarter.runtimeInventory.localItems.Select(i => i.id));
        Assert.Equal(24f, ui.imageOutput.sprite.rect.width);
        Assert.True(ui.imageOutput.enabled);

        // Key and Coin fill the two emptied slots; the third click, on Hook, finds no empty slot
        // and leaves it.
        box.ProcessClick(menu, 0);
        box.ProcessClick(menu, 0);
        box.ProcessClick(menu, 0);
        Assert.Equal(new[] { key, coin }, KickStarter.runtimeInventory.craftingItems);
        Assert.Equal(9, KickStarter.runtimeInventory.localItems.Single().id);
        KickStarter.runtimeInventory.selectedItem = key;
        // Clicking the ingredients element with an item selected clears the selection.
        menu.GetElementWithName("Ingredients").ProcessClick(menu, 0);
        Assert.Null(KickStarter.runtimeInventory.selectedItem);

        ui.craftingRoot.position = new Vector3(5f, 5f, 0f);
        ui.ShakePanel();
        // One Step starts the shake and moves the panel; 30 more frames end it and put the panel
        // back exactly.
        Engine.Step();
        Assert.True(ui.shaking);
        Assert.NotEqual(new Vector3(5f, 5f, 0f), ui.craftingRoot.position);
        Engine.Run(0.5f);
        Assert.False(ui.shaking);
        Assert.Equal(new Vector3(5f, 5f, 0f), ui.craftingRoot.position);
    }

    [Fact]
    public void InquiryPresentsTheChosenEvidence()
    {
        Item(5, "Letter");
        Item(7, "Bloody glove");
        GameObject canvas = Make("InquiryCanvas");
        CustomInquiryUI ui = canvas.AddComponent<CustomInquiryUI>();
        ui.colorSelect = new Color(1f, 0f, 0f);
        ui.imageButtons = new[] { Add<Image>(canvas, "Slot0"), Add<Image>(canvas, "Slot1") };
        ui.textTitle = Add<Text>(canvas, "Title");
        ui.buttonInquiry = Add<CanvasGroup>(canvas, "Inquire");
        MenuInventoryBox box = new MenuInventoryBox();
        Menu menu = AddMenu("Inquiry", canvas, box);
        // The same box also sits in a second menu; the click made through that menu leaves the
        // inquiry UI untouched.
        Menu other = AddMenu("Inventory", Make("Other"), box);
        menu.TurnOn();
        // The sequence is still waiting after its first step and has ended once Inquiry has run.
        IEnumerator sequence = Sequencer.WaitForMessage("InquiryEnd");
        Assert.True(sequence.MoveNext());

        box.ProcessClick(other, 1);
        Assert.False(ui.textTitle.gameObject.activeSelf);
        // Index 1 is Bloody glove: its slot takes colorSelect, the other slot colorNormal, and the
        // inquire button becomes interactable.
        box.ProcessClick(menu, 1);
        Assert.Equal(ui.colorNormal, ui.imageButtons[0].color);
        Assert.Equal(ui.colorSelect, ui.imageButtons[1].color);
        Assert.Equal("Bloody glove", ui.textTitle.text);
        Assert.True(ui.buttonInquiry.interactable);

        // Presenting closes the canvas and stores the chosen item id, 7, in the Lua variable
        // InquiryChoice.
        ui.Inquiry();
        Assert.False(canvas.activeSelf);
        Assert.Equal(7, DialogueLua.GetVariable("InquiryChoice").AsInt);
        Assert.False(sequence.MoveNext());

        // Reopened with nothing chosen, Inquiry stores -1; Leave stores -99.
        menu.TurnOn();
        ui.Inquiry();
        Assert.Equal(-1, DialogueLua.GetVariable("InquiryChoice").AsInt);
        ui.Leave();
        Assert.Equal(-99, DialogueLua.GetVariable("InquiryChoice").AsInt);
    }

    [Fact]
    public void InventoryShowsTheDetailAndViewsTheItem()
    {
        Localization();
        List<string> log = new List<string>();
        Item(1, "Knife", Actions(log, "view knife"));
        Item(2, "Coin");
        GameObject canvas = Make("InventoryCanvas");
        CustomInventoryUI ui = canvas.AddComponent<CustomInventoryUI>();
        ui.textContent = Add<Text>(canvas, "Detail");
        ui.buttonView = Add<Button>(canvas, "View");
        MenuInventoryBox box = new MenuInventoryBox();
        Menu menu = AddMenu("Inventory", canvas, box);
        menu.TurnOn();

        // Index 0 is the knife: its description shows and, since it has an action list, so does
        // View; ViewItem runs that list.
        box.ProcessClick(menu, 0);
        Assert.Equal("A kitchen knife. The blade is chipped near the handle.", ui.textContent.text);
        Assert.True(ui.buttonView.gameObject.activeSelf);
        ui.ViewItem();
        Assert.Equal(new[] { "view knife" }, log);

        // The coin has no action list, so View is hidden; index 5 lies past the two items and
        // empties the detail.
        box.ProcessClick(menu, 1);
        Assert.False(ui.buttonView.gameObject.activeSelf);
        box.ProcessClick(menu, 5);
        Assert.Equal(string.Empty, ui.textContent.text);
    }

    [Fact]
    public void PlayerNameStoresTheFieldAndClosesTheMenu()
    {
        GameObject canvas = Make("PlayerNameCanvas");
        CustomPlayerName ui = canvas.AddComponent<CustomPlayerName>();
        ui.IFName = Add<InputField>(canvas, "Name");
        MenuElement ok = new MenuElement { title = "OK" };
        Menu menu = AddMenu("PlayerName", canvas, ok);
        menu.TurnOn();

        ui.IFName.text = "Li";
        // OK stores the field in global string variable 8 and closes the menu; an empty field is
        // stored as empty.
        ok.ProcessClick(menu, 0);
        Assert.Equal("Li", GlobalVariables.GetStringValue(8));
        Assert.False(canvas.activeSelf);

        menu.TurnOn();
        ui.IFName.text = string.Empty;
        ok.ProcessClick(menu, 0);
        Assert.Equal(string.Empty, GlobalVariables.GetStringValue(8));
    }

    [Fact]
    public void InspectorRunsTheTappedHotspotAndFlashesTheTouchPoint()
    {
        List<string> log = new List<string>();
        // The camera sits 10 units from the z = 0 plane that the door and wall lie on.
        new GameObject("Camera").AddComponent<Camera>().transform.position = new Vector3(0f, 0f, -10f);
        GameObject door = new GameObject("Door");
        door.transform.position = new Vector3(100f, 100f, 0f);
        door.AddComponent<Collider>().size = new Vector3(10f, 10f, 10f);
        door.AddComponent<Hotspot>().useActionList = Actions(log, "door");
        new GameObject("Wall").AddComponent<Collider>().transform.position = new Vector3(300f, 300f, 0f);
        GameObject canvas = Make("Inspector");
        InspectorController inspector = canvas.AddComponent<InspectorController>();
        inspector.touchPoint = Add<Image>(canvas, "TouchPoint");
        inspector.nothingSpecialAction = Actions(log, "nothing");
        canvas.SetActive(true);

        // A tap at the door's position runs its Hotspot action list and moves the touch point
        // there. The point is at alpha 0.6 after 6 frames and has faded to 0 after 27.
        Input.mousePosition = new Vector3(100f, 100f, 0f);
        inspector.OnPointerUp(new BaseEventData());
        Assert.Equal(new[] { "door" }, log);
        Assert.Equal(Input.mousePosition, inspector.touchPoint.transform.position);
        Engine.Run(0.1f);
        Assert.Equal(0.6f, inspector.touchPoint.color.a, 3);
        Engine.Run(0.35f);
        Assert.Equal(0f, inspector.touchPoint.color.a, 3);

        // The wall has a collider but no Hotspot, and (200, 200) hits nothing, so both run the
        // nothing-special list. With a raycast length of 4, the door, 10 units from the camera, is
        // out of reach too.
        Input.mousePosition = new Vector3(300f, 300f, 0f);
        inspector.OnPointerUp(new BaseEventData());
        Input.mousePosition = new Vector3(200f, 200f, 0f);
        inspector.OnPointerUp(new BaseEventData());
        KickStarter.settingsManager.hotspotRaycastLength = 4f;
        Input.mousePosition = new Vector3(100f, 100f, 0f);
        inspector.OnPointerUp(new BaseEventData());
        Assert.Equal(new[] { "door", "nothing", "nothing", "nothing" }, log);
    }
}
