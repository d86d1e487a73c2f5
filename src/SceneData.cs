/*
 * Holds one scene entry parsed from JSON. Text fields default to empty. Numeric fields are read as
 * strings with a default of "0" and then parsed.
 */
using LitJson;
using UnityEngine;

public class SceneData : WData {
	public string code;
	public string name;
	public string configPointCode;
	public string sceneIconUrl;
	public string resourceCode;
	public string resourceSize;
	public int isNeedPay;
	public float price;
	public int orderIndex;

	public override void ParseJson(JsonData jdata)
	{
        code = jdata.GetValue("code", "");
		name = jdata.GetValue("name", "");
		configPointCode = jdata.GetValue("configPointCode", "");
		sceneIconUrl = jdata.GetValue("sceneIconUrl", "");
		resourceCode = jdata.GetValue("resourceCode", "");
		resourceSize = jdata.GetValue("resourceSize", "0");
		// int.Parse and float.Parse throw on text that is not a number; float.Parse also follows
		// the current culture's decimal separator.
		isNeedPay = int.Parse(jdata.GetValue ("isNeedPay", "0"));
		price = float.Parse(jdata.GetValue ("price", "0"));
		orderIndex = int.Parse(jdata.GetValue ("orderIndex", "0"));
	}
}
