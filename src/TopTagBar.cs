/*
 * Builds a row of tag toggles from WData through a child ListDataRenderer and selects either the
 * first tag or a saved one. A clicked tag opens its level-one page through mainView.panelsManager
 * after a network-status check. With more tags than the grid's column constraint, hovering expands
 * the grid to all rows and darkens the item backgrounds. Leaving collapses it to one row, moves a
 * selected toggle into that row and lightens them again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TopTagBar : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public MainView mainView;
    public GridLayoutGroup gridLayoutGroup;
    public WData TData { get; set; }
    public WData SelectedItemData { get; set; }

    /// <summary>
    /// When collapsed, a selected toggle whose sibling index is above maxItemCount - 1 is moved to
    /// index 2.
    /// </summary>
    private int maxItemCount = 3;
    private bool isHomeTagBar = false;
    private ListDataRenderer dataRender;
    private bool haveMoreToggles = false;
    private int cellsCount = 0;

    public void Open(WData data, bool isHome, bool isRecover = false)
    {
        TData = data;
        isHomeTagBar = isHome;
        dataRender = GetComponentInChildren<ListDataRenderer>();
        // Null or empty data logs the same error as a missing renderer. haveMoreToggles is set
        // when the count exceeds constraintCount, for example 5 tags with a constraint of 3.
        if (data != null && dataRender != null && data.Count > 0)
        {
            cellsCount = data.Count;
            if (data.Count > gridLayoutGroup.constraintCount)
            {
                haveMoreToggles = true;
            }
            else
            {
                haveMoreToggles = false;
            }
            //判断是否是恢复数据
            if (isRecover)
            {
                dataRender.SetListData(data);
                // The recover path selects the saved tag instead of turning on index 0.
                dataRender.SetItemToggleOn(mainView.recoverData.activatedToptag);
                dataRender.SetItemEvent(ProcessItemEvent);
                SelectedItemData = mainView.recoverData.activatedToptag;
            }
            else
            {
                dataRender.SetListData(data);
                dataRender.SetItemEvent(ProcessItemEvent);
                dataRender.GetItemByIndex(0).GetComponent<Toggle>().isOn = true;
            }
        }
        else
        {
            Debug.LogError("TopTagBar下没有ListDataRender！");
        }

    }


    private void ProcessItemEvent(GameObject o)
    {
        o.gameObject.GetComponent<TopTagItem>().SetBackground();

        // Each call replaces the item's trigger; a null tag logs an error instead of opening a
        // page.
        o.GetComponent<TopTagItem>().onTrigger = (ShopWindowData d) =>
        {
            NetTools.DoWithDetecteNetStatus(() =>
            {
                if (d != null)
                {
                    SelectedItemData = d;
                    mainView.panelsManager.OpenOneLevelPanel(d.GetLinkCode(), d.stype);
                }
                else
                {
                    Debug.LogError("TopTagBar ChannelData is null!");
                }
            });
        };
    }

    public void SetEmpty()
    {
        TData = null;
        haveMoreToggles = false;
        if (dataRender != null)
        {
            dataRender.SetListData(null);
        }
    }

    private void OpenMoreToggle(bool isOn)
    {
        if (!isOn && haveMoreToggles)
        {
            Vector2 originalRect = gridLayoutGroup.GetComponent<RectTransform>().sizeDelta;
            // Collapsing shrinks the height to exactly one cell, so rows below the first are
            // clipped.
            gridLayoutGroup.GetComponent<RectTransform>().sizeDelta = new Vector2(originalRect.x, gridLayoutGroup.cellSize.y);

            var activeList = dataRender.GetComponent<ToggleGroup>().ActiveToggles();
            foreach (Toggle t in activeList)
            {
                if (t.transform.GetSiblingIndex() > maxItemCount - 1)
                {
                    t.transform.SetSiblingIndex(2);
                }
            }

            // Backgrounds are reset at the end of the frame, after the sibling reorder above has
            // taken effect.
            StartCoroutine(ProcessBackgroundAfterFrame());

            BurnAllItemBackground(false);
        }
        else if (isOn && haveMoreToggles)
        {
            Vector2 originalRect = gridLayoutGroup.GetComponent<RectTransform>().sizeDelta;
            // Height covers every row without trailing spacing: 5 cells, constraint 3, cell 40,
            // spacing 10 gives 50 * ceil(5/3) - 10 = 90.
            gridLayoutGroup.GetComponent<RectTransform>().sizeDelta = new Vector2(originalRect.x, (gridLayoutGroup.cellSize.y + gridLayoutGroup.spacing.y) 
                * Mathf.CeilToInt(1f * cellsCount / gridLayoutGroup.constraintCount) - gridLayoutGroup.spacing.y);

            BurnAllItemBackground(true);
        }
        // Toggling the mask off and on makes it re-clip to the new rect size.
        gridLayoutGroup.GetComponent<RectMask2D>().enabled = false;
        gridLayoutGroup.GetComponent<RectMask2D>().enabled = true;
    }






    public void OnPointerEnter(PointerEventData eventData)
    {
        OpenMoreToggle(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        OpenMoreToggle(false);
    }

    private void BurnAllItemBackground(bool isBurn)
    {
        foreach (Transform t in gridLayoutGroup.transform.GetChildren())
        {
            ColorBlock colorblock = t.GetComponent<Toggle>().colors;
            // Normal color alpha is 0.7 while expanded and 0.4 while collapsed.
            colorblock.normalColor = new Color(0, 0, 0, isBurn ? .7f : .4f);
            t.GetComponent<Toggle>().colors = colorblock;
        }
    }

    IEnumerator ProcessBackgroundAfterFrame()
    {
        yield return new WaitForEndOfFrame();
        foreach (Transform item in gridLayoutGroup.transform.GetChildren())
        {
            item.gameObject.GetComponent<TopTagItem>().SetBackground();
        }
    }
}
