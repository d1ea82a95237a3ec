// Stand-in for NGUI: UIButtonColor, UIButton, UIInput and UIForwardEvents (button states, text input, event forwarding switches).
using UnityEngine;

/// <summary>Tints the tween target's widget for each state, fading over duration unless instant.</summary>
public class UIButtonColor : MonoBehaviour
{
    public enum State { Normal, Hover, Pressed, Disabled }

    public GameObject tweenTarget;
    public Color hover = new Color(0.9f, 0.9f, 0.9f, 1f);
    public Color pressed = new Color(0.7f, 0.7f, 0.7f, 1f);
    public Color disabledColor = Color.grey;
    public float duration = 0.2f;

    protected bool mInitDone = false;
    protected State mState = State.Normal;
    protected Color mDefaultColor = Color.white;
    private UIWidget mWidget;
    private Color mFrom, mTo;
    private float mFade = 1f;

    public State state { get { return mState; } set { SetState(value, false); } }
    public virtual bool isEnabled { get { return enabled; } set { enabled = value; } }

    protected virtual void Awake()
    {
        if (!mInitDone) OnInit();
    }

    protected virtual void OnInit()
    {
        mInitDone = true;
        if (tweenTarget == null) tweenTarget = gameObject;
        mWidget = tweenTarget.GetComponent<UIWidget>();
        if (mWidget != null) mDefaultColor = mWidget.color;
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
        if (mWidget == null) return;
        mFrom = mWidget.color;
        mTo = state == State.Hover ? hover : state == State.Pressed ? pressed : state == State.Disabled ? disabledColor : mDefaultColor;
        mFade = instant || duration <= 0f ? 1f : 0f;
        if (mFade >= 1f) mWidget.color = mTo;
    }

    protected virtual void Update()
    {
        if (mFade >= 1f || mWidget == null) return;
        mFade = Mathf.Min(1f, mFade + Time.deltaTime / duration);
        mWidget.color = Color.Lerp(mFrom, mTo, mFade);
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
    public bool onScroll = false;
}
