/*
 * Singleton scene manager for interactive movies. Awake maps a window name to its GameObject for
 * throttled visibility changes. Start resets the interaction flags and loads the interactive
 * script when the current video is an interactive show. The script comes from stored drama info,
 * resuming at the saved node, or else from an HTTP request starting at the start node.
 * InitDramaData then records the video id, sets the tip time from the node and overwrites the
 * video length with the script duration.
 */
using System.Collections;

using LitJson;

using UnityEngine;

using Mivetix.Seldador;

public class guiRootManager:Singleton<guiRootManager>
{
	public GameObject InteractionGame;
	public CinemaInteractData mCinemaInteraData;
	Hashtable mHt=new Hashtable();
	Hashtable mHashtable=new Hashtable();
	void Awake()
	{

		// SetWindowVisiable can only toggle names registered here.
		mHt.Add("InteractWindow",InteractionGame);
	}
	void Start(){
		MovieMgr.Instance.IsSelectInteract = false;
		MovieMgr.Instance.mActiveTime = 500;
		if(MovieMgr.Instance.CurrentUserData.CurrentVideoDetail.IsInteractShow)//判断是否显示互动电影
		{
			Singleton<guiRootManager>.Instance.GetInteractShowData();
		}
	}

   void OnDestroy()
	{
		Object.Destroy(gameObject);
	}



	public   void SetWindowVisiable(string name,bool IsVisiable)
    {
	   // A call on any other frame is dropped, not queued: frame 18 acts, frame 19 returns.
	   if(UnityEngine.Time.frameCount%9!=0)//  每9帧调用一次。
	   {
		   return;
	   }
	   if(mHt.ContainsKey(name))
	   {
		   if(((UnityEngine.GameObject)mHt[name]).activeSelf!=IsVisiable)
		   {
			   Debug.Log("IsVisiable = "+IsVisiable);
			   ((UnityEngine.GameObject)mHt[name]).SetActive(IsVisiable);
		   }

	   }
    }

	/// <summary>
	/// 获取互动剧剧本数据
	/// </summary>
	public void GetInteractShowData()
	{
		var code = MovieMgr.Instance.CurrentUserData.CurrentVideoDetail.Id;
		long assetId = 123;
		// mHashtable holds the ids whose script InitDramaData has stored, so a repeat call for the
		// same video returns early.
		if(mHashtable.ContainsKey(code))
		{
			return;
		}
		if(MovieMgr.Instance.CurrentPlaySetting.mDramInfo!=null)
		{
			Debug.Log("MovieMgr.Instance.CurrentPlaySetting.mDramInfo.info=" +MovieMgr.Instance.CurrentPlaySetting.mDramInfo.info);
			mCinemaInteraData = JsonMapper.ToObject<CinemaInteractData>(MovieMgr.Instance.CurrentPlaySetting.mDramInfo.info);
			CinemaInteractManager.cCode=MovieMgr.Instance.CurrentPlaySetting.mDramInfo.currentNode;
			CinemaInteractManager.parentCode=MovieMgr.Instance.CurrentPlaySetting.mDramInfo.nodeTrack;
			// nodeTrack must hold at least one entry; its last entry is removed from the parent
			// chain.
			CinemaInteractManager.parentCode.RemoveAt(CinemaInteractManager.parentCode.Count-1);
			var node = GetNodeByCode(MovieMgr.Instance.CurrentPlaySetting.mDramInfo.currentNode);

			InitDramaData(code,MovieMgr.Instance.CurrentPlaySetting.mDramInfo.info,node);

		}else{
			SmurfsHttpInterface.Instance.GetInteractSceneData(assetId,code,(js)=>{
				var json = js.ToJson();
				mCinemaInteraData = JsonMapper.ToObject<CinemaInteractData>(json);
				InitDramaData(code,json,mCinemaInteraData.data.startNode);
			});

		}
	}

	void InitDramaData(string code,string text,NODES node)
	{
		mHashtable.Add(code,text);

		MovieMgr.Instance.IsSelectInteract = false;
		// node must be non-null here.
		if(node.tipTime!=null)
		{
			// Integer division: a tipTime of "1234" gives 123.
			MovieMgr.Instance.mActiveTime = long.Parse(node.tipTime)/10;
		}

		Debug.LogError("MovieMgr.Instance.mActiveTime = "+MovieMgr.Instance.mActiveTime);
		MovieMgr.Instance.CurrentUserData.CurrentVideoDetail.Length=mCinemaInteraData.data.duration.ToString();
	}

	public NODES GetNodeByCode(string code)
	{
		NODES node = null;
		for(int i=0;i<mCinemaInteraData.data.nodes.Count;i++)
		{
			if(mCinemaInteraData.data.nodes[i].code == code)
			{
				node = mCinemaInteraData.data.nodes[i];
				break;
			}
		}
		// Checked after the list, so the start node wins over a list entry with the same code. The
		// result is null when neither matches.
		if(mCinemaInteraData.data.startNode.code == code)
		{
			node = mCinemaInteraData.data.startNode;
		}
		return node;
	}
}
