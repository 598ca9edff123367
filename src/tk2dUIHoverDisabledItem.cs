/*
 * Shows one of three child objects (out, over or disabled) based on the enabled flag and the hover
 * state. While the component is enabled, it listens to the tk2d UI item's hover-over and hover-out
 * events. Each real change of IsOver refreshes the children, raises OnToggleHover and sends the
 * configured message. Disabling also turns off the collider, so a disabled button gets no hover
 * events, and OnMouseEnter plays the hover sound only while enabled.
 */
using System ;
using UnityEngine;

/// <summary>
/// Wrapper class for setting a button's state based on a mouse's hover over the 
/// collider area.
/// Calls "OnToggleHover" method when the mouse hovers on or off the button.
/// </summary>
[AddComponentMenu("2D Toolkit/UI/tk2dUIHoverDisabledItem")]
public class tk2dUIHoverDisabledItem : tk2dUIBaseItemControl
{
    public GameObject outStateGO;
    public GameObject overStateGO;
    public GameObject disabledStateGO;

    /// <summary>
    /// Serialized so that the inspector value is the starting state applied in Start.
    /// </summary>
    [SerializeField]
    private bool _enabled = true;

    public string SendMessageOnToggleHoverMethodName = string.Empty;
    public event Action<tk2dUIHoverDisabledItem> OnToggleHover;

    public bool Enabled
    {
        get { return _enabled; }
        set
        {
            _enabled = value;
            // Need to update collider status accordingly
            // or else OnHover will not be triggered (this may not be a desired behavior, but anyway)
            GetComponent<Collider>().enabled = _enabled;
            SetState();
        }
    }

	public void OnMouseEnter()
	{
		if(Enabled)
		{
			SoundManager.PlaySFX(SoundManager.Load("sfx-mouse-hover"));
		}
	}
    private bool isOver = false;
    public bool IsOver
    {
        get { return isOver; }
        set
        {
            // Repeated hover events with the same value do nothing, so listeners and the message
            // fire once per change.
            if (isOver != value)
            {
                isOver = value;
                SetState();
                if (OnToggleHover != null)
                {
                    OnToggleHover(this);
                }

                DoSendMessage(SendMessageOnToggleHoverMethodName, this);
            }
        }
    }

    void Start()
    {
        SetState();
    }

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps a single handler pair per enable.
    /// </summary>
    void OnEnable()
    {
        if (uiItem)
        {
            uiItem.OnHoverOver += HoverOver;
            uiItem.OnHoverOut += HoverOut;
        }
    }

    void OnDisable()
    {
        if (uiItem)
        {
            uiItem.OnHoverOver -= HoverOver;
            uiItem.OnHoverOut -= HoverOut;
        }
    }

    void HoverOver()
    {
        IsOver = true;
    }
    
    void HoverOut()
    {
        IsOver = false;
    }

    public void SetState()
    {
        // Each combination turns on exactly one of the three objects; for example, enabled and not
        // hovered shows only outStateGO.
        ChangeGameObjectActiveStateWithNullCheck(overStateGO, Enabled && isOver);
        ChangeGameObjectActiveStateWithNullCheck(outStateGO, Enabled && !isOver);
        ChangeGameObjectActiveStateWithNullCheck(disabledStateGO, !Enabled);
    }
}
