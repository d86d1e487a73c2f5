/*
 * Runs branching playback over a graph of NODES held in CinemaInteractData, which Awake copies
 * from guiRootManager or OnEnable fetches through SmurfsHttpInterface and parses with LitJson.
 * UpdateCodeAndChildren makes a node current by caching its code, tip and dash-separated child
 * codes. ShowCommonRoot then turns up to three children into buttons under the common or hot root,
 * chosen by interactMode. ClickItem, or the MSG_INTERACT_NEXT message, reaches PlayNextMovie,
 * which rebuilds the current VideoDetail's media list from nextPlayNode, hands it to MovieMgr and
 * advances through EndPlayHandle. The static parentCode stack records nodes that were left, so
 * ClickLastPlay can step back, and ReStartPlay returns to the start node.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using Mivetix.Seldador;

public class CinemaInteractManager : MonoBehaviour
{
    public GameObject CommonRoot;
    public GameObject CommonItem;
    public GameObject BtnLastPlay;

    public GameObject HotRoot;
    public GameObject HotItem;
    public Text TitleTip;
    /// <summary>
    /// Node graph read by every lookup below, so it must be set before ShowCommonRoot,
    /// GetChildNodes or GetNodeByCode run.
    /// </summary>
    private CinemaInteractData mCinemaInteraData;

    //InractMode = 1 热点

    private int InractMode;

    /// <summary>
    /// Child codes of the current node in their string order, refilled by UpdateCodeAndChildren.
    /// </summary>
    private List<string> childrenCode = new List<string>();
    /// <summary>
    /// Static, so every instance shares it and it survives disable and re-enable. It is a stack of
    /// codes of nodes left by moving forward: UpdateCodeAndChildren pushes, ClickLastPlay pops and
    /// ReStartPlay clears it.
    /// </summary>
    public static List<string> parentCode = new List<string>();
    /// <summary>
    /// Code of the current node; static like parentCode, and pushed onto it before being replaced.
    /// </summary>
    public static string cCode;
    private string cName;
    private string cTip;
    /// <summary>
    /// Code of the node played when no choice is made; defaultisVisible decides whether it also
    /// gets a button.
    /// </summary>
    private string defaultItem;

    private bool defaultisVisible;
    private int duration;

    /// <summary>
    /// Node the next PlayNextMovie call will play; EndPlayHandle sets it back to null.
    /// </summary>
    private NODES nextPlayNode;
    /// <summary>
    /// Set by ClickLastPlay so the next UpdateCodeAndChildren does not push the node being left;
    /// that call clears it again.
    /// </summary>
    private bool isClicklast = false;

    /// <summary>
    /// JSON text of fetched interaction data, keyed by video id.
    /// </summary>
    private Hashtable mHashtable = new Hashtable();

    /// <summary>
    /// Buttons made by InitItemData; ShowCommonRoot destroys them before building new ones.
    /// </summary>
    private List<GameObject> listItem = new List<GameObject>();

    /// <summary>
    /// Rebuilds the choice UI for the current node. nextPlayNode is first preset to the default
    /// node, so that node plays if nothing is picked. With no children only this preset remains.
    /// With one child no buttons are shown, and the child becomes nextPlayNode unless the second
    /// default lookup finds defaultItem among the nodes and overrides it. With two or three
    /// children, buttons are built.
    /// </summary>
    public void ShowCommonRoot()
    {
        for (int i = 0; i < listItem.Count; i++)
        {
            Destroy(listItem[i]);
        }
        listItem.Clear();

        List<NODES> retNodes = GetChildNodes();

        TitleTip.gameObject.SetActive(false);
        TitleTip.text = cTip;

        DefaultItemCountDown();
        // The back button is offered only when there is a node to return to, so ClickLastPlay is
        // never reached with an empty stack from here.
        if(parentCode.Count>0)
        {
            BtnLastPlay.SetActive(true);
        }
        else
        {
            BtnLastPlay.SetActive(false);
        }
        
        if (retNodes.Count == 0)
        {
        }
        else if (retNodes.Count == 1)
        {
            nextPlayNode = retNodes[0];
            DefaultItemCountDown();
        }
        else
        {
            Debug.Log("InractMode2 = " + InractMode);
            if(InractMode==0)
            {
                ShowNormalRoot(retNodes);
            }
            else
            {
                ShowHotRoot(retNodes);
            }
        }
    }
    public void ShowNormalRoot(List<NODES> retNodes)
    {
        HotRoot.SetActive(false);
        CommonRoot.SetActive(true);

        // The tip set in ShowCommonRoot is shown only in this layout; ShowHotRoot keeps it hidden.
        TitleTip.gameObject.SetActive(true);
        for (int i = 0; i < retNodes.Count; i++)
        {
            InitItemData(retNodes[i],CommonRoot,CommonItem);
        }
    }
    public void ShowHotRoot(List<NODES> retNodes)
    {
        CommonRoot.SetActive(false);
        TitleTip.gameObject.SetActive(false);
        HotRoot.SetActive(true);
        for (int i = 0; i < retNodes.Count; i++)
        {
            InitItemData(retNodes[i], HotRoot, HotItem);
        }
    }


    /// <summary>
    /// Points nextPlayNode at the first entry of data.nodes whose code equals defaultItem.
    /// startNode is not searched, and when nothing matches, nextPlayNode keeps its old value.
    /// </summary>
    private void DefaultItemCountDown()
    {
        for (int i = 0; i < mCinemaInteraData.data.nodes.Count; i++)
        {
            if (mCinemaInteraData.data.nodes[i].code == defaultItem)
            {
                nextPlayNode = mCinemaInteraData.data.nodes[i];
                break;
            }
        }
    }

    /// <summary>
    /// Collects the current node's children in childrenCode order, first from data.nodes and then
    /// from startNode, so a child code equal to the start node's code loops back to it. The result
    /// is capped at three across both passes, and the default item is left out when it is hidden.
    /// Example: children "A-B-C-D", all in nodes, with hidden default D gives [A, B, C]. Children
    /// "A-B" with hidden default B gives [A], which ShowCommonRoot treats as a single path.
    /// Duplicate codes give duplicate entries.
    /// </summary>
    public List<NODES> GetChildNodes()
    {
        List<NODES> retNodes = new List<NODES>();
        for (int i = 0; i < this.childrenCode.Count; i++)
        {
            for (int j = 0; j < mCinemaInteraData.data.nodes.Count; j++)
            {
                if (mCinemaInteraData.data.nodes[j].code.Equals(childrenCode[i]))
                {
                    if (retNodes.Count < 3)
                    {
                        if (defaultisVisible==false&&childrenCode[i] == defaultItem)
                        {
                           
                        }
                        else
                        {
                            retNodes.Add(mCinemaInteraData.data.nodes[j]);
                        }
                    }
                    
                }
            }
        }

        for (int i = 0; i < this.childrenCode.Count; i++)
        {
            if (mCinemaInteraData.data.startNode.code.Equals(childrenCode[i]))
            {
                if (retNodes.Count < 3)
                {
                    if (defaultisVisible == false && childrenCode[i] == defaultItem)
                    {
                    }
                    else
                    {
                        retNodes.Add(mCinemaInteraData.data.startNode);
                    } 
                }
                
            }
        }
        return retNodes;
    }

    /// <summary>
    /// SelectedAfter flags the selection and deactivates this object before PlayNextMovie starts
    /// the node; EndPlayHandle then clears IsSelectInteract again.
    /// </summary>
    public void SetNextMovie(NODES nd)
    {
        nextPlayNode = nd;
        SelectedAfter();
        PlayNextMovie(null);
    }

    /// <summary>
    /// Logs the choice through ActivityLogMgr before playing it. vedioSid and vedioName carry the
    /// current node's code and title, while topicPageId and topicName carry the chosen node's.
    /// </summary>
    public void ClickItem(NODES nd)
    {
      
        PagePerStruct page = new PagePerStruct();
        Debug.LogError("cCode = " + cCode);
        page.vedioSid = cCode;
        page.vedioName = cName;
        page.topicPageId = nd.code;
        page.topicName = nd.title;

        page.currentPageId = "play";

        SynSingleton<ActivityLogMgr>.Instance.InteractSelectLog(page);


        SetNextMovie(nd);

    }

    private void SelectedAfter()
    {
        SynSingleton<MovieMgr>.Instance.IsSelectInteract = true;
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Also registered for MSG_INTERACT_NEXT, and msg is not read. With a node queued, the
    /// VideoDetail is refilled from it, the player is paused, MovieMgr plays it and the switch time
    /// is stored; EndPlayHandle then makes it current. With nothing queued and two or more choices
    /// visible, it returns and waits for a click. Otherwise it posts MSG_INTERACT_END and hides the
    /// back button.
    /// </summary>
    public void PlayNextMovie(System.Object msg)
    {
        VideoDetail detail = SynSingleton<MovieMgr>.Instance.CurrentUserData.CurrentVideoDetail;
        NODES currentNode;
        if (nextPlayNode!= null)
        {
            detail.Medias.Clear();
            currentNode = nextPlayNode;
            FillMedias(nextPlayNode, ref detail);
            Singleton_Des<CinemaPlayer>.Instance.PauseMovie();
            SynSingleton<MovieMgr>.Instance.PlayInteRactMovie(detail);
            SynSingleton<MovieMgr>.Instance.Interact_StartBufferTimeSwitch = DateTime.Now;
            Debug.LogError("MovieMgr.Instance.Interact_StartBufferTimeSwitch0 =" + MovieMgr.Instance.Interact_StartBufferTimeSwitch);
        }
        else
        {
            if (GetChildNodes() != null && GetChildNodes().Count > 1)
            {
                return;
            }
            currentNode = mCinemaInteraData.data.startNode;
            NotificationCenter.GetInstance().PostNotification(MsgDef.MSG_INTERACT_END, null);
            BtnLastPlay.SetActive(false);
            return;
        }

        EndPlayHandle(currentNode);
    }

    /// <summary>
    /// UpdateCodeAndChildren runs first because it reads nextPlayNode to decide whether to push the
    /// node being left; clearing nextPlayNode earlier would stop that push.
    /// </summary>
    void EndPlayHandle(NODES currentNode)
    {
        UpdateCodeAndChildren(currentNode);
        SynSingleton<MovieMgr>.Instance.IsSelectInteract = false;
        // mActiveTime is tipTime divided by ten, so "15000" gives 1500, and long.Parse throws on
        // text that is not a whole number. Without a tipTime, a very large value is used.
        if(currentNode.tipTime!=null)
        {
            MovieMgr.Instance.mActiveTime = long.Parse(currentNode.tipTime) / 10;
        }
        else
        {
            MovieMgr.Instance.mActiveTime = 1000000000;
        }

        nextPlayNode = null;
        HotRoot.SetActive(false);
        CommonRoot.SetActive(false);
        TitleTip.gameObject.SetActive(false);
        BtnLastPlay.SetActive(false);
    }


    /// <summary>
    /// Answers MSG_INTERACT_BACK by loading the start node's media into the current VideoDetail,
    /// emptying the history stack and making the start node current. Unlike PlayNextMovie, it
    /// neither pauses nor asks MovieMgr to play.
    /// </summary>
    public void ReStartPlay(System.Object msg)
    {
        VideoDetail detail = SynSingleton<MovieMgr>.Instance.CurrentUserData.CurrentVideoDetail;
        FillMedias(mCinemaInteraData.data.startNode, ref detail);
        parentCode.Clear();
        EndPlayHandle(mCinemaInteraData.data.startNode);
    }
    /// <summary>
    /// Builds one Media per mediaDto, with format and bitrate upper-cased. When several entries are
    /// "vr" or "moguv", the last one wins: for three dtos where the second and third match, the
    /// index ends at 2. With no dtos the list is empty and the index is -1.
    /// </summary>
    void FillMedias(NODES nextPlayNode, ref VideoDetail videoDetail)
    {
        videoDetail.Medias.Clear();
        // The last media plays unless a "vr"/"moguv" entry sets Url; then that entry plays.
        videoDetail.playMediaIndex = nextPlayNode.mediaDtos.Count - 1;

        for (int i = 0; i < nextPlayNode.mediaDtos.Count; i++)
        {
            VideoDetail.Media media = new VideoDetail.Media();
            media.Format = nextPlayNode.mediaDtos[i].renderType.ToUpper();
            media.BitRate = nextPlayNode.mediaDtos[i].resolution.ToUpper();
            media.Url = nextPlayNode.mediaDtos[i].playUrl;
            videoDetail.Medias.Add(media);
            if (nextPlayNode.mediaDtos[i].source == "vr" || nextPlayNode.mediaDtos[i].source == "moguv")
            {

                videoDetail.Url = nextPlayNode.mediaDtos[i].playUrl;
                videoDetail.playMediaIndex = i;
            }

            Debug.Log("videoDetail.Url = " + videoDetail.Url);
        }

    }
    public int sort( NODES first,NODES second)
    {
        return  0 ;
    }
    
    /// <summary>
    /// Clones a button template under parent. SetParent keeps the world transform, so local
    /// position, scale and rotation are reset afterwards; this puts every clone at the parent's
    /// origin at unit size. The clone is then activated and handed the node, this manager and the
    /// mode.
    /// </summary>
    public void InitItemData(NODES intedata, GameObject parent, GameObject item)
    {
        GameObject btn = Instantiate(item) as GameObject;
        btn.transform.SetParent(parent.transform);
        btn.transform.localPosition = Vector3.zero;
        btn.transform.localScale = Vector3.one;
        btn.transform.localRotation = Quaternion.identity;
        btn.SetActive(true);

        btn.GetComponent<CinemaInteractItem>().InitData(intedata,this,InractMode);
        
        listItem.Add(btn);
    }



    /// <summary>
    /// If guiRootManager already holds data, Awake has copied it and set the current node, so the
    /// buttons are built at once. Otherwise the data is fetched for the current video id. The
    /// callback caches the JSON, parses it, makes the start node current, reads the mode and then
    /// builds the buttons. Either way the object is added to RecticleManager, which OnDisable
    /// undoes.
    /// </summary>
    void OnEnable()
    {
        string code = MovieMgr.Instance.CurrentUserData.CurrentVideoDetail.Id;
        long topicId = 123;

        if(Singleton<guiRootManager>.Instance.mCinemaInteraData!=null)
        {
            Debug.Log("jinlai");
            ShowCommonRoot();
            
        }
        else
        {
            SmurfsHttpInterface.Instance.GetInteractSceneData(topicId, code, (data) =>
            {
                string json = data.ToJson();
                // The indexer replaces an entry already stored for this code, for example on a
                // second fetch.
                mHashtable[code] = json;

                mCinemaInteraData = LitJson.JsonMapper.ToObject<CinemaInteractData>(json);
                UpdateCodeAndChildren(mCinemaInteraData.data.startNode);

                InractMode = mCinemaInteraData.data.interactMode;

                Debug.Log("InractMode1 = " + InractMode);
                ShowCommonRoot();
            });
        }
        
         SynSingleton<RecticleManager>.Instance.AddGameObject(this.gameObject);
    } 

    /// <summary>
    /// True only when nextPlayNode is set and its code is among the current node's child codes.
    /// </summary>
    bool IsMyChild()
    {
        bool isMychild = false;

        if(nextPlayNode!=null)
        {
            for (int i = 0; i < childrenCode.Count; i++)

            {

                if (childrenCode[i].Equals(nextPlayNode.code))
                {
                    isMychild = true;
                }
            }
        }
        return isMychild;

    }
    /// <summary>
    /// Makes node current. Before the fields are overwritten, the outgoing cCode is pushed onto
    /// parentCode when the move goes forward to one of its children and is not a back step.
    /// Example: at A with child B queued, moving to B pushes A; going back from B sets isClicklast,
    /// so arriving at A pushes nothing.
    /// </summary>
    public void UpdateCodeAndChildren(NODES node)
    {
         if(nextPlayNode != null)
        {
            if (IsMyChild() && !isClicklast)
            {
                string parentcodestr = cCode;
                 
                Debug.Log("parentCodestr-1 = " + parentcodestr);
                parentCode.Add(parentcodestr);
            }
        }
       
        isClicklast = false;
            Debug.Log("parentCode = " + cCode);

        
        cTip = node.tip;
        cCode = node.code;
        cName = node.title;
            childrenCode.Clear();


        // A null or empty string leaves no children; otherwise codes are split on '-', so "A1-B2"
        // gives [A1, B2].
        if (node.childrenCode != null && !string.IsNullOrEmpty(node.childrenCode))
        {
            string[] mychildren = node.childrenCode.Split(new char[] { ('-') });
            for (int i = 0; i < mychildren.Length; i++)
            {
                childrenCode.Add(mychildren[i]);
            }
        }

        defaultItem = node.defaultItem;
        defaultisVisible = true;
        // A null or "0" defaultVisible hides the default item; any other text shows it.
        if (node.defaultVisible == null || node.defaultVisible == "0")
        {
            defaultisVisible = false;
        }
        if (node.tipTime != null)
            duration = int.Parse(node.tipTime);
    }

    /// <summary>
    /// Steps back one node. It pops the last code from parentCode, which throws if the stack is
    /// empty, and sets isClicklast so the move does not push again. An unknown code returns with
    /// the entry already popped.
    /// </summary>
    public void ClickLastPlay()
    {

        string selectcode = parentCode[parentCode.Count - 1];
        parentCode.RemoveAt(parentCode.Count - 1);
        isClicklast = true;

        NODES nd = GetNodeByCode(selectcode);
        if (nd == null) return;
        PlaySetting setting= MovieMgr.Instance.CurrentPlaySetting;
        // An unknown code has returned above, so nd is set here.
        if(nd.tipTime!=null)
        {
            MovieMgr.Instance.mActiveTime= long.Parse(nd.tipTime) / 10;
        }
        // Sets the resume point: tipTime "15000" sets mActiveTime to 1500 and CurrentProgress to
        // 15000. Without a tipTime, the previous mActiveTime is reused.
        setting.CurrentProgress = MovieMgr.Instance.mActiveTime * 10;
        setting.HistoryFlag = true;

        if (nd!=null)
        {
            SetNextMovie(nd);
        }

    }

    /// <summary>
    /// Returns the first node in data.nodes with this code, but startNode wins when its code also
    /// matches; returns null when nothing matches.
    /// </summary>
    NODES GetNodeByCode(string code)
    {
        NODES nd=null;
        for(int i=0;i< mCinemaInteraData.data.nodes.Count;i++)
        {
            if(mCinemaInteraData.data.nodes[i].code==code)
            {
                nd = mCinemaInteraData.data.nodes[i];
                break;
            }
        }

        if(mCinemaInteraData.data.startNode.code==code)
        {
            nd = mCinemaInteraData.data.startNode;
        }

        return nd;
    }

    void OnDisable()
    {
        SynSingleton<RecticleManager>.Instance.DeleteGameObject(this.gameObject);
    }

    /// <summary>
    /// The subscriptions are tied to the object's lifetime and removed in OnDestroy, so they stay
    /// active while the object is disabled. With cached data, the current node is restored from
    /// mDramInfo.currentNode when the play settings carry it; otherwise the start node is used.
    /// </summary>
    void Awake()
    {
        NotificationCenter.GetInstance().AddObsever(MsgDef.MSG_INTERACT_NEXT, PlayNextMovie);
        NotificationCenter.GetInstance().AddObsever(MsgDef.MSG_INTERACT_BACK, ReStartPlay);

        if(Singleton<guiRootManager>.Instance.mCinemaInteraData!=null)
        {
            mCinemaInteraData = Singleton<guiRootManager>.Instance.mCinemaInteraData;
            if (SynSingleton<MovieMgr>.Instance.CurrentPlaySetting.mDramInfo != null)
            {
                NODES nd = GetNodeByCode(SynSingleton<MovieMgr>.Instance.CurrentPlaySetting.mDramInfo.currentNode);
                UpdateCodeAndChildren(nd);
            }
            else
            {
                UpdateCodeAndChildren(mCinemaInteraData.data.startNode);
            }

            InractMode = mCinemaInteraData.data.interactMode;
            Debug.Log("InractMode0 = " + InractMode);
        }
    }
    void OnDestroy()
    {
        NotificationCenter.GetInstance().RemoveObsever(MsgDef.MSG_INTERACT_NEXT, PlayNextMovie);
        NotificationCenter.GetInstance().RemoveObsever(MsgDef.MSG_INTERACT_BACK, ReStartPlay);
    }
}
