/*
 * Runs the voice search screen as a small state machine: ChangeState leaves the old state and then
 * enters the new one, toggling which panels are visible. Recording starts the listening plugin and
 * schedules a stop after 5 seconds and a search after 6. A keyword from the voice notification
 * triggers the search at once instead. PostSearch sends the keyword to the search service, and its
 * callback moves the view to ShowResult or NoResult. Keywords are kept as a most-recent-first
 * history of at most ten, saved in PlayerPrefs and shown in a list whose items can search again.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using RallaLia;
using UnityEngine.Events;
using RallaLia.UI;
using Mivetix.Seldador;
using LitJson;
using System;
using System.Text;

public class SearchView : UITransitionView
{
    enum ViewState
    {
        None,
        StartRecoard,
        Recoarding,
        NoResult,
        ShowResult,
        End,
    }

    private Transform m_SearchPanle;
    private Transform m_SearchResult;
    private Transform m_StartRecordTrans = null;
    private Transform m_RecordingTrans = null;
    private Transform m_NoResultTrans = null;
    private Transform m_ResultTrans = null;
    private Transform m_HistoryListTrans = null;

    private Button m_StartRecord = null;
    private Button m_ClearResult_a = null;
    private Button m_ClearResult_b = null;
    private Button m_ReSearch = null;
    private Button m_ClearHistory = null;

    private MovieListPanel m_ResultPanel = null;
    private InputField m_InputField = null;
    private MarkAni m_InputMark = null;
    private HistoryList m_HistoryList = null;

    private SearchData m_CurSearchData = null;
    private List<string> m_HistoryRecordData = new List<string>();
    private Text m_NotFoundTxt = null;

    private string VoiceInput = "";

    /// <summary>
    /// None means no state has been entered yet, so the first ChangeState leaves nothing.
    /// </summary>
    private ViewState m_CurrentState = ViewState.None;


    /// <summary>
    /// Looks up child objects by fixed paths, so renaming any of them in the prefab makes the
    /// matching Find return null. The observers added here are removed in ExitView with the same
    /// methods, so the two lists must stay in step.
    /// </summary>
    private void InitView()
    {
        m_SearchPanle = gameObject.transform.Find("SearchPanel");
        m_SearchResult = gameObject.transform.Find("SearchResult");

        m_StartRecordTrans = gameObject.transform.Find("SearchPanel/StartSearch");
        m_RecordingTrans = gameObject.transform.Find("SearchPanel/Searching");
        m_NoResultTrans = gameObject.transform.Find("SearchResult/SearchAgain");	

        m_StartRecord = gameObject.transform.Find("SearchPanel/StartSearch").GetComponent<Button>();
        m_ResultTrans = gameObject.transform.Find("SearchResult/ResultPanle");
        m_ClearResult_a = gameObject.transform.Find("SearchResult/ResultPanle/ClearResult").GetComponent<Button>();
        m_ClearResult_b = gameObject.transform.Find("SearchResult/SearchAgain/ClearResult").GetComponent<Button>();
        m_ReSearch = gameObject.transform.Find("SearchResult/SearchAgain/ReSearchBtn").GetComponent<Button>();

        // The result list is a separately loaded prefab placed under the result panel, keeping its
        // local layout because worldPositionStays is false.
        GameObject go = GameObject.Instantiate((GameObject)Singleton<VRResourceManager>.Instance.Load(AutoResourceDefine.MovieListPanel), m_ResultTrans, false);
        m_ResultPanel = go.GetComponent<MovieListPanel>();

        m_InputField = gameObject.transform.Find("InputBox/InputField").GetComponent<InputField>();
        m_InputMark = gameObject.transform.Find("InputBox/InputField/mark").GetComponent<MarkAni>();

        m_NotFoundTxt = gameObject.transform.Find("SearchResult/SearchAgain/NotFound").GetComponent<Text>();

        m_HistoryListTrans = gameObject.transform.Find("HistoryList");
        m_HistoryList = gameObject.transform.Find("HistoryList/ScrollRect/Viewport/Content").GetComponent<HistoryList>();
        // Clicking a history entry searches that keyword without recording.
        m_HistoryList.m_SearchAction = SearchHistoryRecord;
        m_ClearHistory = gameObject.transform.Find("HistoryList/ClearBtn").GetComponent<Button>();
        m_ClearHistory.onClick.AddListener(ClearHistory);

        m_ClearResult_a.onClick.AddListener(ClearResult);
        m_ClearResult_b.onClick.AddListener(ClearResult);
        m_StartRecord.onClick.AddListener(StartRecoard);
        m_ReSearch.onClick.AddListener(ReSearch);

        NotificationCenter.GetInstance().AddObsever(NotificationDefine.XUNFEI_MESSAGE, XunfeiRespondMsg);
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.XUNFEI_MESSAGE_ERROR, XunfeiErrorMsg);
 
        // Entering StartRecoard sets the initial panels; the history list is filled afterwards.
        ChangeState(ViewState.StartRecoard);

        LoadHistoryData();
        RefreshHistory();

        // Takes over the back action while this view is open; ExitView clears it.
        ContextManager.Instance.OnCustomBack = BackBtn;
    }

    private void ExitView()
    {
        ContextManager.Instance.OnCustomBack = null;
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.XUNFEI_MESSAGE, XunfeiRespondMsg);
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.XUNFEI_MESSAGE_ERROR, XunfeiErrorMsg);
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);

        // Hides the right user panel while this view is shown; OnExit posts true to restore it.
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.ENABLE_RIGHT_USERPANEL_EVENT, false);

        InitView();
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);

        NotificationCenter.GetInstance().PostNotification(NotificationDefine.ENABLE_RIGHT_USERPANEL_EVENT, true);

        ExitView();
    }

    /// <summary>
    /// Back first returns to the start screen. Only from the start screen does it leave the view,
    /// and it clears the override before OnBack.
    /// </summary>
    private void BackBtn()
    {
        if (m_CurrentState != ViewState.StartRecoard)
        {
            ChangeState(ViewState.StartRecoard);
        }
        else
        {
            ContextManager.Instance.OnCustomBack = null;
            ContextManager.Instance.OnBack();
        }
    }

    private void StartRecoard()
    {
        ChangeState(ViewState.Recoarding);

        ActivityLogMgr.Instance.SingleClickLog("SoundInput");
    }

    /// <summary>
    /// Invoke calls this by name 5 seconds after recording begins, so renaming it breaks the timer.
    /// </summary>
    private void FinishRecord()
    {
        // 停止录音
        PluginInterface.StopLinsten();
    }

    private void ReSearch()
    {
        ChangeState(ViewState.Recoarding);

        ActivityLogMgr.Instance.SingleClickLog("SoundInput");
    }

    /// <summary>
    /// Called by the 6-second timer or directly from the voice callback. An empty VoiceInput means
    /// nothing was recognised, so the view returns to the start screen instead of searching.
    /// </summary>
    private void SearchKeyWords()
    {
        if(string.IsNullOrEmpty(VoiceInput))
        {
            ChangeState(ViewState.StartRecoard);
        }
        else
        {
            PostSearch(VoiceInput);
        }
    }

    private void ClearResult()
    {
        ChangeState(ViewState.StartRecoard);
    }

    /// <summary>
    /// Clears the list in memory and saves an empty string, so the history stays cleared on the
    /// next load.
    /// </summary>
    private void ClearHistory()
    {
        m_HistoryRecordData.Clear();
        SaveHistoryData();
        RefreshHistory();
    }

    /// <summary>
    /// Leave runs before the field changes, so LeaveState sees the old state; for example, leaving
    /// Recoarding is what cancels the timers and records the keyword.
    /// </summary>
    private void ChangeState(ViewState _state)
    {
        LeaveState(m_CurrentState);
        m_CurrentState = _state;
        EnterState(m_CurrentState);
    }

    private void EnterState(ViewState _state)
    {
        switch (_state)
        {
            case ViewState.StartRecoard:
                m_SearchPanle.gameObject.SetActive(true);
                m_SearchResult.gameObject.SetActive(false);
                m_StartRecordTrans.gameObject.SetActive(true);
                m_RecordingTrans.gameObject.SetActive(false);
                m_NoResultTrans.gameObject.SetActive(false);
                m_ResultTrans.gameObject.SetActive(false);

                // Both StartRecoard and Recoarding clear the input box and restart the input mark
                // animation.
                m_InputField.text = "";
                m_InputMark.ShowOrHide(true);
                m_InputMark.markMove();
                break;
            case ViewState.Recoarding:
                m_SearchPanle.gameObject.SetActive(true);
                m_SearchResult.gameObject.SetActive(false);
                m_StartRecordTrans.gameObject.SetActive(false);
                m_RecordingTrans.gameObject.SetActive(true);
                m_NoResultTrans.gameObject.SetActive(false);
                m_ResultTrans.gameObject.SetActive(false);

                m_InputField.text = "";
                m_InputMark.ShowOrHide(true);
                m_InputMark.markMove();
                // Cleared before listening, so the 6-second timer cannot search a keyword from an
                // earlier attempt.
                VoiceInput = "";
                // Both timers are cancelled in LeaveState, so leaving Recoarding before they fire
                // stops them.
                Invoke("FinishRecord", 5.0f);
                Invoke("SearchKeyWords", 6.0f);
                PluginInterface.StartLinsten();
                break;
            case ViewState.NoResult:
                m_SearchPanle.gameObject.SetActive(false);
                m_SearchResult.gameObject.SetActive(true);
                m_StartRecordTrans.gameObject.SetActive(false);
                m_RecordingTrans.gameObject.SetActive(false);
                m_NoResultTrans.gameObject.SetActive(true);
                m_ResultTrans.gameObject.SetActive(false);

                // Fills the panel only when a response has been parsed; the not-found message
                // below is set either way.
                if (m_CurSearchData != null)
                {
                    m_ResultPanel.InitData(m_CurSearchData.Medias).Open(1, false);
                    m_InputMark.ShowOrHide(false);
                }
                // Shows the keyword as cut by LimitKeyWords; for example, a 12-character keyword
                // appears as its first 10 characters plus "...".
                m_NotFoundTxt.text = string.Format("抱歉,没有搜索到“{0}”相关内容", LimitKeyWords(VoiceInput));
                break;
            case ViewState.ShowResult:
                m_SearchPanle.gameObject.SetActive(false);
                m_SearchResult.gameObject.SetActive(true);
                m_StartRecordTrans.gameObject.SetActive(false);
                m_RecordingTrans.gameObject.SetActive(false);
                m_NoResultTrans.gameObject.SetActive(false);
                m_ResultTrans.gameObject.SetActive(true);
                if (m_CurSearchData != null)
                {
                    m_ResultPanel.InitData(m_CurSearchData.Medias).Open(1, false);
                    m_InputMark.ShowOrHide(false);
                    m_InputMark.markMove();
                }

                // Restores the page slider that LeaveState hid when the view left ShowResult.
                m_ResultPanel.RecoverPageSlider();
                break;
        }
    }

    private void LeaveState(ViewState _state)
    {
        switch (_state)
        {
            // The search response moves the view out of Recoarding, so this is where a recognised
            // keyword joins the history. Searches started while the view is in another state are
            // not added here.
            case ViewState.Recoarding:
                CancelInvoke("FinishRecord");
                CancelInvoke("SearchKeyWords");
                if (!string.IsNullOrEmpty(VoiceInput))
                    AddHistoryRecord(VoiceInput);
                break;
            case ViewState.ShowResult:
                m_ResultPanel.PauseToHidePageSlider();
                break;
        }
    }

    private void PostSearch(string keyWord)
    {
        // The input box shows the truncated keyword, while the full keyword is sent.
        m_InputField.text = LimitKeyWords(keyWord);
        // The callback changes state whenever the response arrives, whatever state the view is in
        // by then.
        SmurfsHttpInterface.Instance.GetSearchInfo(keyWord, (jd) =>
            {
                Debug.Log("搜索结果====》" + JsonMapper.ToJson(jd, false));
                // SearchData reads status, message, useTime and program from this "data" object.
                JsonData Data = jd["data"];
                // A non-empty "program" field is parsed into results; otherwise the no-result state
                // is shown.
                if (Data.GetValue("program", "") != "")
                {
                    SearchData sd = new SearchData();
                    sd.ParseJson(Data);

                    m_CurSearchData = sd;

                    // A present but empty program list parses to zero media and so ends in
                    // NoResult.
                    if (sd.Medias.Count > 0)
                    {
                        ChangeState(ViewState.ShowResult);
                    }
                    else
                    {
                        ChangeState(ViewState.NoResult);
                    }
                }
                else
                {
                    ChangeState(ViewState.NoResult);
                }
            }, null);
    }

    private void SearchHistoryRecord(string keyword)
    {
        // Set so that the not-found message shows this keyword.
        VoiceInput = keyword;
        PostSearch(keyword);
    }

    private void AddHistoryRecord(string record)
    {
        // Newest entries go first, then the list is trimmed to ten: with ten stored, adding one
        // gives eleven and RemoveRange(10, 1) drops the oldest. Duplicates are kept as separate
        // entries.
        m_HistoryRecordData.Insert(0, record);
        if (m_HistoryRecordData.Count > 10)
        {
            m_HistoryRecordData.RemoveRange(10, m_HistoryRecordData.Count - 10);
        }

        SaveHistoryData();
        RefreshHistory();
    }

    private void LoadHistoryData()
    {
        if (PlayerPrefs.HasKey("SearchHistory"))
        {
            string json = PlayerPrefs.GetString("SearchHistory");
            if (!string.IsNullOrEmpty(json))
            {
                // Entries are stored joined with ';', so splitting restores them in saved order;
                // an empty saved string leaves the list as it was.
                string[] history = json.Split(new char[] { ';' });
                m_HistoryRecordData = new List<string>(history);
            }
        }
    }

    private void SaveHistoryData()
    {
        if (m_HistoryRecordData == null)
            return;

        StringBuilder json = new StringBuilder();

        // Builds "a;b;c" by appending each entry with a trailing ';' and then removing the last
        // one; an empty list saves an empty string.
        for (int i = 0; i < m_HistoryRecordData.Count; i++)
        {
            json.Append(m_HistoryRecordData[i] + ";");
        }

        if (json.Length > 0)
            json.Remove(json.Length - 1, 1);

        PlayerPrefs.SetString("SearchHistory", json.ToString());
    }

    private void RefreshHistory()
    {
        // The whole history panel is hidden when there are no entries.
        if (m_HistoryRecordData.Count > 0)
        {
            m_HistoryListTrans.gameObject.SetActive(true);   
            m_HistoryList.SetData(m_HistoryRecordData);
        }
        else
        {
            m_HistoryListTrans.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Treats the message as a string array whose second element is the recognised keyword. Shorter
    /// arrays or an empty keyword are ignored, so the 6-second timer still runs.
    /// </summary>
    private void XunfeiRespondMsg(object _msg)
    {
        Debug.LogError("搜索关键字 = " + _msg);
        if (_msg != null)
        {
            string[] msg = (string[])_msg;
            if (msg.Length > 1 && !string.IsNullOrEmpty(msg[1]))
            {
                Debug.LogError("搜索关键字 = " + msg[1]);
                VoiceInput = msg[1];
                // Cancels the pending timed search, so the keyword is searched once and
                // immediately.
                CancelInvoke("SearchKeyWords");
                SearchKeyWords();
            }
        }
    }

    private void XunfeiErrorMsg(object _msg)
    {
    }

    public override void OnPause(BaseContext context)
    {
        base.OnPause(context);
        // Hides the page slider while paused; OnResume brings it back only in ShowResult.
        m_ResultPanel.PauseToHidePageSlider();
    }

    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);

        // Repeats the hide request from OnEnter each time the view resumes.
        NotificationCenter.GetInstance()
        .PostNotification(NotificationDefine.ENABLE_RIGHT_USERPANEL_EVENT, false);

        if(m_CurrentState == ViewState.ShowResult)
            m_ResultPanel.RecoverPageSlider();
    }

    /// <summary>
    /// Unlike the history item's version, this cuts at ten or more characters, so a keyword of
    /// exactly 10 characters gets "..." after all ten.
    /// </summary>
    private string LimitKeyWords(string words)
    {
        string currentWords = words;
        if (currentWords.Length >= 10)
            currentWords = currentWords.Substring(0, 10) + "...";
        return currentWords;
    }
}
