/*
 * Asks the ScrollingLineController, if one exists, to show the lines for an ending index.
 */
using UnityEngine;

using TeltaNix.ScrollingLine;

public class GelleryController : MonoBehaviour {

    public void ShowGameEnd(int index){
        if(ScrollingLineController.IsInstanceExists){
            ScrollingLineController.instance.ShowLines(index);
        }
    }
}
