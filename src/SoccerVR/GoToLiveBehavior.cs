/*
 * Handles a live-match link by checking the match ID against the welcome data in VRData. If the
 * match is playable, it opens the football scene in non-replay mode. Otherwise it shows a notice
 * with the trailer's start time. AddFreeze is set when that notice opens and is cleared by the
 * notice's callback, and while it is set Eval does nothing in either branch.
 */
using System;
namespace SoccerVR{
	public partial class GoToLiveBehavior : Behavior {
		public TimeSpan TimeStamp;
		private bool AddFreeze;
		private WarningInfo warning;
		
		public GoToLiveBehavior()
			: base() {
		}
		
		public override void Eval() {
			if(CheckMatchStart()){
				//非弹出情况
				if (!AddFreeze) {
					int id = 0;
					if(!int.TryParse(behaviorData.Replace("live://live?MatchID=", string.Empty), out id)){
						VRSingleton<GlobalUIManager>.Instance.Show(string.Format("{0}:MatchId为空",Localization.Get(R.Lang.DataError)),null,null,string.Empty,string.Empty,GlobalUIIcon.Error);
						return;
					}
					BaseScene<SceneFootball, MatchInfo>.Goto("SoccerVR/Scenes/Football",new MatchInfo(id,false));
				}
			}
			else{
				if(!AddFreeze){
					// The warning panel is created lazily under the current scene's UI root and
					// reused on later calls.
					if(warning == null){
						warning=UITools.AddChild<WarningInfo>(SceneManager.CurScene.UIRoot.gameObject,AssetManager.Load<UnityEngine.GameObject>("Prefabs\\WarnInfo"));
					}
					// TimeStamp is set by CheckMatchStart only for trailer matches; otherwise it
					// keeps its last value, which is zero at first. {0:00} pads the hour, so 9:05
					// shows as 09 and 05.
					warning.SetMessageBoxShow("公告",string.Format("该场比赛尚未开始，将于{0:00}时{1:00}分开始比赛，敬请期待！",TimeStamp.Hours,TimeStamp.Minutes),0.1f,UnfresszeFromWarning);
					AddFreeze=true;
				}
			}
		}
		
		private bool CheckMatchStart(){
			// The match ID is the text between the first and second '=', so behaviorData must
			// contain an '='.
			string matchInfo=behaviorData.Split('=')[1];
			TimeSpan time=new TimeSpan();
			
			bool ExistLive=VRSingleton<VRData>.Instance.ExistWithPath("Data/WelcomeData/Live");
			bool ExistTrailer=VRSingleton<VRData>.Instance.ExistWithPath("Data/WelcomeData/Trailer");
			bool ExistReplay=VRSingleton<VRData>.Instance.ExistWithPath("Data/WelcomeData/Replay");
			
			LitJson.JsonData LiveData=null;
			LitJson.JsonData TrailerData=null;
			LitJson.JsonData ReplayData=null;
			
			//获取数据
			if(ExistLive) LiveData=LitJson.JsonMapper.ToObject(VRSingleton<VRData>.Instance.GetResultWithPath("Data/WelcomeData/Live").ToString());
			if(ExistTrailer) TrailerData=LitJson.JsonMapper.ToObject(VRSingleton<VRData>.Instance.GetResultWithPath("Data/WelcomeData/Trailer").ToString());
			if(ExistReplay) ReplayData=LitJson.JsonMapper.ToObject(VRSingleton<VRData>.Instance.GetResultWithPath("Data/WelcomeData/Replay").ToString());
			
			bool CanActive=false;
			
			//比赛进行中
			if(LiveData!=null && LiveData.Keys.Contains("MatchID") && matchInfo==LiveData["MatchID"].ToString()){
				CanActive=true;
			}
			//比赛预告
			else if(TrailerData!=null && TrailerData.Keys.Contains("MatchID") && matchInfo==TrailerData["MatchID"].ToString()){
				// A trailer match becomes playable only after its start time has passed, and its
				// time of day is kept for the notice.
				CanActive=GetTimeInfo(TrailerData,out time);
				TimeStamp=time;
			}
			//回放数据
			else if(ReplayData!=null){
				if(ReplayData.Count>0){
				// Replay data is treated as an array, and any entry whose MatchID matches makes
				// the match playable.
				for(int i=0;i<ReplayData.Count;i++){
					LitJson.JsonData data=ReplayData[i];
						if(data.Keys.Contains("MatchID") && matchInfo==data["MatchID"].ToString()){
							CanActive=true;
						}
					}
				}
			}
			else{
				return false;
			}
			return CanActive;
		}
		
		
		/// <summary>
		/// The trailer's LiveStartTime (Unix milliseconds): its local time of day, and whether it
		/// has passed.
		/// </summary>
		private bool GetTimeInfo(LitJson.JsonData trailer, out TimeSpan time){
			time=new TimeSpan();
			long start;
			// A missing or non-integer LiveStartTime returns false and leaves time at zero.
			if(!trailer.Keys.Contains("LiveStartTime") || !long.TryParse(trailer["LiveStartTime"].ToString(),out start)){
				return false;
			}
			time=TimerExecutor.UnixToLocalTime(start).TimeOfDay;
			return TimerExecutor.GetNowLocalUnixTime()>start;
		}
		
		private void UnfresszeFromWarning(){
			AddFreeze=false;
		}
	}
}
