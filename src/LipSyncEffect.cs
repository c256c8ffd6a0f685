/*
 * Controls a speaking character. Play and Stop drive its AudioSource, while StartSpeak and
 * StopSpeak set the Animator's IsSpeaking flag, which is skipped when there is no Animator.
 */
using DG.Tweening;
using UnityEngine;

public class LipSyncEffect : MonoBehaviour {
	private AudioSource audioSource;
    private Animator animator;

    // Use this for initialization
    void Start () 
	{
		audioSource = GetComponent<AudioSource>();
        animator = GetComponent<Animator>();
	}

    public void Play(){
        audioSource.Play();
    }
    public void Stop(){
        audioSource.Stop();
    }

    public void StartSpeak(){
        if(animator != null){
            animator.SetBool("IsSpeaking", true);
        }
    }
    public void StopSpeak(){
        if(animator != null){
            animator.SetBool("IsSpeaking", false);
        }
    }
}
