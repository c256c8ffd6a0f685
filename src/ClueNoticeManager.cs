/*
 * Opens the clue notice menu for one inventory item and plays the clue sound at the player's
 * position.
 */
using UnityEngine;
using AC;

using TeltaNix.Utils;

public class ClueNoticeManager : Singleton<ClueNoticeManager> {
    public string ClueNoticeMenu = "ClueNotice";
    public AudioClip clueClip;

    public int invID{
        get; private set;
    }

    public void ShowClueNotice(int invID){
        // Stored before the menu opens because CustomClueNoticeUI reads this id when it is
        // enabled.
        this.invID = invID;
        PlayerMenus.GetMenuWithName(ClueNoticeMenu).TurnOn(true);
        AudioSource.PlayClipAtPoint(clueClip, KickStarter.player.transform.position);
    }
}
