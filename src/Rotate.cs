/*
 * Spins its object without stopping about rotateAxis at degreesPerSecond, in world or local space,
 * and scales each step by frame time so the speed doesn't depend on frame rate.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
    public Vector3 rotateAxis = Vector3.up;
    public bool worldSpace = false;
    public float degreesPerSecond = 45f;

    private Transform xform;

    void Awake()
    {
        // Caches the transform once so Update doesn't fetch it every frame.
        xform = transform;
    }

    void Update()
    {
        xform.Rotate(rotateAxis, degreesPerSecond * Time.deltaTime, worldSpace ? Space.World : Space.Self);
    }
}
