/*
 * Turns this object to face target every LateUpdate, after other scripts have moved it.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Smooth Look At CS")]
public class RoomCameraFollow : MonoBehaviour 
{
    public Transform target;
    public float damping = 6.0f;
    public bool smooth = true;
    public float minDistance = 10.0f;
    public string property = string.Empty;

    float alpha = 1.0f;
    Color color;

    Transform _myTransform;
    void Awake() 
    {
        _myTransform = transform;
    }
    void Start() { }
    void Update() { }
	void LateUpdate () 
    {
        if (target)
        {
            // Slerp eases toward the look rotation by deltaTime times damping each frame, so at
            // damping 6 and 60 frames per second a tenth of the remaining angle closes per frame.
            if (smooth)
            {
                var rotation = Quaternion.LookRotation(target.position - _myTransform.position);
                _myTransform.rotation = Quaternion.Slerp(_myTransform.rotation, rotation, Time.deltaTime * damping);
            }
            else
            {
                _myTransform.rotation = Quaternion.FromToRotation(Vector3.forward,
                    (target.position - _myTransform.position).normalized);

                // alpha eases toward 0 inside minDistance and back toward 1 outside it, at
                // deltaTime times 2 per frame.
                float distance = Vector3.Distance(target.position, _myTransform.position);
                if (distance < minDistance)
                {
                    alpha = Mathf.Lerp(alpha, 0, Time.deltaTime * 2);
                }
                else
                {
                    alpha = Mathf.Lerp(alpha, 1, Time.deltaTime * 2);
                }
            }
        }
	}
}
