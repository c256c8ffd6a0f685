/*
 * Switches an object's renderer between a normal and a highlight material. It also sets the
 * shader's _Power value to match, and is used alongside AC's Highlight component. Start applies
 * the normal state, and TurnOn and TurnOff call the two material methods.
 */
using UnityEngine;
using AC;

[RequireComponent(typeof(AC.Highlight))]
public class CustomHighlight : MonoBehaviour {
    public Material materialNormal;
    public Material materialHighlight;

    /// <summary>
    /// These are written to _Power only when the current material has that property.
    /// </summary>
    public float powerNormal = 5f;
    public float powerHighlight = 0.2f;

    private MeshRenderer meshRenderer;

    // Use this for initialization
    void Start () {
        meshRenderer = GetComponent<MeshRenderer>();
        ResetMaterial();
    }
	
	public virtual void SetHighlightMaterial () {
		if (materialHighlight != null)
            GetComponent<Renderer>().material = materialHighlight;

        // Checked after the swap, so it applies to whichever material is now assigned.
        if(meshRenderer.material.HasProperty("_Power")){
            meshRenderer.material.SetFloat("_Power", powerHighlight);
        }
	}

    public virtual void ResetMaterial () {
		if (materialHighlight != null)
            GetComponent<Renderer>().material = materialNormal;

        if(meshRenderer.material.HasProperty("_Power")){
            meshRenderer.material.SetFloat("_Power", powerNormal);
        }
	}

    public void TurnOn(){
        SetHighlightMaterial();
    }

    public void TurnOff(){
        ResetMaterial();
    }
}
