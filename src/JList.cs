/*
 * Shows a scrollable list from an RListDataRenderer by giving every data index an empty
 * RectTransform placeholder under Root, and attaching a pooled real item only to the placeholders
 * whose rectangle overlaps the viewport. SetListDataRenderer rebuilds the placeholders and runs
 * the visibility check, and every scroll change runs that check again through
 * ScrollRectValueChange. _itemList maps each index that currently has a real item to that item.
 * Item clicks arrive in EventHandler and go to SelectItem, which edits _selectList according to
 * SType and pushes the new state to the items on screen. Awake must run before a renderer is set,
 * because Awake creates the pool.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//列表显示UI组件
public class JList : MonoBehaviour, IUEventListener
{
    /// <summary>
    /// Awake subscribes to this ScrollRect's value changes, so it must be assigned before Awake
    /// runs.
    /// </summary>
    [SerializeField]
    private ScrollRect _scrollRect;
    /// <summary>
    /// Template that the pool clones for each real item; Awake reads it once when it creates the
    /// pool.
    /// </summary>
    [SerializeField]
    private GameObject _classItem;

    /// <summary>
    /// EventHandler treats an event as an item click only when its type equals this string.
    /// </summary>
    private string ITEM_SELECT_EVENT = "click";

    //选中的index集合
    List<int> _selectList = new List<int>();

    //空item的集合，最终是为了显示这些item但是此时没有item，所以只需要占位所以使用空的GameObject
    List<GameObject> _itemEmpty = new List<GameObject>();

    //list，key是当前显示的index，value是实物的类的GameObject
    Dictionary<int, GameObject> _itemList = new Dictionary<int, GameObject>();

    /// <summary>
    /// Read on each SelectItem call, so changing it affects later clicks only; indices already in
    /// _selectList stay as they are.
    /// </summary>
    public SelectType SType = SelectType.None;


    /// <summary>
    /// For a click, the index comes from the sender's IIndex component, which
    /// CreateRealItemAddUpdateItemInfo set when the item was shown. A sender without IIndex gives
    /// null from GetComponent, and reading index then throws. Returns false for every event.
    /// </summary>
    public bool EventHandler(string eventType, UEventData eventData, GameObject eventGameObject)
    {
        if (eventType == ITEM_SELECT_EVENT)
        {
            int index = eventGameObject.GetComponent<IIndex>().index;
            SelectItem(index);
        }
        return false;
    }

    
    /// <summary>
    /// Awake reads the field behind this setter, so a ScrollRect set after Awake is not subscribed
    /// to.
    /// </summary>
    public ScrollRect SRect {
        set { _scrollRect = value; }
    }
    /// <summary>
    /// The pool captures the template in Awake, so a value set after Awake is not used by the pool.
    /// </summary>
    public GameObject ClassItem {
        set { _classItem = value; }
    }

    //设置列表数据提供的类，至此之后这个item的mv（数据和显示）已经分离
    public void SetListDataRenderer(RListDataRenderer list)
    {
        // Setting the same renderer again does nothing, so the list and the selection are not
        // rebuilt.
        if (list == _dataRenderer) return;
        _dataRenderer = list;

        // Item update events from the renderer reach UpdateItemData through
        // RendererDataEventHandler.
        _dataRenderer.onDataListener.AddListener(RendererDataEventHandler);

        // Order matters. The old items and placeholders go first. The selection is cleared because
        // its indices refer to the old data. Then one placeholder per entry is built, and the
        // visible ones are filled.
        RemoveAllItems();
        _selectList.Clear();
        CreateEmptyObject();
        CheckRealItemInTheView();
    }

    /// <summary>
    /// Root holds the placeholders, and its anchoredPosition serves as the scroll offset; ViewPort
    /// supplies the visible width and height.
    /// </summary>
    public RectTransform Root;
    public RectTransform ViewPort;

    /// <summary>
    /// Holds real item objects cloned from _classItem; created in Awake and shared by all indices.
    /// </summary>
    GameObjectPool _objectPool;

    private void Awake()
    {
        _scrollRect.onValueChanged.AddListener(ScrollRectValueChange);

        _objectPool = GameObjectPool.CreatePool(_classItem);

    }

    RListDataRenderer _dataRenderer;
    /// <summary>
    /// Only UPDATA_ITEM is acted on; any other event type is ignored.
    /// </summary>
    void RendererDataEventHandler(string type,int index)
    {
        switch (type)
        {
            case RListDataRenderer.UPDATA_ITEM:
                UpdateItemData(index);
                break;
        }
    }
    //保存当前的选择的数据
    public System.Action<int> OnSelectValueChange;

    //创建空item对象，用来占位的
    void CreateEmptyObject()
    {

        // One placeholder per data entry, so an index into _itemEmpty equals the data index. The
        // (0,1) pivot makes anchoredPosition the top-left corner, which the overlap test in
        // CheckRealItemInTheView relies on.
        for (int i = 0; i < _dataRenderer.Count; i++)
        {
            GameObject go = new GameObject();
            RectTransform rectTransform = go.AddComponent<RectTransform>();
            rectTransform.pivot = new Vector2(0, 1.0f);
            _itemEmpty.Add(go);
            go.transform.SetParent(Root, false);
        }

        // Forces positions and sizes to be computed now, so the first overlap check sees real
        // rectangles rather than zero-sized ones.
        LayoutRebuilder.ForceRebuildLayoutImmediate(Root);
    }

    //根据数据，更新显示的item
    void UpdateItemData(int index)
    {
        // Only an index that has a real item and non-null data is refreshed. Off-screen indices
        // get their data when they are created. The real item must carry IData here.
        WData item = _dataRenderer.GetItemByIndex(index);
        if (_itemList.ContainsKey(index) && item != null)
        {
            GameObject itemGo = _itemList[index];

            IData iitem = itemGo.GetComponent<IData>();

            //重新将value设置到item上，使得item根据数据显示内容
            iitem.data = item;
        }
    }

    //xianList的滚动事件
    private void ScrollRectValueChange(Vector2 value)
    {
        CheckRealItemInTheView();
    }

    //xianList的滚动事件监听
    void CheckRealItemInTheView()
    {
        // Builds the visible area in content space, with y growing downward.
        int size = _itemEmpty.Count;

        Rect rect = ViewPort.rect;

        // A content scrolled left has a negative anchored x, so the view starts at -x. A content
        // scrolled up has a positive anchored y, which is used as is. Example: Root at (-120, 300)
        // with a 400x600 viewport gives the view rect (120, 300, 400, 600).
        float x = Root.anchoredPosition.x <= 0 ? -Root.anchoredPosition.x : 0;
        float y = Root.anchoredPosition.y <= 0 ? 0 : Root.anchoredPosition.y;

        Rect r = new Rect(x, y, rect.width, rect.height);

        for (int i = 0; i < size; i++)
        {
            GameObject go = _itemEmpty[i];
            RectTransform a = go.GetComponent<RectTransform>();

            // The placeholder's y is negated onto the same downward axis. A placeholder at (0,
            // -350) of size 400x100 becomes the rect (0, 350, 400, 100), which overlaps the
            // example view above.
            Vector2 po = new Vector2(a.anchoredPosition.x, -a.anchoredPosition.y);

            Rect jRect = new Rect(po, a.sizeDelta);

            if (r.Overlaps(jRect))
            {
                // An empty placeholder that comes into view gets a pooled item filled for index i,
                // parented under it without keeping world position.
                if (go.transform.childCount == 0)
                {
                    //进入视图区域，创建真正的item展示出来
                    GameObject realitem = CreateRealItemAddUpdateItemInfo(i);
                    realitem.transform.SetParent(go.transform, false);
                    _itemList[i] = realitem;
                }
            }
            else
            {
                // Out of view, the placeholder's first child goes back to the pool and the index
                // leaves _itemList, so updates and selection refreshes skip it.
                if (go.transform.childCount != 0)
                {
                    GameObject sp = go.transform.GetChild(0).gameObject;
                    _objectPool.ReleaseItem(sp);
                    _itemList.Remove(i);
                }
            }
        }
    }

    //根据index创建出一个显示的item
    GameObject CreateRealItemAddUpdateItemInfo(int index)
    {
        //从对象池捞一个挺好的~
        GameObject obj = _objectPool.GetItem();

        // Each of the three interfaces is optional here. The item gets its data, its selected flag
        // from _selectList, and the index that EventHandler later reads on click.
        IData idata = obj.GetComponent<IData>();
        ISelect select = obj.GetComponent<ISelect>();
        IIndex iindex = obj.GetComponent<IIndex>();

        WData value = _dataRenderer[index];
        bool selected = _selectList.Contains(index);

        if (idata != null) idata.data = value;
        if (select != null) select.selected = selected;
        if (iindex != null) iindex.index = index;

        return obj;
    }

    //清楚所有左右item
    void RemoveAllItems()
    {
        // Real items go back to the pool first, then every child of Root is detached and
        // destroyed.
        foreach (int key in _itemList.Keys)
        {
            GameObject g = _itemList[key];
            _objectPool.ReleaseItem(g);
        }

        while (Root.childCount != 0)
        {
            GameObject go = Root.GetChild(0).gameObject;
            // Detaching lowers childCount at once; Destroy only takes effect at the end of the
            // frame, so without the detach the loop would never end.
            go.transform.SetParent(null, false);
            Object.Destroy(go);
        }

        _itemEmpty.Clear();
        _itemList.Clear();
    }

    //列表不同的选择类型
    public enum SelectType
    {
        /// <summary>
        /// None ignores clicks, Single keeps at most one index, and MultiSelect toggles each index
        /// on its own.
        /// </summary>
        None = 0,
        Single = 1,
        MultiSelect = 2
    }

    public void MoveToTop()
    {
        // In a ScrollRect, normalized 1 is the top vertically and the right end horizontally. The
        // resulting value change also refreshes which items are shown.
        _scrollRect.horizontalNormalizedPosition = 1;
        _scrollRect.verticalNormalizedPosition = 1;
    }
    public void MoveToLower()
    {
        // Normalized 0 is the bottom vertically and the left end horizontally.
        _scrollRect.horizontalNormalizedPosition = 0;
        _scrollRect.verticalNormalizedPosition = 0;
    }

    public List<int> GetSelectList()
    {
        // Returns the live list, not a copy; a caller that edits it changes the selection without
        // refreshing any item.
        return _selectList;
    }

    /// <summary>
    /// 选中一个item根据type会有单选，多选等等此类功能层次上不处理具体的逻辑，单纯查询item是否被选中
    /// </summary>
    /// <param name="index"></param>
    public void SelectItem(int index)
    {
        //不是显示的就没有必要处理啦
        GameObject itemGameObject = !_itemList.ContainsKey(index) ? null : _itemList[index];

        switch (SType)
        {
            case SelectType.None:
                break;
            case SelectType.Single:
                // The old selection is copied before it changes, so the items that lost it can be
                // refreshed. Example: with {3}, a click on 5 gives {5} and refreshes 5, then 3. A
                // second click on 5 gives {} and refreshes 5 only.
                List<int> previous = new List<int>(_selectList);
                if (_selectList.Contains(index))
                {
                    _selectList.Clear();
                }
                else
                {
                    _selectList.Clear();
                    _selectList.Add(index);
                }
                // The clicked item and any item that lost its selection are refreshed.
                UpdateItemSelect(index);
                foreach (int prev in previous)
                {
                    if (prev != index) UpdateItemSelect(prev);
                }
                break;
            case SelectType.MultiSelect:
                // Toggles one index and leaves the others alone. Example: with {1, 4}, a click on
                // 4 gives {1}, and a click on 2 gives {1, 2}.
                if (!_selectList.Contains(index))
                {
                    _selectList.Add(index);
                }
                else
                {
                    _selectList.Remove(index);
                }
                UpdateItemSelect(index);
                break;
            default:
                break;
        }
    }

    //更新item的选择状态
    void UpdateItemSelect(int index)
    {
        GameObject itemGameObject = null;
        // Only indices on screen are touched; hidden ones read _selectList when they are next
        // created. Unlike at creation, ISelect is required here.
        if (!_itemList.ContainsKey(index)) return;

        itemGameObject = _itemList[index];

        ISelect select = itemGameObject.GetComponent<ISelect>();

        select.selected = _selectList.Contains(index);
    }
}
