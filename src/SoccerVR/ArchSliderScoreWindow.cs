using UnityEngine;
using UnityEngine.UI;
using UIController;

namespace SoccerVR
{
    /// <summary>
    /// ArchSlider score Window. Display Score, Team Logo and Team name.
    /// </summary>
    public class ArchSliderScoreWindow : MonoBehaviour
    {
        /// <summary>
        /// The score.
        /// </summary>
        public Text Score;

        /// <summary>
        /// The host team logo.
        /// </summary>
        public GameObject HostTeamLogo;

        /// <summary>
        /// The vistor team logo.
        /// </summary>
        public GameObject VistorTeamLogo;

        /// <summary>
        /// The host team name.
        /// </summary>
        public CurveText HostTeamName;

        /// <summary>
        /// The vistor team name.
        /// </summary>
        public CurveText VistorTeamName;

        /// <summary>
        /// The event module.
        /// </summary>
        public ArchLineEventHandler EventModule;

        /// <summary>
        /// Flag for Start Time Counting.
        /// </summary>
        private bool OnStartTimeCounting = false;

        /// <summary>
        /// The received score path.
        /// </summary>
        protected readonly string ScorePath = "Data/GameInformation/RealTime/Push/GameScore";

        /// <summary>
        /// Init the specified window.
        /// </summary>
        /// <param name="handler">The handler.</param>
        public void Init(ArchLineEventHandler handler)
        {
            // The listener is added only when the data singleton exists, and OnDestroy checks the
            // same way before removing it.
            if (VRSingleton<VRData>.Instance != null)
            {
                VRSingleton<VRData>.Instance.RegisterListener(ScorePath, OnUpdateGameScore);
            }

            this.EventModule = handler;
            // Names are set only when at least two teams are known. Index 0 is the host and index
            // 1 is the visitor.
            if (this.EventModule.TeamsName.Count > 1)
            {
                this.HostTeamName.text = EventModule.TeamsName[0];
                this.VistorTeamName.text = EventModule.TeamsName[1];
            }
            // This reaches VRData.Instance without the null check used above.
            this.SetTeamLogo(0, HostTeamLogo);
            this.SetTeamLogo(1, VistorTeamLogo);

            // Replays score messages already in the event list, so the score is shown before the
            // next push arrives.
            SyncEventPointData();
        }

        /// <summary>
        /// Synchronizes the event point data.
        /// </summary>
        void SyncEventPointData()
        {
            foreach (var msg in this.EventModule.EventList)
            {
                // Each entry's Key is a data path and its Value is the path it matched. Only score
                // paths are replayed.
                if (msg.Value == this.EventModule.ScorePath)
                    this.OnUpdateGameScore(msg.Key);
            }
        }

        void OnDestroy()
        {
            if (VRSingleton<VRData>.Instance != null)
            {
                VRSingleton<VRData>.Instance.UnregisterListener(ScorePath, OnUpdateGameScore);
            }
        }

        /// <summary>
        /// Called when score is updated.
        /// </summary>
        /// <param name="path">The path.</param>
        void OnUpdateGameScore(string path)
        {
            // ToString runs before the null check, so the check below does not cover a null result
            // from GetResultWithPath.
            string jsonstring = VRSingleton<VRData>.Instance.GetResultWithPath(path).ToString();

            if (jsonstring != null)
            {
                ScoreInfo info = LitJson.JsonMapper.ToObject<ScoreInfo>(jsonstring);
                OnUpdateGameScore(info);
            }
        }

        /// <summary>
        /// Called when score is updated.
        /// </summary>
        /// <param name="Message">The message.</param>
        void OnUpdateGameScore(PushInfo Message)
        {
            if (Message != null)
            {
                // A message that is not a ScoreInfo becomes null here.
                ScoreInfo info = Message as ScoreInfo;

                if (info.Score != null)
                {
                    this.DoUpdateGameScore(info);
                }
            }
        }

        /// <summary>
        /// Do the update game score.
        /// </summary>
        /// <param name="info">The information.</param>
        void DoUpdateGameScore(ScoreInfo info)
        {
            if (info != null && info.Score != null)
            {
                Debug.LogFormat("Receive Score Event {0}, data: {1} : {2}", info.Team, info.Score[0].ToString(), info.Score[1].ToString());
                // The arguments are already strings, so the "00" format has no effect, and the
                // score appears unpadded, for example "2-1".
                Score.text = string.Format("{0:00}-{1:00}", info.Score[0].ToString(), info.Score[1].ToString());
            }
        }

        /// <summary>
        /// Sets the team logo.
        /// </summary>
        /// <param name="teamIndex">Index of the team.</param>
        /// <param name="obj">The object.</param>
        private void SetTeamLogo(int teamIndex, GameObject obj)
        {
            var pic = string.Empty;
            // The logo path is built from the team index, for example ".../TeamInformation/0/Img".
            pic = VRSingleton<VRData>.Instance.GetResultWithPath("Data/GameInformation/RealTime/Pull_Push/TeamInformation/" + teamIndex.ToString() + "/Img").ToString();

            if (string.IsNullOrEmpty(pic) == false)
            {
                UIHandler<UITextureHandler>.Get(obj.gameObject).Load(pic, "");
            }
        }
    }
}
