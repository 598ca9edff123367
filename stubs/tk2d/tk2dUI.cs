// Stand-in for 2D Toolkit's UI (tk2dUI...): buttons, toggles, groups, text input, progress bar,
// scrollbar and the UI manager. The start program presses items as a mouse would; an item raises
// its events and sends its message to its target object, as set in the editor.
using System;
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class tk2dUIItem : MonoBehaviour
{
    public event Action OnClick, OnHoverOver, OnHoverOut;
    public event Action<tk2dUIItem> OnDownUIItem, OnReleaseUIItem;
    public GameObject sendMessageTarget;
    public string SendMessageOnReleaseMethodName = "", SendMessageOnClickMethodName = "";

    void Send(string method)
    {
        if (sendMessageTarget != null && !string.IsNullOrEmpty(method)) sendMessageTarget.SendMessage(method, this);
    }
    /// <summary>A press and release over the item, as a mouse click gives it.</summary>
    public void SimulateClick()
    {
        // A disabled UI camera casts no rays, so no item of its scene is pressed.
        if (tk2dUICamera.Current && !tk2dUICamera.Current.enabled) return;
        OnDownUIItem?.Invoke(this);
        OnReleaseUIItem?.Invoke(this); Send(SendMessageOnReleaseMethodName);
        OnClick?.Invoke(); Send(SendMessageOnClickMethodName);
    }
    public void SimulateHover(bool over)
    {
        if (over) OnHoverOver?.Invoke(); else OnHoverOut?.Invoke();
    }
}

public class tk2dUIBaseItemControl : MonoBehaviour
{
    public tk2dUIItem uiItem => GetComponent<tk2dUIItem>();
    public GameObject sendMessageTarget;
    public static void ChangeGameObjectActiveStateWithNullCheck(GameObject go, bool state)
    {
        if (go != null && go.activeSelf != state) go.SetActive(state);
    }
    protected void DoSendMessage(string methodName, object param)
    {
        if (sendMessageTarget != null && !string.IsNullOrEmpty(methodName)) sendMessageTarget.SendMessage(methodName, param);
    }
}

public class tk2dUIHoverItem : tk2dUIBaseItemControl { }

public class tk2dUIToggleButton : tk2dUIBaseItemControl
{
    public event Action<tk2dUIToggleButton> OnToggle;
    [SerializeField] bool isOn;
    internal bool inGroup;
    public bool IsOn
    {
        get => isOn;
        set
        {
            if (isOn == value) return;
            isOn = value;
            OnToggle?.Invoke(this);
        }
    }
    void OnEnable() { if (uiItem) uiItem.OnClick += ButtonClick; }
    void OnDisable() { if (uiItem) uiItem.OnClick -= ButtonClick; }
    void ButtonClick() { if (!inGroup || !isOn) IsOn = !isOn; }
}

public class tk2dUIToggleControl : tk2dUIToggleButton { }

/// <summary>Radio group: turning one button on turns the others off and changes SelectedIndex.</summary>
public class tk2dUIToggleButtonGroup : MonoBehaviour
{
    [SerializeField] tk2dUIToggleButton[] toggleBtns = new tk2dUIToggleButton[0];
    public GameObject sendMessageTarget;
    public string SendMessageOnChangeMethodName = "";
    [SerializeField] int selectedIndex = -1;
    public event Action<tk2dUIToggleButtonGroup> OnChange;
    public tk2dUIToggleButton[] ToggleBtns { get => toggleBtns; set => toggleBtns = value; }
    public tk2dUIToggleButton SelectedToggleButton => selectedIndex >= 0 && selectedIndex < toggleBtns.Length ? toggleBtns[selectedIndex] : null;
    bool setting;

    void Awake()
    {
        foreach (var b in toggleBtns) { b.inGroup = true; b.OnToggle += Toggled; }
        Apply();
    }
    public int SelectedIndex
    {
        get => selectedIndex;
        set
        {
            if (selectedIndex == value) return;
            selectedIndex = value;
            Apply();
            OnChange?.Invoke(this);
            if (sendMessageTarget != null && !string.IsNullOrEmpty(SendMessageOnChangeMethodName)) sendMessageTarget.SendMessage(SendMessageOnChangeMethodName, this);
        }
    }
    void Apply()
    {
        setting = true;
        for (int i = 0; i < toggleBtns.Length; i++) toggleBtns[i].IsOn = i == selectedIndex;
        setting = false;
    }
    void Toggled(tk2dUIToggleButton b)
    {
        if (setting || !b.IsOn) return;
        SelectedIndex = Array.IndexOf(toggleBtns, b);
    }
}

public class tk2dUITextInput : MonoBehaviour
{
    public GameObject sendMessageTarget;
    public string SendMessageOnTextChangeMethodName = "";
    public int maxCharacterLength = 30;
    public bool IsFocus { get; private set; }
    [SerializeField] string text = "";
    public string Text
    {
        get => text;
        set
        {
            value = value ?? "";
            if (value.Length > maxCharacterLength) value = value.Substring(0, maxCharacterLength);
            if (text == value) return;
            text = value;
            if (sendMessageTarget != null && !string.IsNullOrEmpty(SendMessageOnTextChangeMethodName)) sendMessageTarget.SendMessage(SendMessageOnTextChangeMethodName, this);
        }
    }
    public void SetFocus() { IsFocus = true; }
    /// <summary>Keys typed while the field has focus.</summary>
    public void Type(string keys)
    {
        foreach (var c in keys) Text = c == '\b' ? (text.Length > 0 ? text.Substring(0, text.Length - 1) : text) : text + c;
    }
}

public class tk2dUIProgressBar : MonoBehaviour
{
    public tk2dClippedSprite clippedSpriteBar;
    float percent;
    public float Value
    {
        get => percent;
        set
        {
            percent = Mathf.Clamp01(value);
            if (clippedSpriteBar != null) clippedSpriteBar.ClipRect = new Rect(0, 0, percent, 1);
        }
    }
}

public class tk2dUIScrollbar : MonoBehaviour
{
    public event Action<tk2dUIScrollbar> OnScroll;
    float percent;
    public float Value
    {
        get => percent;
        set
        {
            value = Mathf.Clamp01(value);
            if (percent == value) return;
            percent = value;
            OnScroll?.Invoke(this);
        }
    }
}

/// <summary>Takes the UI's input; while disabled no item can be pressed.</summary>
public class tk2dUIManager : MonoBehaviour
{
    public static tk2dUIManager Instance { get; private set; }
    void Awake() { Instance = this; }
}

/// <summary>A camera that passes UI input to the items under it while enabled.</summary>
public class tk2dUICamera : MonoBehaviour
{
    public static tk2dUICamera Current { get; private set; }
    void Awake() { Current = this; }
}
