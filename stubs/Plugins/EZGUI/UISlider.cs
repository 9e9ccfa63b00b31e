// Stand-in for EZ GUI's UISlider: a value from 0 to 1 (defaultValue until something sets it) and
// its knob, a UIButton on a child object.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public float defaultValue;

	private float sliderValue;
	private bool valueSet;
	private UIButton knob;

	public float Value
	{
		get { return valueSet ? sliderValue : Mathf.Clamp01(defaultValue); }
		set
		{
			sliderValue = Mathf.Clamp01(value);
			valueSet = true;
		}
	}

	public UIButton GetKnob()
	{
		if (knob == null)
		{
			UIButton[] buttons = gameObject.GetComponentsInChildren<UIButton>();
			if (buttons.Length > 0)
				knob = buttons[0];
			else
			{
				GameObject knobObject = new GameObject(name + " Knob");
				knobObject.transform.parent = transform;
				knob = knobObject.AddComponent<UIButton>();
			}
		}
		return knob;
	}
}
