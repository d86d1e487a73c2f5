/*
 * Fills the on-screen event banner with referee actions (penalties, cards and substitutions) and
 * with goals that arrive through the current scene's event bus. Start records the original local
 * positions of the labels that move, then subscribes the two handlers. OnEnable subscribes them
 * again only after Start has run, and OnDisable unsubscribes them. Each handler stops running
 * coroutines, then writes the player name, number, team logo, action text and icon. A substitution
 * moves the labels to fixed x positions, and ResetPos, which runs for penalty and card messages,
 * moves them back.
 */
using SoccerVR.LitJson;
using System;
using UnityEngine;
using UnityEngine.UI;
using UIController;
namespace SoccerVR
{
    public class EventContentSet : MonoBehaviour
    {
        //版式动画title
        public Sprite[] icon;
        public Text ActionName;
        public Text PlayerNum;
        public Image ActionIcon;
        public RawImage TeamLogo;
        //版式动画body
        public Text PlayerName;
        /// <summary>
        /// Second player's number in a substitution; ResetPos hides it again.
        /// </summary>
        public Text PlayerNumExchange;

        /// <summary>
        /// Read again from VRData on every SetTeamLogo call, so renamed teams are picked up.
        /// </summary>
        string HostTeamName = "";
        string GuestTeamName = "";

        /// <summary>
        /// Captured once in Start and written back by ResetPos after a substitution has moved the
        /// labels.
        /// </summary>
        Vector3 posPlayerName;
        Vector3 posPlayerNum;
        Vector3 posIcon;
        Vector3 posActionType;
        /// <summary>
        /// Unity calls OnEnable before Start on first activation, and Start registers the handlers
        /// itself; this flag stops OnEnable from registering them as well at that point.
        /// </summary>
        bool started;
        void Start()
        {
            //记录 移动字幕位置
            posPlayerName = PlayerName.gameObject.transform.localPosition;
            posPlayerNum = PlayerNum.gameObject.transform.localPosition;
            posIcon = ActionIcon.gameObject.transform.localPosition;
            posActionType = ActionName.gameObject.transform.localPosition;
            //注册事件
            SceneManager.CurScene.Events.AddListener(SceneFootball.Event_Push, SetContent);
            SceneManager.CurScene.Events.AddListener(SceneFootball.Event_Score, SetSocre);
            started = true;

        }
        private void OnEnable()
        {
            // On later re-enables, handlers are added again, but only when a current scene exists.
            if (started && SceneManager.CurScene)
            {
                SceneManager.CurScene.Events.AddListener(SceneFootball.Event_Push, SetContent);
                SceneManager.CurScene.Events.AddListener(SceneFootball.Event_Score, SetSocre);
            }
        }
        private void OnDisable()
        {
            if (SceneManager.CurScene)
            {
                SceneManager.CurScene.Events.RemoveListner(SceneFootball.Event_Push, SetContent);
                SceneManager.CurScene.Events.RemoveListner(SceneFootball.Event_Score, SetSocre);
            }
        }

        /// <summary>
        /// Stops pending coroutines so that nothing overwrites the goal banner afterwards.
        /// </summary>
        private void SetSocre(object x)
        {
            StopAllCoroutines();
            ScoreInfo info = x as ScoreInfo;
            JsonData ScoreJson = info.Score;
            PlayerNum.text = info.Number;
            PlayerName.text = info.Player;
            SetTeamLogo(info.Team);
            // A goal always uses icon 5 with a white tint.
            ActionName.text = "进球";
            ActionIcon.overrideSprite = icon[5];
            ActionIcon.color = Color.white;
        }

        /// <summary>
        /// Compares the team name with the host (entry 0) and guest (entry 1) names in the
        /// real-time team information, then loads that team's image into TeamLogo.
        /// </summary>
        private void SetTeamLogo(string teamName)
        {
            HostTeamName = VRSingleton<VRData>.Instance.GetResultWithPath("Data/GameInformation/RealTime/Pull_Push/TeamInformation/0/Name")?.ToString();
            GuestTeamName = VRSingleton<VRData>.Instance.GetResultWithPath("Data/GameInformation/RealTime/Pull_Push/TeamInformation/1/Name")?.ToString();
            string imgPath = string.Empty;
            if (teamName == HostTeamName)
            {
                imgPath = VRSingleton<VRData>.Instance.GetResultWithPath("Data/GameInformation/RealTime/Pull_Push/TeamInformation/0/Img").ToString();
            }
            else if (teamName == GuestTeamName)
            {
                imgPath = VRSingleton<VRData>.Instance.GetResultWithPath("Data/GameInformation/RealTime/Pull_Push/TeamInformation/1/Img").ToString();
            }
            // An empty path means the name matched neither team, so the previous logo stays.
            if (!string.IsNullOrEmpty(imgPath))
            {
                UIHandler<UITextureHandler>.Get(TeamLogo.gameObject).Load(imgPath, "");
            }
        }
        /// <summary>
        /// Undoes the substitution layout: restores the captured positions, hides ActionName and
        /// PlayerNumExchange, and sets the number colour back to yellow, since a substitution makes
        /// it green.
        /// </summary>
        void ResetPos()
        {
            //还原body位置
            PlayerName.gameObject.transform.localPosition = posPlayerName;
            PlayerNum.gameObject.transform.localPosition = posPlayerNum;
            ActionIcon.gameObject.transform.localPosition = posIcon;
            ActionName.gameObject.transform.localPosition = posActionType;
            ActionName.gameObject.SetActive(false);
            PlayerNumExchange.gameObject.SetActive(false);
            //还原title字颜色
            PlayerNum.color = Color.yellow;
        }

        /// <summary>
        /// Shared path for penalty and card messages: resets the layout first, then writes the
        /// player details, the action text, the icon at index and its tint.
        /// </summary>
        void SetPartUIMsg(RefereeInfo item, string actionName, int index, Color flagColor)
        {
            ResetPos();
            PlayerName.text = item.Player;
            PlayerNum.text = item.Number;
            SetTeamLogo(item.Team);
            ActionName.text = actionName;
            ActionIcon.overrideSprite = icon[index];
            // Resizes the image to the new sprite's own size, because the icons differ in size.
            ActionIcon.SetNativeSize();
            ActionIcon.color = flagColor;
        }

        /// <summary>
        /// Handles a referee action. The loop keeps only the last key of Action, so with several
        /// keys only the last one is handled, and with none actionKey stays empty and reaches the
        /// default log.
        /// </summary>
        void SetContent(object para)
        {
            StopAllCoroutines();
            RefereeInfo item = para as RefereeInfo;
            var action = item.Action;
            var actionKey = "";
            foreach (var key in action.Keys)
            {
                actionKey = key.ToString();
            }
            switch (actionKey)
            {
                // The penalty value picks the text and icon: FreeKick uses 1, Corner 2,
                // PenaltyShot 3 and Offside 6, all tinted white.
                case "Penalty":
                    if (action["Penalty"].ToString() == "FreeKick")
                    {
                        SetPartUIMsg(item, "任意球", 1, Color.white);
                    }
                    else if (action["Penalty"].ToString() == "Corner")
                    {
                        SetPartUIMsg(item, "角球", 2, Color.white);
                    }
                    else if (action["Penalty"].ToString() == "PenaltyShot")             ///点球（罚球）
                    {
                        SetPartUIMsg(item, "点球", 3, Color.white);
                    }
                    else if (action["Penalty"].ToString() == "Offside")         ///越位 
                    {
                        SetPartUIMsg(item, "越位", 6, Color.white);
                    }
                    else
                    {
                        Debug.LogError("收到未定义罚球类型");
                    }
                    break;
                // Both cards share icon 0 and differ only in tint; any other card value changes
                // nothing.
                case "CardGiven":
                    if (action["CardGiven"].ToString() == "Red")
                    {
                        SetPartUIMsg(item, "红牌", 0, Color.red);
                    }
                    else if (action["CardGiven"].ToString() == "Yellow")
                    {
                        SetPartUIMsg(item, "黄牌", 0, Color.yellow);
                    }
                    break;
                // A substitution skips ResetPos and shows both second-player labels, because it
                // uses its own layout.
                case "PlayerExchange":
                    PlayerName.text = item.Player;
                    PlayerNum.text = item.Number;
                    SetTeamLogo(item.Team);
                    ActionName.gameObject.SetActive(true);
                    PlayerNumExchange.gameObject.SetActive(true);
                    // Each nested field is checked for presence and for null, so a missing field
                    // keeps the previous text.
                    if (action["PlayerExchange"] != null)
                    {
                        if (action["PlayerExchange"].Keys.Contains("Number") && action["PlayerExchange"]["Number"] != null)
                            PlayerNumExchange.text = action["PlayerExchange"]["Number"].ToString();
                        if (action["PlayerExchange"].Keys.Contains("Player") && action["PlayerExchange"]["Player"] != null)
                            ActionName.text = action["PlayerExchange"]["Player"].ToString();
                    }
                    ActionIcon.overrideSprite = icon[4];
                    ActionIcon.SetNativeSize();
                    ActionIcon.color = Color.white;
                    //修改body位置
                    var position = PlayerNum.gameObject.transform.localPosition;
                    PlayerNum.gameObject.transform.localPosition = new Vector3(-538, position.y, position.z);
                    PlayerNum.color = Color.green;
                    position = PlayerName.gameObject.transform.localPosition;
                    PlayerName.gameObject.transform.localPosition = new Vector3(-446, position.y, position.z);

                    position = ActionIcon.gameObject.transform.localPosition;
                    ActionIcon.gameObject.transform.localPosition = new Vector3(93, position.y, position.z);

                    position = PlayerNumExchange.gameObject.transform.localPosition;
                    PlayerNumExchange.gameObject.transform.localPosition = new Vector3(291, position.y, position.z);

                    position = ActionName.gameObject.transform.localPosition;
                    ActionName.gameObject.transform.localPosition = new Vector3(377, position.y, position.z);
                    break;
                default:
                    // An unknown or empty action key is only logged, and the banner keeps its
                    // previous content.
                    Debug.LogError("收到未定义Action类型" + actionKey);
                    break;
            }
        }
    }
}
