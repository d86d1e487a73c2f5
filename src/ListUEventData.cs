/*
 * Event data for a list selection: the base event together with the chosen item's index,
 * GameObject and WData, all set through the constructor.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ListUEventData : UEventData
{
    public ListUEventData(BaseEventData bED,int selectedIndex,GameObject selectedGo,WData selectedData) {
        this.baseEventData=bED;
        this.selectedIndex = selectedIndex;
        this.selectedGo = selectedGo;
        this.selectedData=selectedData;
    }

    public int selectedIndex{set;get;}
    public GameObject selectedGo { set; get; }
    public WData selectedData{set;get;}
}
