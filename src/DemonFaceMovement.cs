/*
 * Turns this object each frame so its local up axis points toward lookAtPoint, turning at most
 * maxRotationDegrees per frame and keeping only the z rotation.
 */
using UnityEngine;

public class DemonFaceMovement : MonoBehaviour
{

    [SerializeField]
    private Transform lookAtPoint;

    /// <summary>
    /// Degrees per frame, not per second, because Update applies it without Time.deltaTime.
    /// </summary>
    public float maxRotationDegrees = 2.0f;
    

    void Start()
    {

    }

    void Update()
    {
        RotateTwowardsLookAtPoint();
    }

    void RotateTwowardsLookAtPoint()
    {
        Vector3 lookPos = lookAtPoint.position - transform.position;
        lookPos = lookPos.normalized;
        // FromToRotation maps up onto the direction, so the object's top faces the target.
        var rotation = Quaternion.FromToRotation(Vector3.up, lookPos);
        var newRotation = Quaternion.RotateTowards(transform.rotation, rotation, maxRotationDegrees);

        // Only the z euler angle is kept, which drops any x or y tilt from a direction with a z
        // part.
        transform.rotation = Quaternion.Euler(0, 0, newRotation.eulerAngles.z);
    }
}
