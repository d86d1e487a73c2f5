/*
 * Defines the contract for panels: InitData stores a WData and returns the panel so Open can be
 * chained onto it, and Open renders a page, which subclasses record in currentPageIndex for
 * CurrentPageNum.
 */
using Mivetix;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 电影、剪辑包、直播频道、 栏目等基类
/// </summary>
public abstract class BasePanel : MonoBehaviour
{
    public WData Data
    {
        get { return panelData; }
    }
    protected WData panelData;
    /// <summary>
    /// Stays 0 until a subclass opens a page; CompilationPanel sets it only to a valid 1-based
    /// page.
    /// </summary>
    protected int currentPageIndex = 0;

    /// <summary>
    /// 页面当前的页码
    /// </summary>
    public int CurrentPageNum
    {
        get
        {
            return currentPageIndex;
        }
    }

    /// <summary>
    /// 清除UI
    /// </summary>
    protected abstract void Reset();
    /// <summary>
    /// 初始化数据
    /// </summary>
    public abstract BasePanel InitData(WData d);
    public abstract void Open(int pageNum = 1, bool justRefresh=false);
}
