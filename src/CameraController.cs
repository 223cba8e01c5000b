/*
 * Moves the player's camera body. Awake caches the rigidbody and starts targetPosition at the
 * current position, and SetCameraOriginalPosition puts the target, the rigidbody and the transform
 * all back at previousCameraPosition.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public Camera mainCamera;
    public Rigidbody rb;
    public Vector3 targetPosition;
    public Vector3 previousCameraPosition;
    public InputState inputState = InputState.Mouse;

    void Awake()
    {
        rb = GetComponent<Rigidbody>();
        targetPosition = transform.position;
    }

    public void SetCameraOriginalPosition()
    {
        targetPosition = previousCameraPosition;
        rb.position = previousCameraPosition;
        transform.position = previousCameraPosition;
    }
}
