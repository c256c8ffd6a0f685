// Replacement for Adventure Creator (namespace AC): the managers, the player's inventory with its
// crafting slots, menus whose clicks raise AC's events, action lists, hotspots and global variables.
// Menus show no graphics: a menu only turns the Unity UI canvas it owns on and off.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AC {
    public static class KickStarter {
        public static Player player;
        public static InventoryManager inventoryManager;
        public static RuntimeInventory runtimeInventory;
        public static SettingsManager settingsManager;
        public static MenuManager menuManager;

        /// <summary>
        /// Here the managers are plain objects rebuilt on every engine reset, and player starts out
        /// null, whereas Adventure Creator's KickStarter reads them from its manager assets and the
        /// scene.
        /// </summary>
        static KickStarter() {
            Reset();
            Engine.Resetting += Reset;
        }

        static void Reset() {
            player = null;
            inventoryManager = new InventoryManager();
            runtimeInventory = new RuntimeInventory();
            settingsManager = new SettingsManager();
            menuManager = new MenuManager();
        }
    }

    public class Player : MonoBehaviour { }

    public class Highlight : MonoBehaviour { }

    public class SettingsManager {
        public float hotspotRaycastLength = 100f;
    }

    public class ActionListAsset : ScriptableObject {
        public List<System.Action> actions = new List<System.Action>();
        public void Interact() { foreach (System.Action action in actions) action(); }
    }

    public class Hotspot : MonoBehaviour {
        public ActionListAsset useActionList;
        public void RunUseInteraction() { if (useActionList != null) useActionList.Interact(); }
    }

    public class InvItem {
        public int id;
        public string label;
        public string altLabel;
        public Texture tex;
        public ActionListAsset useActionList;
        public void RunUseInteraction() { if (useActionList != null) useActionList.Interact(); }
    }

    // Takes the items whose ids it lists, in any crafting slots.
    public class Recipe {
        public List<int> ingredients = new List<int>();
        public int resultID;
    }

    public class InventoryManager {
        public List<InvItem> items = new List<InvItem>();
        public List<Recipe> recipes = new List<Recipe>();
        public InvItem GetItem(int id) { return items.FirstOrDefault(item => item.id == id); }
    }

    public class RuntimeInventory {
        public List<InvItem> localItems = new List<InvItem>();
        public List<InvItem> craftingItems = new List<InvItem>();
        public InvItem selectedItem;

        public void SetNull() { selectedItem = null; }
        public InvItem GetItem(int id) { return localItems.FirstOrDefault(item => item.id == id); }

        public void TransferLocalToCrafting(InvItem item, int slot) {
            if (item == null || !localItems.Remove(item)) return;
            while (craftingItems.Count <= slot) craftingItems.Add(null);
            craftingItems[slot] = item;
            IEnumerable<int> held = craftingItems.Where(i => i != null).Select(i => i.id).OrderBy(id => id);
            Recipe recipe = KickStarter.inventoryManager.recipes.FirstOrDefault(r => r.ingredients.OrderBy(id => id).SequenceEqual(held));
            if (recipe != null) EventManager.CraftingSucceed(recipe);
        }

        public void PerformCrafting(Recipe recipe, bool selectAfter) {
            craftingItems.Clear();
            InvItem result = KickStarter.inventoryManager.GetItem(recipe.resultID);
            if (result == null) return;
            localItems.Add(result);
            if (selectAfter) selectedItem = result;
        }
    }

    public static class EventManager {
        public static event Action<Menu, MenuElement, int, int> OnMenuElementClick;
        public static event Action<Recipe> OnCraftingSucceed;
        internal static void MenuElementClick(Menu menu, MenuElement element, int slot, int buttonPressed) { OnMenuElementClick?.Invoke(menu, element, slot, buttonPressed); }
        internal static void CraftingSucceed(Recipe recipe) { OnCraftingSucceed?.Invoke(recipe); }
    }

    public class MenuManager {
        public List<Menu> menus = new List<Menu>();
    }

    public static class PlayerMenus {
        public static Menu GetMenuWithName(string menuName) { return KickStarter.menuManager.menus.FirstOrDefault(m => m.title == menuName); }
        public static void ResetInventoryBoxes() { foreach (Menu menu in KickStarter.menuManager.menus) menu.Recalculate(); }
    }

    public class Menu {
        public string title;
        public List<MenuElement> elements = new List<MenuElement>();
        public Canvas canvas;

        /// <summary>
        /// doFade is ignored here, so the canvas's object is switched at once, whereas Adventure
        /// Creator's TurnOn and TurnOff can fade the menu with its transition.
        /// </summary>
        public bool TurnOn(bool doFade = true) { canvas.gameObject.SetActive(true); return true; }
        public bool TurnOff(bool doFade = true) { canvas.gameObject.SetActive(false); return true; }
        public MenuElement GetElementWithName(string elementName) { return elements.FirstOrDefault(e => e.title == elementName); }
        // Slots read the inventory when asked: there is nothing to lay out again.
        public void Recalculate() { }
    }

    public class MenuElement {
        public string title;
        // A player's click on a slot.
        public void ProcessClick(Menu menu, int slot, int buttonPressed = 1) { EventManager.MenuElementClick(menu, this, slot, buttonPressed); }
    }

    public class UISlot { }

    public class MenuInventoryBox : MenuElement {
        public InvItem GetItem(int slot) { return slot < KickStarter.runtimeInventory.localItems.Count ? KickStarter.runtimeInventory.localItems[slot] : null; }
    }

    public class MenuCrafting : MenuElement {
        public UISlot[] uiSlots = new UISlot[0];
        public InvItem GetItem(int slot) { return slot < KickStarter.runtimeInventory.craftingItems.Count ? KickStarter.runtimeInventory.craftingItems[slot] : null; }
    }

    public static class GlobalVariables {
        static readonly Dictionary<int, object> values = new Dictionary<int, object>();
        static GlobalVariables() { Engine.Resetting += values.Clear; }

        public static bool GetBooleanValue(int id, bool synchronise = true) { return Get<bool>(id); }
        public static int GetIntegerValue(int id, bool synchronise = true) { return Get<int>(id); }
        public static string GetStringValue(int id, bool synchronise = true) { return Get<string>(id); }
        public static void SetBooleanValue(int id, bool value, bool synchronise = true) { values[id] = value; }
        public static void SetIntegerValue(int id, int value, bool synchronise = true) { values[id] = value; }
        public static void SetStringValue(int id, string value, bool synchronise = true) { values[id] = value; }
        static T Get<T>(int id) { return values.TryGetValue(id, out object value) ? (T)value : default(T); }
    }
}
