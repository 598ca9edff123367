/*
 * Shows a number in a TextMeshPro label and animates it toward each newly assigned Value. The
 * first assignment writes the label at once; later assignments that differ start a one-second
 * LeanTween from the previous value to the new one, calling updatelabel on each step.
 */
using UnityEngine;

public class labelCounter : MonoBehaviour {
	
    private bool Started = false;
    public string StringFormat;
    float _oldvalue;
    float _value;
    public TMPro.TextMeshPro label;
    public float Value {
        set
        {
            // The tween start is the last value set, not the number shown on screen; if a set
            // arrives mid-count, the new count starts from the previous target.
            _oldvalue = _value;
            _value = value;
            
            if (!Started)
            {
                Started = true;
                updatelabel(_value);
            }
            else
            if (_oldvalue != _value)
            {
                LeanTween.value(gameObject,
                                  updatelabel,
                                 _oldvalue,
                                 _value,
                                 1).setEase(LeanTweenType.easeInSine);
            }

            
        }
    }
   
    
    void updatelabel(float _value)
    {
        if (StringFormat!=string.Empty)
        {
            label.text = string.Format(StringFormat, _value);
        }
        else
        {
            // With no format the value is rounded up, so 2.1 shows as 3.
            label.text = Mathf.CeilToInt(_value).ToString();   
        }
    }
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

	}
	
}
