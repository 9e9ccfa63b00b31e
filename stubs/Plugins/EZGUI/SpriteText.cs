// Stand-in for EZ GUI's SpriteText (a text label drawn from a font atlas): it only keeps the text,
// colour and character size the game sets, for the host to show.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
	public float characterSize = 1;

	public string Text
	{
		get { return text; }
		set { text = value; }
	}

	public void SetColor(Color c)
	{
		color = c;
	}
}
