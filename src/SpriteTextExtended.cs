using UnityEngine;

/// <summary>
/// Shows the contest rules one page at a time, chosen by page.
/// </summary>
public class SpriteTextExtended : SpriteText {

	private string TextComplete="SHARE TRACK CONTEST\n\nHow to Participate?\nIt is very easy to participate in this great contest.\n1.\tSubmit your track and leave a valid email address at the end of this agreement (This is how we will contact the winner);\n2.\tFollow us on Facebook and Twitter;\nThe contest will remain open every week (always starting on Monday).\nThe HTR/GalbeLor Team will pre-approve 10 tracks and the community will choose the winner from those 10 tracks.\n\nPRIZE\nEvery week (starting on Monday) there will be one winner who will receive a Pack With 2.0000.0000 coins and your track will be featured as Track of the week in the game!\n\nWINNER\nThe winner will be announced on our Facebook, Twitter and Blog. We will also contact the winner by email, so make sure you are using a correct email address.\nRGBA(1,0,0,1)We wish the best of luck to everyone!";
	public int page=0;
	
	// Update is called once per frame
	void Update () {
		// The four ranges run back to back: 0-219, 219-435, 435-614 and 614 to the end. Editing the text
		// means recomputing them, or Substring throws. Any page outside 0-3 leaves the text as it
		// is.
		switch(page)
		{
			case 0:
				this.Text = TextComplete.Substring(0,219);
				break;
			case 1:
				this.Text = TextComplete.Substring(219,216);
				break;
			case 2:
				this.Text = TextComplete.Substring(435,179);
				break;
			case 3:
				this.Text = TextComplete.Substring(614);
				break;	
		
		}
	}
}
