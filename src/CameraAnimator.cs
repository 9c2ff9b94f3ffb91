/*
 * Trigger zone that, while the object named Player is inside, points the global camera at the
 * character's low or high camera target, as chosen by CameraTargetState, easing in at damping 1.2.
 * When the player leaves, it returns the camera to normal following.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class CameraAnimator : MonoBehaviourHelper
{
    public enum State
    {
     High,
     Low   
    }

    public State CameraTargetState=State.Low;
    bool isPlayerInside;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "Player")
        {
            isPlayerInside = true;
            if (CameraTargetState == State.Low)
            {
                GlobalCamera.LookAtObject(GlobalGameCharacter.LowCameraTarget, 1.2f);
            }
            else if (CameraTargetState == State.High)
            {
                GlobalCamera.LookAtObject(GlobalGameCharacter.HighCameraTarget, 1.2f);
            }         
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name == "Player")
        {
            isPlayerInside = false;
            GlobalCamera.ResetCameraFollow();
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
