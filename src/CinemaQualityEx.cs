/*
 * Shows and drives the quality buttons for the playing movie. Awake maps quality keys to button
 * transforms, with several keys sharing one button. Start and ResetButtonState show only the
 * buttons whose keys appear in URLList, hide HD without 4K support, and disable the current
 * quality's button to mark it. The resolution handlers pick a key from URLList, ask CinemaPlayer
 * to switch and broadcast the button's label on EVENT_MOVIE_QUALITY_INFORM, which ResetQualityView
 * also observes.
 */
using System;
using System.Collections.Generic;
using CustomEvent;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CinemaQualityEx : MonoBehaviour {
	private Transform controls;
	private string currentQuality;

	private Dictionary<string, Transform> qualityBtn;
	
	private Transform control;
	private bool activieScript;
	void Awake () {
		gameObject.SetActive (false);
		control = transform.GetChild (0);
        activieScript = false;
        gameObject.SetActive(true);

        qualityBtn = new Dictionary<string, Transform>();
        // ST and SDA share Q2; SD, SDB, TDA and TDB share Q3; HD alone uses Q4. Changing any alias
        // therefore changes the shared button.
        qualityBtn["ST"] = control.FindChild("Q2").FindChild("Img_btn");
        qualityBtn["SD"] = control.FindChild("Q3").FindChild("Img_btn");
        qualityBtn["HD"] = control.FindChild("Q4").FindChild("Img_btn");

        qualityBtn["SDA"] = control.FindChild("Q2").FindChild("Img_btn");
        qualityBtn["SDB"] = control.FindChild("Q3").FindChild("Img_btn");

        qualityBtn["TDA"] = control.FindChild("Q3").FindChild("Img_btn");
        qualityBtn["TDB"] = control.FindChild("Q3").FindChild("Img_btn");
    }

	void Start () {
		var quantityCount = Mathf.Min(MovieMgr.getSingleton().CurrentPlaySetting.MovieURLCnt, 4);

        qualityBtn["ST"].transform.parent.gameObject.SetActive(false);
        qualityBtn["SD"].transform.parent.gameObject.SetActive(false);
        qualityBtn["HD"].transform.parent.gameObject.SetActive(false);

        foreach (KeyValuePair<string, string> kvp in MovieMgr.Instance.CurrentPlaySetting.URLList)
        {
            // Every key in URLList must be one of the mapped keys, or the lookup throws
            // KeyNotFoundException.
            qualityBtn[kvp.Key].transform.parent.gameObject.SetActive(true);
        }

        // This broadcast is posted before the observer below is added.
        ResetQualityView(0);
		NotificationCenter.GetInstance().AddObsever(RecvMsgEventCode.EVENT_MOVIE_QUALITY_INFORM, ResetQualityView);
        
        qualityBtn[MovieMgr.Instance.CurrentPlaySetting.CurrentQuality].GetComponent<Button>().interactable = false;

        // Without 4K support the HD button stays hidden even when URLList has an HD entry.
        if(!PluginInterface.Is4kSupported())
        qualityBtn["HD"].transform.parent.gameObject.SetActive(false);
    }

    public void OnEnable()
    {
        if (qualityBtn != null && qualityBtn.Count != 0 && null != qualityBtn[MovieMgr.Instance.CurrentPlaySetting.CurrentQuality])
        {
            ResetButtonState();
            qualityBtn[MovieMgr.Instance.CurrentPlaySetting.CurrentQuality].GetComponent<Button>().interactable = false;
        }
    }

    /// <summary>
    /// Resetting only ST, SD and HD covers every key, since the aliases point at these same three
    /// buttons. Visibility is then rebuilt from URLList as in Start.
    /// </summary>
    public void ResetButtonState(){
        qualityBtn["ST"].GetComponent<Button>().interactable = true;
        qualityBtn["ST"].GetComponent<Button>().OnDeselect(null);


        qualityBtn["SD"].GetComponent<Button>().interactable = true;
        qualityBtn["SD"].GetComponent<Button>().OnDeselect(null);

        qualityBtn["HD"].GetComponent<Button>().interactable = true;
        qualityBtn["HD"].GetComponent<Button>().OnDeselect(null);

        qualityBtn["ST"].transform.parent.gameObject.SetActive(false);
        qualityBtn["SD"].transform.parent.gameObject.SetActive(false);
        qualityBtn["HD"].transform.parent.gameObject.SetActive(false);
        
        foreach(KeyValuePair<string, string> kvp in MovieMgr.Instance.CurrentPlaySetting.URLList)
        {
            qualityBtn[kvp.Key].transform.parent.gameObject.SetActive(true);
        }

        if(!PluginInterface.Is4kSupported())
        qualityBtn["HD"].transform.parent.gameObject.SetActive(false);
    }

	private void ResetQualityView(object msg){
        // A string message is the label posted by InvokeMsg, so only the highlight is refreshed;
        // answering it with InvokeMsg would post again and feed back here. Any other message, such
        // as the 0 from FreshImage, rebroadcasts the current quality.
        if (msg is string) { CurrentBtnHighLight(MovieMgr.getSingleton().CurrentPlaySetting.CurrentQuality); return; }
        InvokeMsg(MovieMgr.getSingleton().CurrentPlaySetting.CurrentQuality);
	}

    public void OnAutoResolution()
    {
        // Starts at ST and lets the last SDA, TDA or TDB key met in URLList order win. This
        // handler only broadcasts; it does not call ChooseQuality.
        string pQ = "ST";
        foreach (KeyValuePair<string, string> kvp in MovieMgr.Instance.CurrentPlaySetting.URLList)
        {
            if(kvp.Key.Equals("SDA"))
            {
                pQ = "SDA";
            }
            else if(kvp.Key.Equals("TDA"))
            {
                pQ = "TDA";
            }
            else if (kvp.Key.Equals("TDB"))
            {
                pQ = "TDB";
            }
        }

        InvokeMsg(pQ);
    }

    public void NormalResolution()
    {
        string pQ = "ST";
        foreach (KeyValuePair<string, string> kvp in MovieMgr.Instance.CurrentPlaySetting.URLList)
        {
            if (kvp.Key.Equals("SDA"))
            {
                pQ = "SDA";
            }
        }

        CinemaPlayer.Instance.ChooseQuality(pQ);

        InvokeMsg(pQ);
        CurrentBtnHighLight(pQ);
    }

    public void HDResolution()
    {
        // Defaults to SD. If several of TDA, TDB and SDB are present, the one enumerated last
        // wins.
        string pQ = "SD";
        foreach (KeyValuePair<string, string> kvp in MovieMgr.Instance.CurrentPlaySetting.URLList)
        {
            if (kvp.Key.Equals("TDA"))
            {
                pQ = "TDA";
            }
            else if (kvp.Key.Equals("TDB"))
            {
                pQ = "TDB";
            }
            else if (kvp.Key.Equals("SDB"))
            {
                pQ = "SDB";
            }
        }

        CinemaPlayer.Instance.ChooseQuality(pQ);

        InvokeMsg(pQ);
        CurrentBtnHighLight(pQ);
    }

    public void UHDResolution(){
		CinemaPlayer.Instance.ChooseQuality("HD");
		InvokeMsg("HD");
        CurrentBtnHighLight("HD");
	}
    
    public void InvokeMsg(string qualitMode)
    {
        // Records the key, then posts the text of the button's "Img_Icon" child; an unknown key
        // throws at the lookup.
        currentQuality = qualitMode;
        var transf = qualityBtn[qualitMode];

        if (null != transf.GetComponent<RectTransform>())
            NotificationCenter.GetInstance().PostNotification(RecvMsgEventCode.EVENT_MOVIE_QUALITY_INFORM, transf.transform.FindChild("Img_Icon").GetComponent<Text>().text);
    }

    public void CurrentBtnHighLight(string pQ){
        // Re-enables every button first so only the chosen one ends up disabled.
        ResetButtonState();
        qualityBtn[pQ].GetComponent<Button>().interactable = false;
    }

	public void OnDestroy(){
		NotificationCenter.GetInstance ().RemoveObsever (RecvMsgEventCode.EVENT_MOVIE_QUALITY_INFORM, ResetQualityView);
	}    

    public void FreshImage() {
        ResetQualityView(0);
    }
}
