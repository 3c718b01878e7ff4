/*
 * Circles this object around center about the z axis every frame while easing its distance toward
 * radius.
 */
using UnityEngine;

public class Orbit : MonoBehaviour
{
    public Transform center;
    private Vector3 desiredPosition;
    private Vector3 axis = Vector3.forward;
    public float radius = 2.0f;
    public float radiusSpeed = 0.5f;
    public float rotationSpeed = 80.0f;

    private void OnEnable()
    {
        // On enable, the object snaps to radius along its current direction from center.
        transform.position = (transform.position - center.position).normalized * radius + center.position;
    }
    void Update()
    {
        transform.RotateAround(center.position, axis, rotationSpeed * Time.deltaTime);
        desiredPosition = (transform.position - center.position).normalized * radius + center.position;
        // MoveTowards limits the radial correction to radiusSpeed units per second.
        transform.position = Vector3.MoveTowards(transform.position, desiredPosition, Time.deltaTime * radiusSpeed);
    }
}
