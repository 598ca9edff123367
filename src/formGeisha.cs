/*
 * Shows a text message dialog and runs an optional callback when it is hidden. Show stores the
 * callback, sets the text, resets the village's tick counter and opens the dialog, and OnDisable
 * fires the callback.
 */
using System;
using UnityEngine;

public class formGeisha : MonoBehaviour
{
    // Variables
    public Action OnHide;
    public TMPro.TextMeshPro TextLabel;

    void Awake()
    {
        
    }

    // Use this for initialization
    void Start()
    {        
        
    }

    void Update()
    {
        
    }

    public bool isVisible()
    {
        return this.gameObject.activeSelf;
    }

    public void OnDisable()
    {
        if (OnHide != null)
            OnHide();
    }

    public void Show(string _text, Action _OnHide = null)
    {
        // Replaces any earlier callback, so calling Show without one clears it.
        OnHide = _OnHide;
        TextLabel.text = _text;
        Village.instance.formGeishaSamuraiTickCount = 0;
        Utils.ShowDialog(this.gameObject, 0.5f);
    }
}
