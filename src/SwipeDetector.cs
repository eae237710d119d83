using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Tracking starts only when OnPointerDown is called from outside. Update then polls the mouse
/// position each frame until a swipe fires, time runs out or the button is released.
/// </summary>
public class SwipeDetector : MonoBehaviour
{
    /// <summary>
    /// Maximum angle in degrees by which a swipe may diverge
    /// from east or west in order to be detected as a swipe
    /// </summary>
    public float swipingMaximumAngle = 30.6f;

    /// <summary>
    /// Minimum number of pixels a swipe must cover in order
    /// to be detected as a swipe
    /// </summary>
    public float swipingMinimumDistance = 50.0f;

    /// <summary>
    /// Maximum duration in seconds a swipe may take in order
    /// to be detected as a swipe
    /// </summary>
    public float swipingMaximumDuration = 1.0f;

    public UnityEvent onSwipeEast;

    public UnityEvent onSwipeWest;

    private bool swiping = false;
    private Vector2 swipingOrigin;
    private float swipingDuration;

    public void OnPointerDown()
    {
        swiping = true;
        swipingOrigin = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        swipingDuration = 0.0f;
    }

    void Update()
    {
        if (swiping)
        {
            swipingDuration += Time.deltaTime;
            // Time is added before the check, so tracking ends without an event once the total
            // reaches the maximum.
            if (swipingDuration < swipingMaximumDuration)
            {
                var dir = new Vector2(Input.mousePosition.x, Input.mousePosition.y) - swipingOrigin;

                // Only the horizontal component is measured: (60, 5) passes a 50-pixel minimum,
                // while (40, 30) does not.
                if (Mathf.Abs(dir.x) >= swipingMinimumDistance)
                {
                    // east
                    if (Vector2.Angle(dir, new Vector2(1, 0)) <= swipingMaximumAngle)
                    {
                        // Clearing the flag stops the same swipe from firing again on later
                        // frames.
                        onSwipeEast.Invoke();
                        swiping = false;
                    }

                    // west
                    if (Vector2.Angle(dir, new Vector2(-1, 0)) <= swipingMaximumAngle)
                    {
                        onSwipeWest.Invoke();
                        swiping = false;
                    }
                }
            }
            else
                swiping = false;

            // Release is checked after the swipe test, so a swipe completed on the release frame
            // still fires.
            if (Input.GetMouseButtonUp(0))
                swiping = false;
        }
    }
}
