/*
 * On enable, picks an ending index and shows that ending's saved screenshot with its localized
 * title. A non-negative gameEndIndex is used directly. Otherwise AC global boolean 4 must be true,
 * and the index comes from global integer 6.
 */
using UnityEngine;
using UnityEngine.UI;

using TeltaNix.Utils;
using TeltaNix.Localization;

public class GameEndController : MonoBehaviour {
    public Text textTitle;
    public Image imageScreenshot;

    private const string TITLE_FORMAT= "GAME_END_TITLE_{0:D}";
    /// <summary>
    /// E.g. index 2 gives the file end2.png and the title key GAME_END_TITLE_2.
    /// </summary>
    private const string SCREENSHOT_FORMAT = "end{0:D}.png";

    public int gameEndIndex = -1;

    void OnEnable(){
        int idx = -1;
        if(gameEndIndex < 0){
            if(!AC.GlobalVariables.GetBooleanValue(4, true)) return;

            idx = AC.GlobalVariables.GetIntegerValue(6, true);
        }else{
            idx = gameEndIndex;
        }


        if(ScreenshotCapture.IsInstanceExists){
            Sprite screenshotImg = ScreenshotCapture.instance.LoadSpriteFromFile(string.Format(SCREENSHOT_FORMAT, idx));
            // The title is updated only when the screenshot loads.
            if(screenshotImg != null){
                imageScreenshot.sprite = screenshotImg;
                if(LocalizationManager.IsInstanceExists){
                    textTitle.text = LocalizationManager.instance.GetLocalizedValue(string.Format(TITLE_FORMAT, idx));
                }
            }
        }

    }
}
