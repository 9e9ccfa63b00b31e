/*
 * Posts one statistics event carrying the platform, store, device id, escaped event name and game
 * name; the started request is kept in toPost and not read afterwards.
 */
using UnityEngine;

public class SendStatistics {

	static WWW toPost;
	
	public static void send(string str){
		WWWForm form=new WWWForm();
		form.AddField("platform", "Android");
		form.AddField("store", MainScript.STORE);
		form.AddField("identifier", SystemInfo.deviceUniqueIdentifier);
		form.AddField("scene_item",WWW.EscapeURL(str));
		form.AddField("game", WWW.EscapeURL(MainScript.APP_NAME));
		
		toPost = new WWW("http://stats.example/games/htr/statistics.php",form);
	}
}
