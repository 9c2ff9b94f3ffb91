using UnityEngine;
using System.Collections;

public class CameraFollow : MonoBehaviourHelper
{
    [SerializeField]
    float DistanceAway;
    [SerializeField]
    float DistanceUp;
    [SerializeField]
    float LeftOffset;
    [SerializeField]
    float RightOffset;
    public float Smooth;
    public Transform Follow;

    Vector3 TargetPosition;
    float DampingValue;
    Coroutine RunningCoroutine;
    Vector3 FrontVector;
    Vector3 LookPosition;

    // Use this for initialization
    void Start()
    {
        // The offset direction is fixed at start, so the camera does not swing round when the
        // followed target turns.
        FrontVector = Follow.forward;
        DefaultRot = Quaternion.Euler(new Vector3(10, 0, 0));
        DefaultSmooth = Smooth;
    }

    // Update is called once per frame
    void Update()
    {
    }

    Quaternion DefaultRot;
    float DefaultSmooth;
    float camYRotValue;
	void FixedUpdate()
    {
        // Position is the target moved up by DistanceUp and back by DistanceAway, then sideways by
        // Right minus Left offset.
        TargetPosition = Follow.position + Vector3.up * DistanceUp - FrontVector * DistanceAway;
        TargetPosition += Vector3.left * LeftOffset + Vector3.right * RightOffset;
        transform.position = Vector3.Lerp(transform.position, TargetPosition, Time.deltaTime * Smooth);

        if (Input.GetKey(KeyCode.N))
        {
            // Holding N or M turns by 1.5 degrees per physics step; releasing lets it ease back in
            // 1.5-degree steps that stop at 0.
            camYRotValue += -1.5f;
        }
        else if (Input.GetKey(KeyCode.M))
        {
            camYRotValue += 1.5f;
        }
        else if (camYRotValue < 0f)
        {
            camYRotValue = Mathf.Clamp(camYRotValue + 1.5f, -22f, 0f);
        }
        else if (camYRotValue > 0f)
        {
            camYRotValue = Mathf.Clamp(camYRotValue - 1.5f, 0f, 22f);
        }
        
            

        // Limited to plus or minus 22 degrees of turn; pitch stays at 10 degrees.
        camYRotValue = Mathf.Clamp(camYRotValue, -22f, 22f);
        Quaternion desiredRot = Quaternion.Euler(new Vector3(10, camYRotValue, 0));
        desiredRot = Quaternion.Lerp(desiredRot, DefaultRot, Time.deltaTime * 0.4f);

        transform.rotation = Quaternion.Lerp(transform.rotation, desiredRot, Time.deltaTime * 1.1f);
    }

    public void LookAtObjectAndComeback(GameObject Object, float Damping, float DelayedTime)
    {
        Follow = Object.transform;
        DampingValue = Damping;
        RunningCoroutine = StartCoroutine(AnimateSmooth());
        Invoke("ResetCameraFollow", DelayedTime);
    }

    /// <summary>
    /// The coroutine drops Smooth to 0 and raises it again so the camera eases toward the new
    /// target instead of jumping.
    /// </summary>
    public void LookAtObject(GameObject Object, float Damping)
    {
        Follow = Object.transform;
        DampingValue = Damping;
        RunningCoroutine = StartCoroutine(AnimateSmooth());
    }
    public void ResetCameraFollow()
    {
        // Stops the previous ease so two of them do not share Smooth; the next ease still rises to
        // the camera's own Smooth.
        if (RunningCoroutine != null)
            StopCoroutine(RunningCoroutine);
        Follow = GlobalGameCharacter.CameraTarget.transform;
        StartCoroutine(AnimateSmooth());
    }


    IEnumerator AnimateSmooth()
    {
        Smooth = 0;
        float i = 0.0f;
        // Only ends once the lerp reaches DefaultSmooth; if DampingValue is 0, this never
        // progresses.
        while (Smooth < DefaultSmooth)
        {
            Smooth = Mathf.Lerp(0, DefaultSmooth, i);
            i += Time.deltaTime * DampingValue;
            yield return null;
        }
    }
}
