// Stand-in for EZ GUI's UIRadioBtn: radio buttons with the same parent form a group; turning one
// on turns the others off. OnPress is what pressing it does (the host's `send OBJECT OnPress`):
// it turns on and calls methodToInvoke on scriptWithMethodToInvoke.
using System.Reflection;
using UnityEngine;

public class UIRadioBtn : MonoBehaviour
{
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";

	private bool radioValue;

	public bool Value
	{
		get { return radioValue; }
		set
		{
			radioValue = value;
			if (value && transform.parent != null)
			{
				Transform group = transform.parent;
				for (int i = 0; i < group.GetChildCount(); i++)
				{
					UIRadioBtn other = group.GetChild(i).GetComponent<UIRadioBtn>();
					if (other != null && other != this)
						other.radioValue = false;
				}
			}
		}
	}

	public void OnPress()
	{
		Value = true;
		if (scriptWithMethodToInvoke == null || string.IsNullOrEmpty(methodToInvoke))
			return;
		for (System.Type t = scriptWithMethodToInvoke.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo method = t.GetMethod(methodToInvoke,
				BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly,
				null, System.Type.EmptyTypes, null);
			if (method != null)
			{
				method.Invoke(scriptWithMethodToInvoke, null);
				return;
			}
		}
	}
}
