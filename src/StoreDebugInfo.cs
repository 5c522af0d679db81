/*
 * Uploads the current inventory to the debug server. The action, a user name tagged with the
 * unlocked stage count, an MD5-based token and fixed device fields go in the query string, and the
 * Base64 inventory goes in the "inv" form field. A successful reply is parsed as CML and passed to
 * the callback, while errors are only logged.
 */
using System.Collections;
using UnityEngine;

public class StoreDebugInfo : MonoBehaviour
{
	public static string USERNAME { get { return PlayerPrefs.GetString("tester", System.Environment.UserName); } }

	static public string security_string = "<security-key>";

	void PrintResults( MBS.CML data)
	{
		Debug.LogWarning(data.ToString(true));
	}

	public void SendInventory()
	{
		StartCoroutine(SendInventoryToServer("SaveState", PrintResults));
	}
		
	static public IEnumerator SendInventoryToServer( string action, System.Action<MBS.CML> response)
	{
		string server_params = string.Format("action={0}", action);
		string data = MBS.Encoder.MD5(server_params);
		string token = MBS.Encoder.MD5(StoreDebugInfo.security_string) + data;
		string device_type = "Android";
		string system_version = "1";

		// Stage count is padded to three digits, so a tester at stage 7 sends "name-Level-007".
		string username =  USERNAME + "-Level-" + Inventory.StagesUnlocked.ToString("000");
		string Inv = MBS.Encoder.Base64Encode(Inventory.inventory.ToString(true));
		
		

		string URL = DB.GAMEDATA[0].DebugURL +
			"?" + server_params +
			"&uname=" + username+ 
			"&data=" + data+ 
			"&token=" + token+ 
			"&device=" + device_type+ 
			"&os=" + system_version;
	
		WWWForm f = new WWWForm();

		f.AddField("inv", Inv);

		WWW w = new WWW(URL, f);
		
		yield return w;
		
		if (w.error != null) {
			Debug.Log(w.error);
		}else{
			Debug.Log(w.text);

			string text = w.text;
			// Everything from the first "<br />" onward is logged separately and cut off so only
			// the text before it is parsed.
			int pos = text.IndexOf("<br />");
			if( pos >= 0 )
			{
				string error1 = text.Substring(pos);
				text = text.Remove(pos);
				Debug.Log(error1);
			}

			// The callback may be null and is never called when the request reports an error.
			if( null != response )
			{
				MBS.CML res = new MBS.CML(string.Empty);
				res.ParseFile( text );
				response( res );
			}
		}
	}
}
