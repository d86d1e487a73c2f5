/*
 * Holds the settings of the current playback: source, space and format modes, the quality key,
 * progress, per-quality URLs and mesh modes, and episode data. The constructor calls Resetting,
 * which restores the defaults and then calls ResetEposideInfo. ResetEposideInfo replaces the
 * per-episode dictionaries with new ones, so code still holding the old ones sees no later
 * changes.
 */
using System.Collections.Generic;
using RallaLia.UI;

public class PlaySetting
{
    public SourceMode CurrentSourceMode;
    public SpaceMode CurrentSpaceMode;
    public BaseContext Context;
    public string CurrentQuality;
    public FormatMode CurrentFormatMode;
    public float CurrentProgress;

    public bool AppFlag;
    public bool HistoryFlag;
    public bool FromApp;

    public Dictionary<string, string> URLList;

    public Dictionary<string, ModelMode> VideoMeshMode;

    /// <summary>
    /// Returns CM_SPHERE when no modes are stored. Otherwise it returns the mode for
    /// CurrentQuality, and it throws if that quality has no entry.
    /// </summary>
    public ModelMode CurrentCBMode
    {
        get
        {
            if (VideoMeshMode.Count == 0)
            {
                return ModelMode.CM_SPHERE;
            }
            else
            {
                return VideoMeshMode[CurrentQuality];
            }
        }
    }

    public Dictionary<string, string> renderTypeList;

    public AdajcentVideodetails AdajcentVideoDetails;

    //电影内容相关

    public int CurrentEpisode;// 当前集数

    public List<WData> VideoPlayList;// 当前剧集列表


    public DramaInfo mDramInfo;//剧集信息


    public PlaySetting()
    {
        Resetting();
    }

    public void Resetting()
    {
        CurrentSourceMode = SourceMode.SM_OFFLINE;
        CurrentSpaceMode = SpaceMode.SM_Pano;
        // "ST" is the default quality key used to index URLList and VideoMeshMode.
        CurrentQuality = "ST";
        CurrentFormatMode = FormatMode.FM_2D;
        FromApp = false;

        CurrentEpisode = 0;
        VideoPlayList = null;
       
        ResetEposideInfo();
    }

    public void ResetEposideInfo()
    {
        movieLength = 0;
        URLList = new Dictionary<string, string>();
        CurrentProgress = 0;

        HistoryFlag = false;
        AdajcentVideoDetails = new AdajcentVideodetails();

        VideoMeshMode = new Dictionary<string, ModelMode>();
        ClearURLS();
    }

    public int MovieURLCnt
    {
        get
        {
            int cnt = 0;
            cnt = URLList.Count;
            UnityEngine.Debug.Log("MovieURLCnt0" + cnt);
            // An "HD" entry is not counted when 4K is unsupported. For example, keys ST and HD
            // without 4K support give a count of 1.
            if (!PluginInterface.Is4kSupported() && URLList.ContainsKey("HD"))
            {
                cnt--;
            }
            UnityEngine.Debug.Log("MovieURLCnt" + cnt);
            return cnt;
        }
    }

    public PayModel mPaymodel;

    public float movieLength;

    public void ClearURLS()
    {
        URLList.Clear();
    }
}
