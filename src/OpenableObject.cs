/*
 * Base door that requires an AudioSource, Animator and BoxCollider. It holds the open state and
 * the player-in-front flag that subclasses and triggers set, and provides a default TryOpen.
 * Subclasses assign Anim and ObjectSFX, which the base TryOpen uses.
 */
using UnityEngine;


[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(BoxCollider))]
public class OpenableObject : MonoBehaviourHelper
{
    [HideInInspector]
    public bool PlayerInFront;
    [HideInInspector]
    public Animator Anim;
    [HideInInspector]
    public bool WillOpen = true;
    [HideInInspector]
    public bool IsOpen;
    [HideInInspector]
    public AudioSource ObjectSFX;

    public GameObject InteractionLookTarget;
    // Use this for initialization
    void Start()
    {

    }


    /// <summary>
    /// The handle sound plays after 0.475 s. If WillOpen is true, IsOpen and the animation change
    /// at once and the open sound follows at 0.575 s.
    /// </summary>
    public virtual void TryOpen()
    {
        ObjectSFX.clip = GlobalAudioManager.GetSFX("door_handle");
        ObjectSFX.pitch = 1.0f;
        float delay = 0.475f;
        ObjectSFX.PlayDelayed(delay);

        if (WillOpen)
        {
            IsOpen = true;
            float seconds = 0.1f;
            Invoke("PlayOpenSound", seconds + delay);

            Anim.SetBool("Open", true);
        }

    }
    /// <summary>
    /// Invoke finds this method by its name string, so renaming it breaks TryOpen.
    /// </summary>
    void PlayOpenSound()
    {
        ObjectSFX.clip = GlobalAudioManager.GetSFX("door_open_0");
        ObjectSFX.pitch = 1.0f;
        ObjectSFX.Play();
    }


}
