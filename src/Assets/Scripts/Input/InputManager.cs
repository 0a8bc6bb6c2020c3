/*
 * Tracks mouse and touch input in static fields so any script can query it, and at startup picks
 * the virtual screen size stored in Constants. Each frame Update clears the one-frame flags and
 * reads the back key, then UpdateScreenDrag decides whether a two-finger or right-button drag is
 * active. While a drag is active, and on the frame it ends, tap and hold tracking is skipped.
 * Otherwise a press counts as a tap or a hold by how long it lasts and how far it moves, and a
 * released hold leaves a swipe vector. Drag offsets are world points on the ground plane, summed
 * across drags until CancelScreenDrag.
 */
using UnityEngine;

public class InputManager : MonoBehaviour {
    /// <summary>
    /// Used only as a marker: Vector2.zero means there is no drag anchor, so the next drag starts
    /// from a zero offset; CancelScreenDrag restores that state.
    /// </summary>
    private static Vector2 dragStartPosition;
    private static Vector3 dragStartWorldPosition;
    private static bool isScreenDragged = false;
    /// <summary>
    /// currentDragOffset is the offset of the drag in progress and is refreshed only by
    /// getScreenDragOffset; accumulatedDragOffset sums the offsets of earlier drags since the last
    /// cancel.
    /// </summary>
    private static Vector3 currentDragOffset = Vector3.zero, accumulatedDragOffset = Vector3.zero;
    private static Vector2 lastKnownTouchLocation = Vector2.zero;
    private static Vector2 startTouchLocation = Vector2.zero;
    private static float timeTouchedFor = 0.0f;
    /// <summary>
    /// Seconds a press must last to count as a hold; enough movement also makes it one, see
    /// IsTouchHeld.
    /// </summary>
    private static float holdTimeThreshold = 0.2f;
    private static bool isTouchReleased = false;
    private static bool isTouchHeldReleased = false;
    private static Vector2 swipeVector = Vector2.zero;
    private static bool resetAferReleased = false;
    private static bool backPressed=false;

    // Use this for initialization
    void Awake() {
        // Known small resolutions, in either orientation, map to a virtual screen 640 units high
        // with the same aspect; for example 800x480 gives a width of 640 * 800 / 480 = 1066.67.
        // Any other size uses the real pixel size.
        if (Screen.width == 480 && Screen.height == 320 || Screen.width == 320 && Screen.height == 480) {
            // 3:2
            Constants.ScreenWidth = 960;
            Constants.ScreenHeight = 640;
        } else if (Screen.width == 480 && Screen.height == 854 || Screen.width == 854 && Screen.height == 480) {
            // 854x480
            Constants.ScreenWidth = 640 * 854.0f / 480.0f;
            Constants.ScreenHeight = 640;
        } else if (Screen.width == 480 && Screen.height == 800 || Screen.width == 800 && Screen.height == 480) {
            // 800x480
            Constants.ScreenWidth = 640 * 800.0f / 480.0f;
            Constants.ScreenHeight = 640;
        } else if (Screen.width == 600 && Screen.height == 1024 || Screen.width == 1024 && Screen.height == 600) {
            // 1024x600
            Constants.ScreenWidth = 640 * 1024.0f / 600.0f;
            Constants.ScreenHeight = 640;
        } else {
            Constants.ScreenWidth = Screen.width;
            Constants.ScreenHeight = Screen.height;
        }
    }

    void Start() {

    }

    public static void Reset() {
        isTouchReleased = false;
        isTouchHeldReleased = false;
        timeTouchedFor = 0.0f;
        resetAferReleased = false;
    }

    public static void ResetAfterReleased() {
        resetAferReleased = true;
    }

    // Update is called once per frame
    public void Update() {
        // Reset bool flags
        isTouchReleased = false;
        // These flags last one frame, so callers must read them in the frame Update sets them.
        isTouchHeldReleased = false;

        backPressed = Input.GetKeyDown(KeyCode.Escape);

        bool previouslyWasScreenDrag = isScreenDragged;
        UpdateScreenDrag();
        // Also checking the previous state skips the frame a drag ends, so lifting the fingers of
        // a drag is not taken as a tap or a hold release.
        if (previouslyWasScreenDrag || isScreenDragged) {
            return;
        }

        // A short, still press released this frame is a tap. A held press goes to the else branch
        // instead, where GetMouseButton is already false on the release frame.
        if (Input.GetMouseButtonUp(0) && !IsTouchHeld()) {
            isTouchReleased = true;
            if (resetAferReleased) {
                Reset();
            }
        } else {

            if (Input.GetMouseButtonDown(0)) {
                startTouchLocation = (Vector2)Input.mousePosition;
            }

            if (Input.GetMouseButton(0)) {

                lastKnownTouchLocation = (Vector2)Input.mousePosition;

                if (Game.IsPaused()) { //updateDelta is zero when game is paused
                    // A fixed step per frame lets a hold still be detected while paused.
                    timeTouchedFor += 0.02f;
                } else {
                    timeTouchedFor += Time.deltaTime;
                }
            } else {
                if (IsTouchHeld()) { // When released after holding
                    // Example: pressed at (100,100) and last seen at (160,80) gives a swipe of
                    // (60,-20).
                    swipeVector = lastKnownTouchLocation - startTouchLocation;
                    lastKnownTouchLocation = Vector3.zero;
                    startTouchLocation = Vector3.zero;
                    isTouchHeldReleased = true;
                }
                // After a tap release this runs on the next frame, which is what ends isTouched
                // for taps.
                timeTouchedFor = 0.0f;
            }
        }
    }

    public static bool isTouched() {
        return timeTouchedFor > 0.0f;
    }

    public static bool isFirstTouch() {
        return Input.GetMouseButtonDown(0);
    }

    public static bool IsTouchReleased() {
        if (isTouchReleased && !IsTouchHeld()) {
            return true;
        }
        return false;
    }

    public static Vector3 getTouchLocation() {
        Vector3 position = Input.mousePosition;
        // With multi-touch on, the newest touch in the list replaces x and y; z keeps the mouse
        // position's value.
        if (Input.multiTouchEnabled && Input.touchCount > 0) {
            Vector2 pos = Input.GetTouch(Input.touchCount - 1).position;
            position.x = pos.x;
            position.y = pos.y;
        }
        return position;
    }

    public static bool IsTouchHeld() {
        // Held after 0.2 seconds, or once the press moves more than sqrt(50), about 7 pixels, from
        // where it started; comparing squared distance avoids a square root.
        return timeTouchedFor > holdTimeThreshold
            || (startTouchLocation - lastKnownTouchLocation).sqrMagnitude > 50;
    }

    public static bool IsTouchHeldReleased() {
        return isTouchHeldReleased;
    }

    public static Vector3 getLastKnownTouchLocation() {
        return lastKnownTouchLocation;
    }

    public static Vector3 getSwipeVector() {
        return swipeVector;
    }

    private void UpdateScreenDrag() {
        bool previouslyWasScreenDrag = isScreenDragged;
        if (Input.multiTouchEnabled) {
            // Two touches start a drag; once started it goes on while one finger remains, and ends
            // at zero touches or at three or more.
            if (Input.touchCount == 2 || (Input.touchCount == 1 && isScreenDragged)) {
                isScreenDragged = true;
            } else {
                isScreenDragged = false;
            }
        } else {
            if (Input.GetMouseButton(1)) {
                isScreenDragged = true;
            } else {
                isScreenDragged = false;
            }
        }

        // On the first frame of a drag: with no anchor, start from a zero offset; otherwise fold
        // the last drag's offset into the sum and re-anchor at the current touch, so the offset
        // carries on from where the previous drag left it.
        if (isScreenDragged && !previouslyWasScreenDrag) {
            if (dragStartPosition == Vector2.zero) {
                accumulatedDragOffset = Vector3.zero;
                dragStartPosition = getTouchLocation();
                dragStartWorldPosition = ScreenToWorld(dragStartPosition);
            } else {
                // Uses currentDragOffset as getScreenDragOffset last computed it, so that method
                // must be called during each drag for its movement to be kept.
                accumulatedDragOffset += currentDragOffset;
                Vector2 touchLocation = getTouchLocation();
                dragStartWorldPosition = ScreenToWorld(touchLocation);
            }
        }
    }

    public static bool isScreenDrag() {
        return isScreenDragged;
    }

    public static void CancelScreenDrag() {
        isScreenDragged = false;
        dragStartPosition = Vector2.zero;
    }

    public static Vector3 getScreenDragOffset() {
        if (!isScreenDrag()) {
            return Vector3.zero;
        }
        Vector2 touchLocation = getTouchLocation();
        Vector3 currentWorld = ScreenToWorld(touchLocation);
        // Example: anchor at world (0,0,0), touch now maps to (3,0,-2), earlier drags sum to
        // (1,0,0), so (4,0,-2) is returned.
        currentDragOffset = (currentWorld - dragStartWorldPosition);
        return currentDragOffset + accumulatedDragOffset;
    }

    static Vector3 ScreenToWorld(Vector2 screenPosition) {
        // Casts the main camera's ray through the screen point onto the horizontal plane y = 0 and
        // returns the point at the distance Raycast reports.
        Plane dragPlane = new Plane(Vector3.up, Vector3.zero);
        Ray ray = Camera.main.ScreenPointToRay(screenPosition);
        float distance = 0;
        dragPlane.Raycast(ray, out distance);
        return ray.origin + ray.direction * distance;
    }


    public static bool isBackPressed() {

        // Read once: true at most once per Escape press, then false until Update sees the key
        // again.
        bool ret = backPressed;
        backPressed = false;
        return ret;
    }

}
