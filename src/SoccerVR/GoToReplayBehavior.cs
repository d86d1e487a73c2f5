/*
 * Handles a replay link: it strips the prefix, parses the match ID, and opens the football scene
 * with the replay flag set, or shows the data-error message if the ID is not an integer.
 */
using System;
namespace SoccerVR{
    public class GoToReplayBehavior : Behavior
    {
        public GoToReplayBehavior()
            : base() { 
        }



        public override void Eval(){
			int id = 0;
			if(!int.TryParse(behaviorData.Replace("replay://replay?MatchID=", string.Empty), out id)){
				VRSingleton<GlobalUIManager>.Instance.Show(string.Format("{0}:MatchId为空",Localization.Get(R.Lang.DataError)),null,null,string.Empty,string.Empty,GlobalUIIcon.Error);
				return;
			}
            BaseScene<SceneFootball, MatchInfo>.Goto("SoccerVR/Scenes/Football",new MatchInfo(id,true));
        }
    }
}
