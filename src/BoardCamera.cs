/*
 * Pans and zooms a 2D Toolkit camera from EasyTouch two-finger gestures. OnEnable subscribes the
 * pinch, swipe and drag handlers and OnDisable removes the same ones, so they run only while the
 * component is enabled. Pans move by fixed steps clamped to the bound fields, and zoom may
 * overshoot its range by 0.2 during a pinch. Update eases that overshoot back once no finger
 * touches the screen, and drifts a barely zoomed camera toward the origin.
 */
using UnityEngine;

public class BoardCamera:MonoBehaviour
{
    private tk2dCamera selectedCamera;
    public int DownBound = 130;
    public int LeftBound = -60;
    public int RightBound = 120;
    public int UpBound = -194;
    public float ZoomMax = 2f;
    public float ZoomMin = 1f;

    private void OnEnable()
    {
        EasyTouch.On_PinchIn += ZoomIn;
        EasyTouch.On_PinchOut += ZoomOut;
        EasyTouch.On_Swipe2Fingers += Swipe;
        EasyTouch.On_Drag2Fingers += Swipe;
        selectedCamera = gameObject.GetComponent<tk2dCamera>();
    }

    private void OnDisable()
    {
        EasyTouch.On_PinchIn -= ZoomIn;
        EasyTouch.On_PinchOut -= ZoomOut;
        EasyTouch.On_Swipe2Fingers -= Swipe;
        EasyTouch.On_Drag2Fingers -= Swipe;
    }

    private void Swipe(Gesture gesture)
    {
        // Each event moves a fixed 10 units against the swipe direction, because the vector is
        // normalized, so a long swipe pans no faster than a short one; z is pinned at -10.
        // Example: at x 115, a swipe of (-1, 0) gives 125, which is clamped to RightBound 120.
        selectedCamera.transform.position = new Vector3(selectedCamera.transform.position.x - gesture.swipeVector.normalized.x*10f,
                                                        selectedCamera.transform.position.y - gesture.swipeVector.normalized.y*10f, -10f);
        if (selectedCamera.transform.position.y < UpBound)
        {
            selectedCamera.transform.position = new Vector3(selectedCamera.transform.position.x, UpBound, -10f);
        }
        if (selectedCamera.transform.position.y > DownBound)
        {
            selectedCamera.transform.position = new Vector3(selectedCamera.transform.position.x, DownBound, -10f);
        }
        if (selectedCamera.transform.position.x < LeftBound)
        {
            selectedCamera.transform.position = new Vector3(LeftBound, selectedCamera.transform.position.y, -10f);
        }
        if (selectedCamera.transform.position.x > RightBound)
        {
            selectedCamera.transform.position = new Vector3(RightBound, selectedCamera.transform.position.y, -10f);
        }
    }

    private void ZoomOut(Gesture gesture)
    {
        // The pinch is scaled by 1/500, so a deltaPinch of 50 changes zoom by 0.1. The cap sits
        // 0.2 past ZoomMax so the zoom can overshoot before Update brings it back.
        selectedCamera.ZoomFactor += gesture.deltaPinch/500f;
        if (selectedCamera.ZoomFactor > ZoomMax + 0.2f)
        {
            selectedCamera.ZoomFactor = ZoomMax + 0.2f;
        }
    }

    private void ZoomIn(Gesture gesture)
    {
        selectedCamera.ZoomFactor -= gesture.deltaPinch/500f;
        if (selectedCamera.ZoomFactor < ZoomMin - 0.2f)
        {
            selectedCamera.ZoomFactor = ZoomMin - 0.2f;
        }
    }

    private void Update()
    {
        if (!selectedCamera)
        {
            selectedCamera = gameObject.GetComponent<tk2dCamera>();
        }
        // At zoom 1.1 or less, the camera lerps toward the world origin by a deltaTime fraction
        // each frame.
        if (selectedCamera.ZoomFactor <= 1.1f)
        {
            selectedCamera.transform.position = Vector3.Lerp(selectedCamera.transform.position, Vector3.zero, Time.deltaTime);
        }
        // Overshoot relaxes only with no touches, at 1 unit per second, and stops at the range's edge.
        // For example, 2.2 reaches ZoomMax 2 in about 0.2 seconds.
        if (Input.touchCount == 0)
        {
            if (selectedCamera.ZoomFactor > ZoomMax)
            {
                selectedCamera.ZoomFactor = Mathf.Clamp(selectedCamera.ZoomFactor - Time.deltaTime, ZoomMax, ZoomMax + 0.2f);
            }
            if (selectedCamera.ZoomFactor < ZoomMin)
            {
                selectedCamera.ZoomFactor = Mathf.Clamp(selectedCamera.ZoomFactor + Time.deltaTime, ZoomMin - 0.2f, ZoomMin);
            }
        }
    }
}
