/*
 * Calling downButton sends a request through the SmurfsHttpInterface singleton and logs the JSON
 * reply: the data field when code is "200", otherwise the msg field as an error.
 */
using LitJson;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class Test : MonoBehaviour {
	void Start () {
	}

	public void downButton(){
		Mivetix.Seldador.SmurfsHttpInterface.Instance.GetRentevioCoin (
		   "74153131",
		success,
		fail);

	}
	void success(JsonData jsondate){
		Debug.Log("Get MivetixCoin value response： "+jsondate.ToJson()+"");

		string hhh = jsondate ["code"].ToString();
		if (hhh == "200") {
			string str = jsondate ["data"].ToString ();
			Debug.Log ("Get MivetixCoin value successfully:"+str);

		} else {

			Debug.LogError ("获取WhaleyCoin失败！" + jsondate ["msg"].ToString ());
			string alert = Regex.Unescape (jsondate ["msg"].ToString ());
		}
	}

	/// <summary>
	/// Logs the whole failure payload as JSON.
	/// </summary>
	void fail(JsonData s){
		Debug.Log ("失败了："+s.ToJson());
	}
}
