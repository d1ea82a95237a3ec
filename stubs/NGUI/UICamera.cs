// Stand-in for NGUI: UICamera, which watches the screen size and turns mouse and touch input into NGUI's messages
// (OnHover, OnPress, OnClick, OnDrag, OnSelect, OnScroll) sent to the nearest collider under the pointer.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public enum ControlScheme { Mouse, Touch, Controller }
    public delegate void OnScreenResize();

    /// <summary>Raised when the screen's size differs from the last frame's.</summary>
    public static OnScreenResize onScreenResize;
    public static ControlScheme currentScheme = ControlScheme.Mouse;
    public static GameObject selectedObject;
    public static GameObject hoveredObject;

    /// <summary>Clicks move the pointer no further than this (pixels) between press and release.</summary>
    public float clickThreshold = 10f;

    static int sWidth, sHeight, sFrame = -1;
    static GameObject sPressed;
    static Vector3 sLastPos;
    static float sTravel;
    static bool sHeld;

    void Awake()
    {
        sWidth = Screen.width;
        sHeight = Screen.height;
        sPressed = null;
        sHeld = false;
        sFrame = -1;
    }

    void Update()
    {
        if (sFrame == Time.frameCount) return;
        sFrame = Time.frameCount;

        if (Screen.width != sWidth || Screen.height != sHeight)
        {
            sWidth = Screen.width;
            sHeight = Screen.height;
            if (onScreenResize != null) onScreenResize();
        }

        if (Input.touchCount > 0)
        {
            // Only the first touch is followed here, whereas NGUI's UICamera sends events for each
            // active touch.
            Touch touch = Input.touches[0];
            currentScheme = ControlScheme.Touch;
            bool began = touch.phase == TouchPhase.Began, ended = touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
            Pointer(touch.position, began || (!ended && sHeld), ended, false);
            return;
        }

        Vector3 pos = Input.mousePosition;
        // Only the left mouse button is read in this stub; NGUI's UICamera also sends events for
        // the right and middle buttons.
        bool held = Input.GetMouseButton(0);
        if (held || Input.GetMouseButtonUp(0) || pos != sLastPos) currentScheme = ControlScheme.Mouse;
        if (currentScheme != ControlScheme.Mouse) return;
        Pointer(pos, held, Input.GetMouseButtonUp(0) || (sHeld && !held), true);

        float scroll = Input.GetAxis("Mouse ScrollWheel");
        if (scroll != 0f && hoveredObject != null) hoveredObject.SendMessage("OnScroll", scroll, SendMessageOptions.DontRequireReceiver);
    }

    void Pointer(Vector3 pos, bool held, bool released, bool hover)
    {
        GameObject hit = Raycast(pos);
        if (hover && hit != hoveredObject)
        {
            if (hoveredObject != null) hoveredObject.SendMessage("OnHover", false, SendMessageOptions.DontRequireReceiver);
            hoveredObject = hit;
            if (hit != null) hit.SendMessage("OnHover", true, SendMessageOptions.DontRequireReceiver);
        }

        if (held && !sHeld || released && !sHeld)
        {
            sPressed = hit;
            sTravel = 0f;
            sLastPos = pos;
            if (selectedObject != hit)
            {
                if (selectedObject != null) selectedObject.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
                selectedObject = hit;
                if (hit != null) hit.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
            }
            if (hit != null) hit.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        }
        else if (held && sPressed != null && pos != sLastPos)
        {
            Vector2 delta = new Vector2(pos.x - sLastPos.x, pos.y - sLastPos.y);
            sTravel += delta.magnitude;
            sPressed.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
        }
        sLastPos = pos;

        if (released)
        {
            GameObject pressed = sPressed;
            sPressed = null;
            sHeld = false;
            if (pressed != null)
            {
                pressed.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
                if (pressed == hit && sTravel <= clickThreshold) pressed.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            }
            return;
        }
        sHeld = held;
    }

    /// <summary>The nearest collider under the point, through the enabled UI cameras from the highest depth down.</summary>
    static GameObject Raycast(Vector3 screenPos)
    {
        Camera best = null;
        GameObject found = null;
        foreach (GameObject go in EngineHost.Objects)
        {
            UICamera ui = go.GetComponent<UICamera>();
            Camera cam = go.GetComponent<Camera>();
            if (ui == null || cam == null || !ui.enabled || !cam.enabled || !go.activeInHierarchy) continue;
            if (best != null && cam.depth <= best.depth) continue;
            float nearest = float.MaxValue;
            GameObject hitObject = null;
            // Hits are ranked by distance alone here, while NGUI's UICamera orders hits on UI
            // widgets by widget depth.
            foreach (RaycastHit h in Physics.RaycastAll(cam.ScreenPointToRay(screenPos), float.PositiveInfinity, cam.cullingMask))
            {
                if (h.distance < nearest && h.collider.enabled) { nearest = h.distance; hitObject = h.collider.gameObject; }
            }
            if (hitObject != null) { best = cam; found = hitObject; }
        }
        return found;
    }
}
