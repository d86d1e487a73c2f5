/*
 * Shows a TV series' picture, title and description, then builds range buttons of 18 episodes
 * each. For the selected range it builds one button per episode, and each plays its episode.
 * InitData only stores the data. Open clears the text fields, reads the series data and builds the
 * range buttons, then selects the first range by simulating a click on it. Each rebuild destroys
 * the buttons from the previous build.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class TVDetailPanel : BasePanel {
    public WebImage tvImage;
    public Text tvTitle;
    public Text tvBrief;

    public Transform episodeIndex;      //创建list
    public GameObject bigIndexBtn;      //点击显示剧集的按钮，转动字
    public Transform episodes;          //创建剧集按钮的地方
    public GameObject singleBtn;        //剧集所用的按钮

    private TVPlayData tvData;

    private int totalEpisode;

    private List<GameObject> bigIndexs = new List<GameObject>();
    private List<GameObject> singleIndexs = new List<GameObject>();

    public override BasePanel InitData(WData d)
    {
        panelData = d;
        return this;
    }

    /// <summary>
    /// 电视剧详情页，继承自basePanel。打开
    /// </summary>
    /// <param name="pageNum"></param>
    /// <param name="justRefresh"></param>
    public override void Open(int pageNum = 1, bool justRefresh = false)
    {
        Reset();
        tvData = panelData as TVPlayData;
        totalEpisode = tvData.TotleEpisode;
        tvImage.ImageUrl = tvData.BgPic;
        tvTitle.text = tvData.DisplayName;
        tvBrief.text = tvData.Description;
        InitBigIndex();
    }

    protected override void Reset()
    {
        totalEpisode = 0;
        tvImage.ImageUrl = null;
        tvTitle.text = "";
        tvBrief.text = "";
    }

    /// <summary>
    /// //电视剧详情页，生成大按钮组
    /// </summary>
    private void InitBigIndex()
    {
        for (int i = 0; i < bigIndexs.Count; i++)
        {
            Destroy(bigIndexs[i]);
        }
        bigIndexs.Clear();
        // E.g. 40 episodes give ceil(40 / 18) = 3 buttons, labelled 1-18, 19-36 and 37-40.
        for (int i = 0; i < Mathf.CeilToInt(totalEpisode / 18f); i++)
        {
            // Declared inside the loop so each click listener captures its own range.
            int min = 0;
            int max = 0;
            GameObject big = GameObject.Instantiate(bigIndexBtn, episodeIndex, false);
            bigIndexs.Add(big);
            big.SetActive(true);
            if ((i + 1) * 18 <= totalEpisode)
            {
                min = i * 18 + 1; max = i * 18 + 18;
            }
            else
            {
                min = i * 18 + 1;
                max = totalEpisode;
            }
            big.GetComponentInChildren<Text>().text = min + "-" + max;
            EventTrigger.Entry et = new EventTrigger.Entry();
            et.eventID = EventTriggerType.PointerClick;
            et.callback.AddListener((BaseEventData bd) => { OpenEpisodeListView(min, max); });
            // The template must carry an EventTrigger component; the new entry is added to its
            // existing triggers.
            big.GetComponent<EventTrigger>().triggers.Add(et);
            if (i == 0)
            {
                // Invoking the click directly shows the first range's episodes as soon as the
                // panel opens; the listener ignores the null event data.
                big.GetComponent<EventTrigger>().OnPointerClick(null);
            }
        }
    }
    /// <summary>
    /// 电视剧详情页，小按钮组
    /// </summary>
    /// <param name="min">大按钮所生成小按钮的下限</param>
    /// <param name="max">上限</param>
    private void OpenEpisodeListView(int min, int max)
    {
        for (int i = 0; i < singleIndexs.Count; i++)
        {
            Destroy(singleIndexs[i]);
        }
        singleIndexs.Clear();
        // Labels use 1-based episode numbers, while idx is the 0-based index into the drama list,
        // captured separately in each iteration for its listener.
        for (int i = min; i <= max; i++)
        {
            GameObject single = GameObject.Instantiate(singleBtn, episodes, false);
            singleIndexs.Add(single);
            single.SetActive(true);
            single.GetComponentInChildren<Text>().text = i.ToString();
            int idx = i - 1;
            single.GetComponent<Button>().onClick.AddListener(() => {
                // The detail is fetched when the button is clicked, not when it is built.
                VideoDetail vd = (tvData.GetDrama[idx] as DramaItem).GetDetail();
                // Episodes with no detail or no Url do nothing when clicked.
                if (vd != null && vd.Url != null)
                {
                    MovieMgr.Instance.PlayVideo(vd);
                }
            });
        }
    }

    /// <summary>
    /// 给其他手柄跳转时使用，该方法调用时一定是在第一集。
    /// </summary>
    public void PlayInOrder()
    {
        if (totalEpisode <= 0)
        {
            return;
        }
        // Plays the first drama entry with the same null checks the episode buttons use.
        VideoDetail vd = (tvData.GetDrama[0] as DramaItem).GetDetail();
        if (vd != null && vd.Url != null)
        {
            MovieMgr.Instance.PlayVideo(vd);
        }
    }
}
