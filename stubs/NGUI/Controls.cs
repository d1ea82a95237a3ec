// Stand-in for NGUI: UIButtonColor, UIButton, UIInput and UIForwardEvents (button states, text input, event forwarding switches).
using UnityEngine;

/// <summary>Keeps the button's state: normal, hover, pressed or disabled.</summary>
public class UIButtonColor : MonoBehaviour
{
    public enum State { Normal, Hover, Pressed, Disabled }

    protected bool mInitDone = false;
    protected State mState = State.Normal;

    public State state { get { return mState; } set { SetState(value, false); } }
    public virtual bool isEnabled { get { return enabled; } set { enabled = value; } }

    protected virtual void Awake()
    {
        if (!mInitDone) OnInit();
    }

    protected virtual void OnInit()
    {
        mInitDone = true;
    }

    protected virtual void OnEnable()
    {
        if (mInitDone) OnHover(UICamera.hoveredObject == gameObject);
    }

    protected virtual void OnDisable()
    {
        if (mInitDone) SetState(State.Normal, true);
    }

    protected virtual void OnHover(bool isOver)
    {
        if (isEnabled) SetState(isOver ? State.Hover : State.Normal, false);
    }

    protected virtual void OnPress(bool isPressed)
    {
        if (isEnabled) SetState(isPressed ? State.Pressed : UICamera.hoveredObject == gameObject ? State.Hover : State.Normal, false);
    }

    public void SetState(State state, bool instant)
    {
        if (!mInitDone) OnInit();
        mState = state;
    }
}

/// <summary>A button is enabled while the behaviour and its collider (if any) are.</summary>
public class UIButton : UIButtonColor
{
    public override bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider c = collider;
            return c == null || c.enabled;
        }
        set
        {
            Collider c = collider;
            if (c != null) c.enabled = value;
            else enabled = value;
            SetState(value ? State.Normal : State.Disabled, false);
        }
    }

    protected override void OnEnable()
    {
        if (isEnabled) base.OnEnable();
        else SetState(State.Disabled, true);
    }
}

/// <summary>A changed value goes to the label, if any, and sends OnInputChanged(this) to the object.</summary>
public class UIInput : MonoBehaviour
{
    public UILabel label;
    [SerializeField] private string mValue = "";

    public string value
    {
        get { return mValue; }
        set
        {
            value = value ?? "";
            if (value == mValue) return;
            mValue = value;
            if (label != null) label.text = value;
            gameObject.SendMessage("OnInputChanged", this, SendMessageOptions.DontRequireReceiver);
        }
    }
}

/// <summary>The target and the per-message switches; subclasses do the forwarding.</summary>
public class UIForwardEvents : MonoBehaviour
{
    public GameObject target;
    public bool onHover = false;
    public bool onPress = false;
    public bool onClick = false;
    public bool onDoubleClick = false;
    public bool onSelect = false;
    public bool onDrag = false;
    public bool onDrop = false;
    public bool onInput = false;
    public bool onScroll = false;
}
