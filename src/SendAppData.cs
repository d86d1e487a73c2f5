using System.Collections.Generic;

public class SendAppData
{	
	public string title;
	/// <summary>
	/// Holds the asset ID.
	/// </summary>
	public string code;	//assetID
	public int currentPosition;//当前进度
	public string movieSource;
	public string currentQuality;//当前清晰度
	public int playTime = 0;//播放时长
	public bool isDrama;//是否是剧本剧
	public string currentNode;//当前交互剧本ID
	/// <summary>
	/// Controls which app a second back press returns to.
	/// </summary>
	public bool returnAppType;//控制第二次返回从哪个app回去
	public List<string> nodeTrack;//播放轨迹
	public bool isKickOut;
}
