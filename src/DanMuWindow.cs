/*
 * Shows scrolling comment messages on three lanes plus one top lane. Barrage data from the room
 * model becomes a DanmuMessage: its colour comes from the barrage type, and the viewer's own
 * messages are flagged and recoloured. Own messages go to the head of the main deque, admin sticky
 * messages go to the top queue, and the rest go to the end of the main deque. A coroutine started
 * in OnEnable places at most one message per queue each second, and only into a lane whose
 * previous object has turned far enough. Lane objects come from per-lane pools or are cloned from
 * templates, and each pool queue is handed to DanMuText.Reset. OnEnable subscribes to the live
 * room streams and OnDisable unsubscribes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.IO;
using System.Diagnostics;
using System;
using System.Collections.Generic;
using UIController;
using LitJson;
using RallaLia.Danmaku;

public class DanMuWindow : MonoBehaviour {
	/// <summary>
	/// Lane templates. Index 0–2 matches the m_Path keys and m_Vec entries, and Awake reads all
	/// three, so each must be assigned.
	/// </summary>
	public GameObject[] DanMuPaths= new GameObject[3] ; 
	public GameObject m_TopDanmu =null;
	private GameObject m_TopGame;
	/// <summary>
	/// Per-lane queues of reusable objects. ShowTextstr passes a lane's queue to DanMuText.Reset
	/// along with the text.
	/// </summary>
	public Dictionary<int, Queue<GameObject>> m_Path = new Dictionary<int, Queue<GameObject>>() ;
	public Dictionary<int,Queue<GameObject>> m_TopPath =new Dictionary<int, Queue<GameObject>>() ;
	/// <summary>
	/// Counts placed messages. Taken mod 3, it gives the preferred lane, so lanes rotate 0, 1, 2,
	/// 0, and so on.
	/// </summary>
	private  int CountDanMu=0;
	private Dictionary<int, GameObject> m_DicTextStrs = new Dictionary<int, GameObject>() ;
	/// <summary>
	/// Start positions captured in Awake: entries 0–2 are the lanes and entry 3 is the top lane.
	/// </summary>
	private Vector3[] m_Vec = new Vector3[4] ;
	/// <summary>
	/// The last object placed in each lane; null means the lane is free.
	/// </summary>
	private GameObject[] m_lstGame = new GameObject[3] ;
	private Deque<DanmuMessage> m_DanMuQue = new Deque<DanmuMessage>() ;
	private Queue<DanmuMessage>  m_TopDanmuQe = new Queue<DanmuMessage>();
	private string[] DanMuStrings = new string[]{"122221124344","画面太画","画面太画面","画面太画面太"} ;
	public GameObject emojiObj;
	void Awake () {
		TimeDel = Time.time;
		Queue<GameObject> q1 = new Queue<GameObject>(); 
		Queue<GameObject> q2 = new Queue<GameObject>(); 
		Queue<GameObject> q3 = new Queue<GameObject>(); 	
		m_Path.Add(0,q1) ;
		m_Path.Add(1,q2) ;
		m_Path.Add(2,q3) ;

		Queue<GameObject> q4 = new Queue<GameObject>(); 
		m_TopPath.Add(0,q4);
		m_Vec[0] = DanMuPaths[0].transform.localPosition;
		m_Vec[1] = DanMuPaths[1].transform.localPosition;
		m_Vec[2] = DanMuPaths[2].transform.localPosition;
		m_Vec[3] = m_TopDanmu.transform.localPosition;
		NotificationCenter.GetInstance ().AddObsever (NotificationEventID.ClearDanMu, ClearData);

	}
	/// <summary>
	/// Estimates the text width: 1.5 per Chinese character, 1 per uppercase letter, 0.7 per
	/// lowercase letter and 1.2 for anything else. The lane is free once 220 minus the object's y
	/// euler angle is at least 4 × width, or once the object is inactive. For example, "Hi" gives
	/// 1.7 → 6.8, so the lane frees when y ≤ 213.2.
	/// </summary>
	public bool CheckIsCanInstance(GameObject gm){
		bool IsCan = false; 
		GameObject outtrans = gm;
		string mstr = gm.GetComponent<DanMuText>().m_Text.text;
		float len = 0  ; 
		for(int i = 0 ; i < mstr.Length ; i ++){
			if(IsChinese(mstr[i])){
				len += 1.5f ; 
			}else if(mstr[i]>='A'&& mstr[i] <= 'Z')
			{
				len += 1f ; 
			}
			else if(mstr[i]>='a'&& mstr[i] <= 'z')
			{
				len += 0.7f ; 
			}else
				len += 1.2f ; 
	
		}
		float zangle = outtrans.transform.eulerAngles.y ;
		if(220 - zangle >= 4 * len || !gm.activeSelf){
			IsCan = true ; 
		}

		return IsCan ; 
	}
	/// <summary>
	/// Text longer than 20 characters is cut to 20 and gets "..." added, so a 25-character message
	/// shows as 23 characters. The object is activated before Reset.
	/// </summary>
	void ShowTextstr(GameObject obj, DanmuMessage pstr, Queue<GameObject> Texts)
	{
		string str = pstr.mes;
		if (str.Length > 20) {
			str = str.Substring (0, 20);
			str = str + "...";
		}
		obj.SetActive (true) ;
		obj.GetComponent<DanMuText> ().Reset (Texts,str,pstr.colorStr,pstr.IsMyself,pstr.duration);
	}
	/// <summary>
	/// The clone is parented under this window with unit scale; the caller then sets its
	/// localPosition.
	/// </summary>
	public GameObject InitGameObject( GameObject go){
		GameObject pobj = Instantiate(go, transform.position, Quaternion.identity) as GameObject;
		pobj.SetActive (true);
		pobj.transform.SetParent (transform);
		pobj.transform.localScale = Vector3.one;
		return pobj ; 
	}
	/// <summary>
	/// If no lane is free, the head message stays queued and is tried again on the next one-second
	/// tick.
	/// </summary>
	IEnumerator DanMuUpdate()
	{

		while(true)
		{
            if (m_DanMuQue.Count > 0)
            {
                NotifyMessage();
            }
			if (m_TopDanmuQe.Count > 0) {
				NotifyMessge_Top ();
			}
			yield return new WaitForSeconds (1);
		}
	}

	//顶滚弹幕消息
	private void NotifyMessge_Top(){

		// Peeked first and dequeued only after placement, so a top message waits while the single
		// top slot is still occupied.
		DanmuMessage pstr = m_TopDanmuQe.Peek();
		
		if(null == m_TopGame || CheckIsCanInstance(m_TopGame)){
			Queue<GameObject> lst = m_TopPath[0];
			GameObject needObj = null;
			if(lst.Count > 0){
				needObj = lst.Dequeue() ;
			}else {
				needObj = InitGameObject(m_TopDanmu);
			}
			needObj.transform.localPosition = m_Vec[3];
			// DisNoticeCallBack finds top-lane objects by this name.
			needObj.name = "topdanmu";
			ShowTextstr(needObj , pstr, lst);
			m_TopGame = needObj;
			m_TopDanmuQe.Dequeue();
		}
	}
		
	/// <summary>
	/// 处理text消息
	/// </summary>
	/// <param name="str">内容</param>
	/// <param name="fromself">是否是自己发出来的</param>
	/// 
	public void HandleTextMessage( string str , bool fromself,BarrageType bty,string color,long duration = 0)
	{
		// A message from the viewer goes to the head of the main deque even if it is sticky.
		// Sticky messages from others go to the top queue. Everything else is appended, because
		// Enqueue only moves flagged messages forward.
		UnityEngine.Debug.LogError("str =="+str+"  fromself ="+fromself);
		DanmuMessage danM = new DanmuMessage ();
		danM.mes = str;
		danM.IsMyself = fromself;
		danM.colorStr = color;
		danM.duration = duration;
		if (fromself) {
			m_DanMuQue.Enquene_Head (danM);
		} else {
			if (bty == BarrageType.AdminSticky) {
				m_TopDanmuQe.Enqueue (danM);
			} else {
				m_DanMuQue.Enqueue (danM);
			}
		}
	}
	/// <summary>
	/// The default colour applies only when the barrage has none. A message counts as the viewer's
	/// own only when both uids are non-empty and equal, and then "#0099FF" replaces any colour.
	/// </summary>
	public void NewDanmuReceive(BarrageData data)
	{
		string textStr = data.Message;
		bool isself = false;
		string colorStr = data.ColorStr;
		BarrageType bType = data.BType;
		//弹幕颜色,弹幕类型
		if (string.IsNullOrEmpty (colorStr)) {
			switch (data.BType) {
			case BarrageType.Admin:
				colorStr = "#FF38F5"; //粉
				break;
			case BarrageType.AdminSticky:
				colorStr = "#00FFAB";//绿糖
				break;
			case BarrageType.Robot:
				colorStr = "#FFFFFF"; //白
				break;
			case BarrageType.Normal:
				colorStr = "#FFFFFF"; //白
				break;
			}
		}
		if (Mivetix.Seldador.UserModel.Instance.MineData != null) {
			string mUid = Mivetix.Seldador.UserModel.Instance.MineData.Uid;
			if (!(string.IsNullOrEmpty(mUid) | string.IsNullOrEmpty(data.Uid)))
			{
				if (mUid.Equals(data.Uid))
				{
					isself = true;
					colorStr = "#0099FF";
				}
				else {
					isself = false;
				}
			} else {
				isself = false;
			}
		}
		else
		{
			isself = false;
		}
		UnityEngine.Debug.LogError("data.DurationTime" + data.DurationTime);
		HandleTextMessage(textStr,isself,bType,colorStr,data.DurationTime);
	}
	/// <summary>
	/// 处理禁言黑名单消息 type 1 禁言  2 取消禁言  3 拉进黑名单 4 拉去黑名单
	/// </summary>
	private void ReceiveBannedData(UserBannerData cb)
	{
		// For other viewers, types 3 and 4 are dropped and the rest are queued as pink admin
		// messages. For the current user, any type opens a 3-second popup instead.
		string textStr = cb.Message;
		bool isself = false;
		BarrageType bType = BarrageType.Admin; 
		string colorStr = "#FF38F5"; //粉
		textStr = GetMessage(cb);
		// A guest viewer has no MineData and is treated as another viewer.
		string mUid = Mivetix.Seldador.UserModel.Instance.MineData != null ? Mivetix.Seldador.UserModel.Instance.MineData.Uid : null;
		if (!(mUid != null && mUid.Equals(cb.Uid))) {
			if (cb.Type == "3" || cb.Type == "4") {  //屏蔽拉黑和取消拉黑的
				return;
			}
			HandleTextMessage(textStr,isself,bType,colorStr);
		} else {//弹框提示
			Singleton<PayMediaWarningManager>.Instance.CheckPaycallBack (showType.Nor_ThreeTipDisappearWindow, textStr, 3);
		}

	}
	/// <summary>
	/// Server text is replaced only for the current user. Duration is divided by 60 into whole
	/// minutes, so 150 gives 2 minutes. Anything under 60 gives 0, which selects the whole-session
	/// ban wording.
	/// </summary>
	private string GetMessage(UserBannerData cb){
		string textStr = cb.Message;
		UnityEngine.Debug.LogError(cb.Message);
		string mUid = Mivetix.Seldador.UserModel.Instance.MineData != null ? Mivetix.Seldador.UserModel.Instance.MineData.Uid : null;
		if (mUid != null && mUid.Equals (cb.Uid)) {
			switch (cb.Type) {
			case "1":
				int time = cb.Duration / 60;
				textStr = "您已被管理员禁言" + time + "分钟";
				if(time == 0){
					textStr = "你已被管理员本场禁言" ;
				}
				break;
			case "2":
				textStr = "您已被管理员取消禁言"; 
				break;
			case "3":
				textStr = "你已被管理员拉入黑名单"; 
				break;
			case "4":
				textStr = "你已被管理员取消黑名单"; 
				break;
			}
		}
		return textStr;
	}
	public void NotifyMessage(){
		
		DanmuMessage pstr = m_DanMuQue.Peek();
		// Tries the rotating preferred lane first, and if it is busy, takes the first free lane
		// from 0 to 2. For example, CountDanMu 4 prefers lane 1; if lane 1 is busy and lane 0 is
		// free, the message goes to lane 0 and the count becomes 5. With no free lane, nothing is
		// dequeued.
		int nb = CountDanMu %3;
		if(null == m_lstGame[nb] || CheckIsCanInstance(m_lstGame[nb])){
			Queue<GameObject> lst = m_Path[nb];
			GameObject needObj = null;
			if(lst.Count > 0){
				needObj = lst.Dequeue() ;
			}else {
				needObj = InitGameObject(DanMuPaths[nb]);
			}
			needObj.transform.localPosition = m_Vec[nb];
	
			ShowTextstr(needObj , pstr, lst);
			CountDanMu ++; 
			m_lstGame[nb] = needObj;
			m_DanMuQue.Dequeue();
		}else {
			for(int i = 0;i < 3 ; i ++){
				if(null == m_lstGame[i] || CheckIsCanInstance(m_lstGame[i])){
					Queue<GameObject> lst1 = m_Path[i];
					GameObject needObj = null;
					if(lst1.Count > 0){
						needObj = lst1.Dequeue() ;
					}else {
						needObj = InitGameObject(DanMuPaths[i]);
					}

					needObj.transform.localPosition = m_Vec[i];

					ShowTextstr(needObj , pstr, lst1);
					CountDanMu ++; 
					m_lstGame[i] = needObj;
					m_DanMuQue.Dequeue();
					break;
				}
			}

		}
	}

	float TimeDel ; 
	// Use this for initialization
	void Start () {
		// Registered once for the component's lifetime, unlike the barrage subscriptions, which
		// follow enable and disable.
		initFinished = false;
		Mivetix.Seldador.RoomModel.Instance.DisNotice (DisNoticeCallBack);
	}
	bool initFinished;
	/// <summary>
	/// Only a notice for the current room hides the top-lane objects.
	/// </summary>
	void DisNoticeCallBack(string roomid){
		string currentRoomid = Mivetix.Seldador.RoomModel.Instance.Current.RoomD.RoomId;
		if (currentRoomid == roomid) {
			for (int i = 0; i < gameObject.transform.childCount; i++)
			{
				if (gameObject.transform.GetChild(i).name.Contains("topdanmu")) {
					gameObject.transform.GetChild(i).gameObject.SetActive(false);
				}
			}
		}
	}

	//包情况重新拿取弹幕数据,初始化弹幕,避免有的时候回调不及时或者不执行
	public void ConfigDanmakuController() {
		//根据有包处理-直播
		var ctrl =  SynSingleton<MovieMgr>.Instance;
		// Subscriptions are made only in live mode. A stored admin sticky message is replayed once
		// and then cleared, so enabling again does not show it twice.
		PlaySetting playSetting = ctrl.CurrentPlaySetting;
		if (playSetting.CurrentSourceMode == SourceMode.SM_LIVE) {
			Mivetix.Seldador.RoomModel.Instance.OnBarrageReceive(NewDanmuReceive);
			Mivetix.Seldador.RoomModel.Instance.OnUserBannedReceive(ReceiveBannedData);
			if (Mivetix.Seldador.RoomModel.Instance.mAdminTopDanmu != null) { 
				//弹顶部弹幕
				if (!string.IsNullOrEmpty(Mivetix.Seldador.RoomModel.Instance.mAdminTopDanmu.Message))
				{
					NewDanmuReceive(Mivetix.Seldador.RoomModel.Instance.mAdminTopDanmu);
				}
				Mivetix.Seldador.RoomModel.Instance.mAdminTopDanmu = null;
			}
		}
	}
	void OnEnable()
	{
		// Marks every lane free and drops queued main messages before the update coroutine
		// restarts.
		for (int i = 0; i < m_lstGame.Length; i++)
			m_lstGame[i] = null;
		m_DanMuQue.Clear ();
		StartCoroutine(DanMuUpdate ());
		TimeDel = Time.time;
		ConfigDanmakuController ();
		Singleton<DanmakuController>.Instance.ShowDanmaku(true);
    }

	/// <summary>
	/// 清理数据
	/// </summary>
	public void ClearData(object msg){
		// Hides the lane objects that have "Path" in their name. The top-lane object, renamed
		// "topdanmu", is not matched.
		m_DanMuQue.Clear () ;
		for (int i = 0; i < gameObject.transform.childCount; i++)
		{
			if (gameObject.transform.GetChild(i).name.Contains("Path")) {
				gameObject.transform.GetChild(i).gameObject.SetActive(false);
			}
		}
	}
	void OnDisable()
	{
		// Checks for null before hiding the barrage display, then removes the barrage subscription
		// made in ConfigDanmakuController.
		if (null != Singleton<DanmakuController>.Instance)
			Singleton<DanmakuController>.Instance.ShowDanmaku(false);
		Mivetix.Seldador.RoomModel.Instance.OnRemoveBarrageReseive();
	}
	void OnDestroy(){
		NotificationCenter.GetInstance().RemoveObsever(NotificationEventID.ClearDanMu, ClearData);
	}
	// Update is called once per frame
	void Update () {
		// Q sends a sample barrage. S posts ClearDanMu, which reaches ClearData through the
		// observer added in Awake.
		if(Input.GetKeyDown(KeyCode.Q)){
			string str = ":smiley:发送弹幕信息";  
			Mivetix.Seldador.RoomModel.Instance.SendBarrage(str,(BarrageData dd)=>{
				
			});

		}

		if(Input.GetKeyDown(KeyCode.S)){
			NotificationCenter.GetInstance ().PostNotification (NotificationEventID.ClearDanMu);
		}

	}


	bool IsChinese(char str)
	{
		// Both bounds are exclusive, so U+4E00 and U+9FA5 themselves are measured as "other"
		// characters (1.2).
		if (str > 0x4E00 && str < 0x9FA5)
			return true ;
		else
			return false;
	}

	/// <summary>
	/// Applies the same 20-character cut and "..." rule as ShowTextstr.
	/// </summary>
	public string StrSplit(string str)
	{
		string tmpstr = str;
		if (str.Length > 20) {
			str = str.Substring (0, 20);
			tmpstr = str + "...";
		}
		return tmpstr;
	}

	public void DanMuToggle(Toggle toggle) {

	}
}
