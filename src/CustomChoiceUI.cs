/*
 * Shows a set of choice buttons and records which one the player picks. Callers poll isChoosing
 * and then read choice. DisplayChoice fills the buttons and shows the canvas. Choose hides the
 * canvas and stores the index.
 */
using UnityEngine;
using UnityEngine.UI;
using TeltaNix.Utils;
using TeltaNix.Localization;

public class CustomChoiceUI : Singleton<CustomChoiceUI> {
    public GameObject[] buttonChoices;
    public Text[] textChoices;

    private Canvas canvas;
    public int choice {get; private set;}
    public bool isChoosing{get; private set;}

    // Use this for initialization
    void Start () {
        // The canvas starts hidden, and DisplayChoice and Choose expect it to have been found.
        canvas = GetComponentInChildren<Canvas>();
        if(canvas != null){
            canvas.enabled = false;
        }
    }

    public void DisplayChoice(string[] choices){
        isChoosing = true;
        // choices must not be longer than buttonChoices or textChoices.
        for (int i=0;i<choices.Length;i++) {
            // A null or empty entry hides its button, so gaps in the array leave gaps in the
            // layout.
            if(string.IsNullOrEmpty(choices[i])){
                buttonChoices[i].SetActive(false);
            }else{
                buttonChoices[i].SetActive(true);
                textChoices[i].text = choices[i];
            }
            
        }
        // Unused buttons are hidden; e.g. 2 choices with 4 buttons hides buttons 2 and 3.
        for (int i=choices.Length;i<buttonChoices.Length;i++) {
            buttonChoices[i].SetActive(false);
        }
        
        canvas.enabled = true;
    }

    public void Choose(int index){
        // Only the first click after DisplayChoice counts.
        if(!isChoosing) return;
        isChoosing = false;

        canvas.enabled = false;
        choice = index;
    }
}
