/*
 * Plays hitClip once at this object's position on each Hit.
 */
using UnityEngine;

public class PlayerHit : MonoBehaviour {
    public AudioClip hitClip;
    public void Hit(){
        AudioSource.PlayClipAtPoint(hitClip, transform.position);
    }
}
