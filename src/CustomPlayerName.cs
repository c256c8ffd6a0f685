/*
 * Commits the typed player name when an element of the PlayerName menu is clicked. The name goes
 * to AC global string variable 8 and the menu is closed.
 */
using UnityEngine;
using UnityEngine.UI;
using AC;

using TeltaNix.Localization;

public class CustomPlayerName : MonoBehaviour {

    public InputField IFName;

    void OnEnable(){
        EventManager.OnMenuElementClick += OnMenuElementClick;
    }

    void OnDisable(){
        EventManager.OnMenuElementClick -= OnMenuElementClick;
    }

    private void OnMenuElementClick(Menu _menu, MenuElement _element, int _slot, int buttonPressed){
        // A click on any element of this menu commits the name, not just a confirm button.
        if(!_menu.title.Equals("PlayerName")){
            return;
        }

        string playerName = IFName.text;

        GlobalVariables.SetStringValue(8, playerName, true);

        _menu.TurnOff(true);
    }
}
