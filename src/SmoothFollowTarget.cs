/*
 * Moves and aims the attached camera to trail a target, but only between a call to StartDirection
 * and a call to StopDirection. Awake disables the camera, StartDirection enables it and sets the
 * target, and StopDirection clears both. Each frame, Update eases the position toward an offset
 * point and then turns the camera to face the target.
 */
using UnityEngine;

public class SmoothFollowTarget : MonoBehaviour
{
    public Transform target;
    public float distance = 8f;
    public float height = 8f;
    public float damping = 5.0f;
    public bool followBehind = true;
    public float rotationDamping = 10.0f;
    public bool zeroY = true;
    public bool smoothRotation = false;

    private Camera m_cCamera = null;
    /// <summary>
    /// Update returns at once until StartDirection sets this, so target is only read while one is
    /// set.
    /// </summary>
    private bool m_bStart = false;

    private void Awake()
    {
        m_cCamera = gameObject.GetComponent<Camera>();
        if (m_cCamera != null)
        {
            m_cCamera.enabled = false;
        }
        
    }

    private void Update()
    {
        if (!m_bStart) { return; }

        Vector3 vecPos;
        Vector3 vecLookAt = Vector3.zero;
        if (true == zeroY)
        {
            // With zeroY the offset uses world axes from the target's ground point: for a target
            // at (3,5,2) with height 8 and distance 8 behind, the goal is (3,8,-6) and the look
            // point is (3,0,2).
            if (followBehind)
            {
                vecPos = target.position;
                vecPos.y = 0.0f;
                vecLookAt = vecPos;
                vecPos.y += height;
                vecPos.z += -distance;
            }
            else
            {
                vecPos = target.position;
                vecPos.y = 0.0f;
                vecLookAt = vecPos;
                vecPos.y += height;
                vecPos.z += distance;
            }
        }
        else
        {
            if (followBehind)
            {
                // Without zeroY the offset is in the target's local space, so the camera swings
                // round as the target turns.
                vecPos = target.TransformPoint(0, height, -distance);
            }
            else
            {
                vecPos = target.TransformPoint(0, height, distance);
            }
        }
        // At 60 fps with damping 5 the camera covers about 0.083 of the remaining gap each frame;
        // Lerp clamps a factor above 1, so the camera then snaps straight to the goal.
        transform.position = Vector3.Lerp(transform.position, vecPos, Time.deltaTime * damping);

        if (smoothRotation)
        {
            Quaternion rotation = Quaternion.LookRotation(target.position - transform.position, target.up);
            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * rotationDamping);
        }
        else
        {
            if (true == zeroY)
            {
                transform.LookAt(vecLookAt, Vector3.up);
            }
            else
            {
                transform.LookAt(target, target.up);
            }
        }
        
    }

    public void StartDirection(Transform _trTarget)
    {
        // The camera is reset to the world origin, so the first frames ease from there toward the
        // target.
        transform.position = Vector3.zero;

        target = _trTarget;
        m_cCamera.enabled = true;
        m_bStart = true;
    }

    public void StopDirection()
    {
        m_bStart = false;
        target = null;
        m_cCamera.enabled = false;
    }

}
