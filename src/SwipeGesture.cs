using UnityEngine;

public class SwipeGesture : MonoBehaviour {

    public delegate void Swipe (string swipeDirection, Vector3 swipeRotation, Vector3 playerRotateDirection);
    public static event Swipe OnSwipe;

    private Vector2 startPos, endPos;
    private float startTime, endTime;

    // How fast the mouse or finger must travel for it to be considered a slide
    private float minVelocity = 500.0f;

    // The distance the mouse or finger must travel for it to be considered a slide
    private float minSwipeDistance = 20.0f;

    Vector2 mXAxis = new Vector2 (1, 0);
    Vector2 mYAxis = new Vector2 (0, 1);


    // Since we're dealing with directions, we need to have dead zones, otherwise
    // the game will be confused thinking you're trying to slide in a direction
    // when you're really trying to slide in another direction. We're using a 45 rule
    private float angleRange = 45;

    private void Update () {
        // With no subscribers, presses are not tracked at all.
        if (OnSwipe == null)
             return;
        //left mouse or touch if it has just begun
        if (Input.GetMouseButtonDown (0)) { 
            
            // Unity simulates mouse input from the first touch by default, so this also serves
            // touch.
            startPos = Input.mousePosition;
            startTime = Time.time;
        } else if (Input.GetMouseButtonUp (0)) // exit their click or the touch finished
        {
            endPos = Input.mousePosition;
            float travelTime = Time.time - startTime;
            // Speed is pixels per second. Down and up in one frame give zero time: movement reads
            // as infinite speed, no movement as NaN, which fails the check.
            Vector2 swipeVector = endPos - startPos;

            // get swipe velocity to check if is slide
            float SwipeVelocity = swipeVector.magnitude / travelTime;

            // Check for a swipe            
            CheckForSwipe (SwipeVelocity, swipeVector);
        }
    }

    private void CheckForSwipe (float velocity, Vector2 swipeVector) {

        if (velocity > minVelocity && swipeVector.magnitude > minSwipeDistance) {
            // normalise the 2d vector
            swipeVector.Normalize ();

            // calculate the dot product with 'up', 'down', 'left' and 'right'             
            float dotProductX = Vector2.Dot (swipeVector, mXAxis);
            // Angle from +X in degrees. Swipe (100, 30) over 0.1 s: length about 104, speed about
            // 1044, angle about 17, so right.
            dotProductX = Mathf.Acos (dotProductX) * Mathf.Rad2Deg;

            // Under 45 degrees is right, over 135 is left; the rest is tested against +Y, where
            // screen y grows upward.
            if (dotProductX < angleRange) {
                OnSwipe ("right", new Vector3(0, 0, -90), new Vector3 (0, 0, -90));
            } else if (180 - dotProductX < angleRange) {
                OnSwipe ("left", new Vector3 (0, 0, 90), new Vector3 (0, 0, 90));
            } else {
                float dotProductY = Vector2.Dot (swipeVector, mYAxis);
                dotProductY = Mathf.Acos (dotProductY) * Mathf.Rad2Deg;
                // An exact 45-degree diagonal passes no test and raises nothing.
                if (dotProductY < angleRange) {
                    OnSwipe ("up", new Vector3(90, 0,0), new Vector3 (0, 0, 0));
                } else if (180 - dotProductY < angleRange) {
                    OnSwipe ("down", new Vector3 (-90, 0, 0), new Vector3 (0, 0, 180));
                }
            }
        }
    }
}
