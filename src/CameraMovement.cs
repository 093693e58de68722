/*
 * Pans the camera in the x-y plane from the Horizontal and Vertical axes, with positive horizontal
 * input moving it toward negative x.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour
{
    [SerializeField] private float speed;
    public float minX;
    public float maxX;
    public float minY;
    public float maxY;

    public void Update()
    {
        float verticalInput = Input.GetAxis("Vertical");
        float horizontalInput = Input.GetAxis("Horizontal");

        Vector3 desiredPosition = transform.position + speed * Time.deltaTime * new Vector3(-horizontalInput, verticalInput, 0);

        // A step that would leave the bounds is dropped rather than clamped, so the camera can
        // stop short of a bound.
        if (desiredPosition.y < minY || desiredPosition.y > maxY || desiredPosition.x < minX || desiredPosition.x > maxX)
            return;

        transform.position = desiredPosition;
    }
}
