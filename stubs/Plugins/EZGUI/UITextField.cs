// Stand-in for EZ GUI's UITextField: an input box; only the text typed in (the host's
// `type OBJECT TEXT` sets it).
using UnityEngine;

public class UITextField : MonoBehaviour
{
	public string text = "";

	public string Text
	{
		get { return text; }
		set { text = value; }
	}
}
