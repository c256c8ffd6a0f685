/*
 * Sets whether the required Rigidbody is kinematic, so physics on this object can be frozen (true)
 * or resumed (false).
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class AiyaKinematicSwitch : MonoBehaviour {

    /// <summary>
    /// Logs the requested state before applying it.
    /// </summary>
    public void Switch(bool on){
        Debug.Log("switch is " + on);
        GetComponent<Rigidbody>().isKinematic = on;
    }

    public void TurnOn(){
        GetComponent<Rigidbody>().isKinematic = true;
    }

    public void TurnOff(){
        GetComponent<Rigidbody>().isKinematic = false;
    }

}
