using UnityEngine;

/// <summary>
/// SmoothCameraReaction
///
/// This script interpolates between an accelerometer -
/// input range and a given positional range to
/// generate smooth (filtered) positional information
///
/// </summary>

public class AccelerometerCameraTilt : MonoBehaviour
{
    public float rangeX;
    public float rangeY;
    public float speed;

    void Update()
    {
        Vector3 acc = Vector3.zero;
        // The device axes are swapped and one is negated to match the camera's x and y.
        acc.x = -Input.acceleration.y;
        acc.y = Input.acceleration.x;

        // Normalize the raw input
        if (acc.sqrMagnitude > 1.0f)
        {
            // Input is clamped to unit length only when it exceeds 1, so small tilts keep their
            // size.
            acc.Normalize();
        }

        // Multiply with speed and deltaT to derive the ammount to
        // be added or substracted from current position
        acc *= Time.deltaTime * speed;

        float horiz = Input.GetAxis("Horizontal") * (speed / 2) + acc.x;
        float vert = Input.GetAxis("Vertical") * (speed / 2) + acc.y;
        // interpolate between -rangeX/2 and rangeX/2.
        horiz *= rangeX - rangeX / 2;
        vert *= rangeY - rangeY / 2;

        // we want to determine where we want the camera to go,
        // so we use a constant z


        Vector3 target = new Vector3(horiz, vert, 0);

        // if there is any accelerometer input update the camera
        // target direction with it
        if (acc.magnitude > 0.0f)
        {
            // Any tilt input makes the movement relative and bounded. With no tilt input, the
            // position is set absolutely and unclamped.
            target += transform.localPosition;
            // don't exceed the boudaries
            target.x = Mathf.Clamp(target.x, -rangeX / 2, rangeX / 2);
            target.y = Mathf.Clamp(target.y, -rangeY / 2, rangeY / 2);
        }

        transform.localPosition = target;
    }
}
