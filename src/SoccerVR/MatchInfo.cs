/*
 * Holds a match's identity and playback options: the numeric ID stored as a string, a review flag,
 * a default camera view and a progress value. The two-argument call binds to the first
 * constructor, leaving DefaultSlot at the enum's default value and progress at 0.
 */
using UnityEngine;
using SoccerVR.LitJson;

namespace SoccerVR
{
    public class MatchInfo
    {
        private string _matchId;

        private bool _isReview;

        public VisualBackgroundType DefaultSlot;

        public int progress = 0;

        public string MatchID
        {
            get
            {
                return _matchId;
            }
            protected set
            {
                _matchId = value;
            }
        }

        public bool IsReview
        {
            get
            {
                return _isReview;
            }

            protected set
            {
                _isReview = value;
            }
        }

        /// <summary>
        /// MatchInfo(5, true) yields MatchID "5", IsReview true.
        /// </summary>
        public MatchInfo(int matchId, bool isReview)
        {
            MatchID = matchId.ToString();
            IsReview =  isReview;
        }

        public MatchInfo(int matchId, bool isReview, VisualBackgroundType defaultSlot = VisualBackgroundType.Public, int progress = 0)
        {
            MatchID = matchId.ToString();
            IsReview = isReview;
            DefaultSlot = defaultSlot;
            this.progress = progress;
        }
    }
}
