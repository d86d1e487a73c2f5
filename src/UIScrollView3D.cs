/*
 * Lays its children out in lines around a horizontal axis through this object, like a drum, and
 * spins that drum in response to Move. Awake measures the items, places each line DiffAngle
 * further round the circle, sets alpha from depth and disables lines past one full turn. Update
 * applies the angular speed within the allowed overshoot, refreshes alpha, toggles lines near the
 * wrap point, syncs both scrollbars and decays the speed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class UIScrollView3D : MonoBehaviour
{
    /// <summary>
    /// Each callback receives one line's items. ItemAppear fires when Update enables a line near
    /// the wrap point, ItemDisappear when it disables one, and ItemAlpha when the line's last
    /// computed value is below 0.5.
    /// </summary>
    public delegate void ScrollbarCallBack(List<VR_UI_SYSTEM.UIItem> pList);
    public ScrollbarCallBack ItemAppear;
    public ScrollbarCallBack ItemDisappear;
    public ScrollbarCallBack ItemAlpha;
    /// <summary>
    /// Row is the number of items per line; it must be above zero when there are children, since
    /// Awake divides by it.
    /// </summary>
    public int Row = 0;
    public float InitAngle = -90.0f;//起始角度
    public float Deviation = 50.0f;//允许偏差角度
    public float AlignWidth = 0.0f;//水平间距
    public float AlignHeight = 0.0f;//垂直间距
    public float DiffAngle = 30;//间距角度
    public float BeginAlpha = 200;//开始渐变距离
    public float MoveSpeed = 3.0f;//运动速度

    private float Width = 0f;
    private float Height = 0f;

    public Scrollbar _ScrollBar1 = null;
    public Scrollbar _ScrollBar2 = null;

    /// <summary>
    /// direction is the sign of the last Move input; aSpeed is the current step in degrees per
    /// frame, set by Move and decayed in Update.
    /// </summary>
    private float direction = 0;
    private float aSpeed = 0;
    
    /// <summary>
    /// After Awake, _TotalAngle equals the line count times DiffAngle (4 lines at 30 give 120).
    /// Update keeps TotalAngle within Deviation of the range 0 to that value.
    /// </summary>
    private float TotalAngle = 0;//当前滑动的角度
    private float _TotalAngle = 0f;//包含所有ScrollView显示角度
    private float _Angle = 0;//item角度
    private int childCount = 0;

    private Transform[] childs = null;
    private List<List<VR_UI_SYSTEM.UIItem>> _list = null;

    void Awake()
    {
        _list = new List<List<VR_UI_SYSTEM.UIItem>>();

        _Angle = InitAngle;

        childCount = this.transform.childCount;
        if (childCount > 0)
        {
            if (null != (childs = new Transform[childCount]))
            {
                for (int i = 0; i < childCount; i++)
                    childs[i] = this.transform.GetChild(i);
            }

            // Ceiling division: 7 children with Row 3 give (7+2)/3 = 3 lines, and the last line
            // holds one item.
            int MaxLine = (childCount + Row - 1) / Row;
            for (int i = 0; i < MaxLine; i++)
            {
                List<VR_UI_SYSTEM.UIItem> _childs = new List<VR_UI_SYSTEM.UIItem>();
                if (null != _childs)
                {
                    for (int j = 0; j < Row; j++)
                    {
                        int index = i * Row + j;
                        if (index < childs.Length)
                        {
                            //计算Item大小
                            RectTransform itemRect = childs[index].GetComponent<RectTransform>();
                            // Only the last item's size is kept, and all later layout and alpha
                            // math uses it, so items are assumed to share one size.
                            Width = itemRect.rect.width;
                            Height = itemRect.rect.height;

                            //设置Item位置
                            childs[index].rotation = Quaternion.identity;
                            // x centers the columns: with Row 3 and a pitch of 100 they sit at
                            // -100, 0 and 100. y and z place the line on a circle whose radius is
                            // Height plus AlignHeight, so at -90 degrees the line sits at y 0 and
                            // z minus the radius.
                            childs[index].localPosition = new Vector3(-(Row - 1) / 2.0f * (Width + AlignWidth) + j * (Width + AlignWidth),
                                                                    Mathf.Cos(_Angle * Mathf.PI / 180) * (AlignHeight + Height), Mathf.Sin(_Angle * Mathf.PI / 180) * (AlignHeight + Height));

                            VR_UI_SYSTEM.UIItem _item = new VR_UI_SYSTEM.UIItem(childs[index]);
                            // value is the distance from the item to z = radius, mapped to alpha
                            // as max(value - radius - BeginAlpha, 1) / radius. With radius 100 and
                            // BeginAlpha 0, z -100 gives 200 and alpha 1, while z 0 gives 100 and
                            // alpha 0.01.
                            float value = Mathf.Abs((Vector3.forward * (Height + AlignHeight)).z - childs[index].localPosition.z);
                            if (null != _item)
                            {
                                if (_TotalAngle < 360)
                                {
                                    float alpha = Mathf.Max((value - (AlignHeight + Height) - BeginAlpha), 1) / (AlignHeight + Height);
                                    _item.SetAlpha(alpha);
                                }
                                else
                                {
                                    _item.enabled = false;
                                }
                            }
                            _childs.Add(_item);
                        }
                    }
                    _TotalAngle += DiffAngle;

                    _Angle += DiffAngle;
                    _Angle = _Angle % 360;
                }
                if (null != _childs && null != _list)
                    _list.Add(_childs);
            }
        }

        if (null != _ScrollBar1 && null != _ScrollBar2)
        {
            // Row / 2 is integer division, so Row 3 puts each bar 2.5 item pitches out; each bar
            // is four radii tall.
            _ScrollBar1.transform.localPosition = new Vector3((float)((Row / 2) + 1.5) * (Width + AlignWidth), 0, 0);
            RectTransform Scrollbar1_Transform = _ScrollBar1.GetComponent<RectTransform>();
            Scrollbar1_Transform.sizeDelta = new Vector2(10f, 4.0f * (AlignHeight + Height));
            // The handle size is one line's share of the total, e.g. 30 / 120 = 0.25.
            _ScrollBar1.size = DiffAngle / _TotalAngle;

            _ScrollBar2.transform.localPosition = new Vector3(-(float)((Row / 2) + 1.5) * (Width + AlignWidth), 0, 0);
            RectTransform Scrollbar2_Transform = _ScrollBar2.GetComponent<RectTransform>();
            Scrollbar2_Transform.sizeDelta = new Vector2(10f, 4.0f * (AlignHeight + Height));
            _ScrollBar2.size = DiffAngle / _TotalAngle;

            AlphaAnimation(0);
        }
    }

    private void AddItem(Transform pItem)
    {
        int MaxRow = childCount % Row;
        int MaxLine = childCount / Row;

        if (null != _list)
        {
            List<VR_UI_SYSTEM.UIItem> _childs = _list[MaxLine];
            if (null == _childs)
            {
                _childs = new List<VR_UI_SYSTEM.UIItem>();
                _list.Add(_childs);
            }
            //计算Item大小
            RectTransform itemRect = pItem.GetComponent<RectTransform>();
            Width = itemRect.rect.width;
            Height = itemRect.rect.height;

            //设置Item位置
            pItem.rotation = Quaternion.identity;
            pItem.localPosition = new Vector3(-(Row - 1) / 2.0f * (Width + AlignWidth) + MaxRow * (Width + AlignWidth),
                                                    Mathf.Cos(_Angle * Mathf.PI / 180) * (AlignHeight + Height), Mathf.Sin(_Angle * Mathf.PI / 180) * (AlignHeight + Height));

            VR_UI_SYSTEM.UIItem _item = new VR_UI_SYSTEM.UIItem(pItem);
            float value = Mathf.Abs((Vector3.forward * (Height + AlignHeight)).z - pItem.localPosition.z);
            if (null != _item)
            {
                if (_TotalAngle < 360)
                {
                    float alpha = Mathf.Max((value - (AlignHeight + Height) - BeginAlpha), 1) / (AlignHeight + Height);
                    _item.SetAlpha(alpha);
                }
                else
                {
                    _item.enabled = false;
                }
            }
            _childs.Add(_item);
            
            _TotalAngle += DiffAngle;

            _Angle += DiffAngle;
            _Angle = _Angle % 360;
            childCount++;
        }
    }

    void Update()
    {
        // A step that would move the candidate outside -Deviation to _TotalAngle + Deviation is
        // dropped and the speed is zeroed; with 120 and 50 the allowed range is -50 to 170.
        float _aSpeed = aSpeed * MoveSpeed;
        float nTotalAngle = TotalAngle;
        nTotalAngle += _aSpeed;
        if (nTotalAngle < -Deviation || nTotalAngle > _TotalAngle + Deviation)
        {
            _aSpeed = 0;
            aSpeed = 0;
        }
        else
            TotalAngle = nTotalAngle;

        for (int i = 0; i < _list.Count; i++)//遍历行
        {
            List<VR_UI_SYSTEM.UIItem> list = _list[i];
            float value = 0;
            for (int j = 0; j < list.Count; j++)
            {
                // Each item orbits this object's position about the world x axis, and then its
                // rotation is reset so it keeps the same facing.
                list[j]._transform.RotateAround(this.transform.position, Vector3.right, _aSpeed);
                list[j]._transform.rotation = Quaternion.identity;
                value = Mathf.Abs((Vector3.forward * (Height + AlignHeight)).z - list[j]._transform.localPosition.z);
                VR_UI_SYSTEM.UIItem node = list[j];
                if (null != node && node.enabled)
                {
                    value = Mathf.Max((value - (AlignHeight + Height) - BeginAlpha), 1) / (AlignHeight + Height);
                    node.SetAlpha(value);
                }
            }
            // value holds the last item's result: its alpha if that item is enabled, otherwise its
            // raw distance.
            if (value < 0.5f && null != ItemAlpha)//正中心位置
                ItemAlpha(list);
        }

        // Line toggling starts only past a full turn from InitAngle; with -90, that means
        // TotalAngle above 450.
        float temp = TotalAngle + InitAngle;
        if (temp > 360)
        {
            // TotalAngle 480 gives temp 390 and index (390-360)/30 = 1. Turning backward enables
            // lines index-2 to index+1 and raises ItemAppear; otherwise line index is disabled and
            // ItemDisappear is raised.
            int index = (int)((temp - 360) / DiffAngle);
            if (index >= 0 && index < _list.Count)
            {
                if (aSpeed < 0)
                {
                    for (int i = index - 2; i < index + 2; i++)
                    {
                        if (i >= 0 && i < _list.Count)
                        {
                            List<VR_UI_SYSTEM.UIItem> list = _list[i];
                            for (int j = 0; j < list.Count; j++)
                            {
                                list[j].enabled = aSpeed < 0;

                                float value = Mathf.Abs((Vector3.forward * (Height + AlignHeight)).z - list[j]._transform.localPosition.z);
                                float alpha = Mathf.Max((value - (AlignHeight + Height) - BeginAlpha), 1) / (AlignHeight + Height);
                                list[j].SetAlpha(alpha);
                            }
                            if (aSpeed < 0)
                            {
                                if (null != ItemAppear)
                                    ItemAppear(list);
                            }
                            else if (null != ItemDisappear)
                                ItemDisappear(list);
                        }
                    }
                }
                else
                {
                    List<VR_UI_SYSTEM.UIItem> list = _list[index];
                    for (int j = 0; j < list.Count; j++)
                    {
                        list[j].enabled = aSpeed < 0;

                        float value = Mathf.Abs((Vector3.forward * (Height + AlignHeight)).z - list[j]._transform.localPosition.z);
                        float alpha = Mathf.Max((value - (AlignHeight + Height) - BeginAlpha), 1) / (AlignHeight + Height);
                        list[j].SetAlpha(alpha);
                    }
                    if (aSpeed < 0)
                    {
                        if (null != ItemAppear)
                            ItemAppear(list);
                    }
                    else if (null != ItemDisappear)
                        ItemDisappear(list);
                }
            }

            index = (int)((temp) / DiffAngle);
            if (index >= 0 && index < _list.Count)
            {
                if (aSpeed > 0)
                {
                    for (int i = index - 2; i < index + 2; i++)
                    {
                        if (i >= 0 && i < _list.Count)
                        {
                            List<VR_UI_SYSTEM.UIItem> list = _list[i];
                            for (int j = 0; j < list.Count; j++)
                            {
                                list[j].enabled = aSpeed > 0;

                                float value = Mathf.Abs((Vector3.forward * (Height + AlignHeight)).z - list[j]._transform.localPosition.z);
                                float alpha = Mathf.Max((value - (AlignHeight + Height) - BeginAlpha), 1) / (AlignHeight + Height);
                                list[j].SetAlpha(alpha);
                            }
                            if (aSpeed > 0)
                            {
                                if (null != ItemAppear)
                                    ItemAppear(list);
                            }
                            else if (null != ItemDisappear)
                                ItemDisappear(list);
                        }
                    }
                }
                else
                {
                    List<VR_UI_SYSTEM.UIItem> list = _list[index];
                    for (int j = 0; j < list.Count; j++)
                    {
                        list[j].enabled = aSpeed > 0;

                        float value = Mathf.Abs((Vector3.forward * (Height + AlignHeight)).z - list[j]._transform.localPosition.z);
                        float alpha = Mathf.Max((value - (AlignHeight + Height) - BeginAlpha), 1) / (AlignHeight + Height);
                        list[j].SetAlpha(alpha);
                    }
                    if (aSpeed > 0)
                    {
                        if (null != ItemAppear)
                            ItemAppear(list);
                    }
                    else if (null != ItemDisappear)
                        ItemDisappear(list);
                }
            }
        }
        if (null != _ScrollBar1 && null != _ScrollBar2)
        {
            // The bars follow this frame's candidate angle, e.g. 60 / 120 = 0.5.
            float value = nTotalAngle / _TotalAngle;
            _ScrollBar1.value = value;
            _ScrollBar2.value = value;
        }

        // The speed decays by 0.04 per frame toward zero. Move(-0.1) gives 0.1, then 0.06, 0.02
        // and -0.02, after which the speed is cleared and the bars fade; while idle, the fade is
        // requested every frame.
        if (direction < 0)
        {
            if (aSpeed > 0)
            {
                aSpeed -= 0.04f;
            }
            else
            {
                aSpeed = 0;
                AlphaAnimation(0);
            }
        }
        else
        {
            if (aSpeed < 0)
            {
                aSpeed += 0.04f;
            }
            else
            {
                aSpeed = 0;
                AlphaAnimation(0);
            }
        }
    }

    /// <summary>
    /// Fades every Image under both bars, inactive ones included, over 0.1 seconds of scaled time.
    /// </summary>
    void AlphaAnimation(float alpha)
    {
        if (null != _ScrollBar1 && null != _ScrollBar2)
        {
            Image[] iArray = _ScrollBar1.GetComponentsInChildren<Image>(true);
            foreach (Image i in iArray)
                i.CrossFadeAlpha(alpha, 0.1f, false);

            iArray = _ScrollBar2.GetComponentsInChildren<Image>(true);
            foreach (Image i in iArray)
                i.CrossFadeAlpha(alpha, 0.1f, false);
        }
    }
    /// <summary>
    /// The input is negated before it is stored. Mathf.Sign returns 1 for zero, so Move(0) counts
    /// as a positive direction.
    /// </summary>
    public void Move(float aSpeed)
    {
        this.aSpeed = -aSpeed;
        direction = Mathf.Sign(aSpeed);
        AlphaAnimation(1);
    }
}
