/*
 * Hit turns the attached collider off and Reset turns it back on.
 */
using UnityEngine;
using AC;

public class AiyaHit : MonoBehaviour
{
    public void Hit()
    {
        GetComponent<Collider>().enabled = false;
    }

    public void Reset()
    {
        GetComponent<Collider>().enabled = true;
    }
}
