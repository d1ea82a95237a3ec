/*
 * Relays NGUI input messages that reach this object both to a target GameObject and to C# events.
 * NGUI sends each message by name, and that is how the private handlers are reached. Each handler
 * first forwards the message with SendMessage when its inherited flag is on and target is set. It
 * then raises its own event if anything has subscribed. The two outputs are independent, so the
 * events still fire when forwarding is off or target is null.
 */
using System;
using UnityEngine;

public class NGUIEventProxy : UIForwardEvents
{
    #region Public

    /// <summary>
    /// Flags for the two messages that the inherited forwarding options don't cover; they gate
    /// forwarding of OnTooltip and OnKey to target, not the events.
    /// </summary>
    public bool onTooltip;
    public bool onKey;

    #endregion

    #region Public Events

    /// <summary>
    /// Each event is raised after the optional forward, with the same argument NGUI passed in;
    /// nothing here clears subscribers, so listeners must unsubscribe themselves.
    /// </summary>
    public event Action<bool> OnHoverEvent;
    public event Action<bool> OnPressEvent;
    public event Action OnClickEvent;
    public event Action OnDoubleClickEvent;
    public event Action<bool> OnSelectEvent;
    public event Action<Vector2> OnDragEvent;
    public event Action<GameObject> OnDropEvent;
    public event Action<string> OnInputEvent;
    public event Action<bool> OnTooltipEvent;
    public event Action<float> OnScrollEvent;
    public event Action<KeyCode> OnKeyEvent;

    #endregion

    #region Private Events

    /// <summary>
    /// DontRequireReceiver stops SendMessage from logging an error when nothing on target has the
    /// method, and the null check avoids invoking an event that has no subscribers.
    /// </summary>
    private void OnHover(bool isOver)
    {
        if (onHover && target != null)
            target.SendMessage("OnHover", isOver, SendMessageOptions.DontRequireReceiver);

        if (OnHoverEvent != null)
            OnHoverEvent(isOver);
    }

    private void OnPress(bool pressed)
    {
        if (onPress && target != null)
            target.SendMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver);

        if (OnPressEvent != null)
            OnPressEvent(pressed);
    }

    /// <summary>
    /// Click messages carry no argument, so the SendMessage overload without a value is used.
    /// </summary>
    private void OnClick()
    {
        if (onClick && target != null)
            target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);

        if (OnClickEvent != null)
            OnClickEvent();
    }

    private void OnDoubleClick()
    {
        if (onDoubleClick && target != null)
            target.SendMessage("OnDoubleClick", SendMessageOptions.DontRequireReceiver);

        if (OnDoubleClickEvent != null)
            OnDoubleClickEvent();
    }

    private void OnSelect(bool selected)
    {
        if (onSelect && target != null)
            target.SendMessage("OnSelect", selected, SendMessageOptions.DontRequireReceiver);

        if (OnSelectEvent != null)
            OnSelectEvent(selected);
    }

    private void OnDrag(Vector2 delta)
    {
        if (onDrag && target != null)
            target.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);

        if (OnDragEvent != null)
            OnDragEvent(delta);
    }

    private void OnDrop(GameObject go)
    {
        if (onDrop && target != null)
            target.SendMessage("OnDrop", go, SendMessageOptions.DontRequireReceiver);

        if (OnDropEvent != null)
            OnDropEvent(go);
    }

    private void OnInput(string text)
    {
        if (onInput && target != null)
            target.SendMessage("OnInput", text, SendMessageOptions.DontRequireReceiver);

        if (OnInputEvent != null)
            OnInputEvent(text);
    }

    private void OnTooltip(bool show)
    {
        if (onTooltip && target != null)
            target.SendMessage("OnTooltip", show, SendMessageOptions.DontRequireReceiver);

        if (OnTooltipEvent != null)
            OnTooltipEvent(show);
    }

    private void OnScroll(float delta)
    {
        if (onScroll && target != null)
            target.SendMessage("OnScroll", delta, SendMessageOptions.DontRequireReceiver);

        if (OnScrollEvent != null)
            OnScrollEvent(delta);
    }

    private void OnKey(KeyCode key)
    {
        if (onKey && target != null)
            target.SendMessage("OnKey", key, SendMessageOptions.DontRequireReceiver);

        if (OnKeyEvent != null)
            OnKeyEvent(key);
    }

    #endregion
}
