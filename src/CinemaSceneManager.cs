/*
 * Fetches the cinema scene list over HTTP on the first enable that finds nothing stored, sorts it
 * by orderIndex from high to low, and pages it into six MovieSceneButtonEvent slots. Page 0
 * reserves slot 0 for a built-in IMAX entry drawn from IMAXTexture and fills the other five slots
 * from the list. Later pages continue from the sixth scene, six at a time. ShowScenePic is the
 * redraw path for InitData, ClickLeft and ClickRight, and it also sets the page label and the
 * arrow buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Mivetix.Seldador;
using LitJson;
using System;
using RallaLia;

public class CinemaSceneManager : MonoBehaviour{
    public static string URL;
	public Text PageNumText;
	private int AllPageCount;
	private int CurrentPageCount;
	public RawImage IMAXTexture;
	public GameObject BottomRoot;
	public Button LeftButton;
	public Button RightButton;
	private string jsondataStr;
    private List<SceneData> CinemaSceneList = new List<SceneData> ();
    public MovieSceneButtonEvent[] ContentGame = new MovieSceneButtonEvent[6];
    /// <summary>
    /// Only the IMAX entry of this map is read, by ShowFirstOne.
    /// </summary>
    private Dictionary<string,SpaceMode> mScenemap = new Dictionary<string, SpaceMode> ();

	void Awake()
	{
        
        mScenemap.Add("IMax影院",SpaceMode.SM_IMAX);
		mScenemap.Add ("户外影院",SpaceMode.SM_OUTDOOR);
		mScenemap.Add ("家庭影院",SpaceMode.SM_HOME);
		mScenemap.Add ("教堂影院",SpaceMode.SM_CHURCH);
		mScenemap.Add ("泳池影院",SpaceMode.SM_SWIMMINGPOOL);
		mScenemap.Add ("画廊影院",SpaceMode.SM_GALLEY);
		mScenemap.Add ("地铁影院",SpaceMode.SM_SUBWAY);
        BottomRoot.SetActive(false);
    }

	void Start()
	{
		HideAllGameObject();
	}

    private void InitData()
    {
        CurrentPageCount = 0;
        AllPageCount = 0;
        // AllPageCount is the index of the last page, not a count. Page 0 holds five scenes and
        // each later page six, so 11 scenes give 1 + 5 / 6 = 1, meaning two pages. Twelve scenes
        // give 2, and the third page holds only the twelfth scene.
        if (CinemaSceneList.Count <= 5)
        {
            AllPageCount = 0;
        }
        else
        {
            AllPageCount = 1 + (CinemaSceneList.Count - 6) / 6;
        }

        // The paging controls appear only when the scenes do not fit on page 0.
        if (CinemaSceneList.Count > 5)
        {
            BottomRoot.SetActive(true);
        }
        else {
            BottomRoot.SetActive(false);
        }
        ShowScenePic();
    }

    private void HideAllGameObject()
    {
        for (int i = 0; i < ContentGame.Length; i++)
        {
            ContentGame[i].gameObject.SetActive(false);
        }
    }

    private void UpdatePicData(MovieSceneButtonEvent Obj,SceneData sceneData)
    {
        if (null != Obj.TxtLoadSize) {
            Obj.InitData(sceneData);
        }
    }

    private void ShowFirstOne(MovieSceneButtonEvent Obj)
    {
        Obj.TxtSceneName.text = "IMax影院";
        Obj.space = SpaceMode.SM_IMAX;
        Obj.space = mScenemap["IMax影院"];
        Obj.resourceName = "";
        Obj.LoadImageRoot.SetActive(false);
        Obj.LoadTextRoot.SetActive(false);
        Obj.mRawImage.texture = IMAXTexture.texture;
        Obj.UpdateText();
    }

    private void OnEnable()
    {
        // jsondataStr is set only inside the callback and stays null when the reply has no "data",
        // so the next enable requests again.
        if (string.IsNullOrEmpty(jsondataStr))
        {
            SmurfsHttpInterface.Instance.GetSceneListDetailData ("20170928105200676416c7ff07675489",(LitJson.JsonData js)=>{
                JsonData sceneData = js.ContainsKey("data") ? js["data"] : null;
                jsondataStr = sceneData != null ? sceneData.ToJson () : null;
                if (sceneData != null) {
                    // Null entries are skipped; every other entry is parsed into a new SceneData
                    // and appended.
                    JsonData sceneList = sceneData ["sceneList"];

                    for (int i = 0; i < sceneList.Count; i++) {
                        if (sceneList [i] != null) {
                            SceneData Obj = new SceneData ();
                            Obj.ParseJson (sceneList [i]);
                            CinemaSceneList.Add (Obj);
                        }
                    }

                }
                // Sorting and paging run even without data, leaving page 0 with only the IMAX
                // slot.
                CinemaSceneList.Sort (SortList);
                InitData ();
            },null);
        }
    }
    //显示一页影院标签
    public void ShowScenePic()
	{
        HideAllGameObject();
        if (CurrentPageCount > 0)
        {
            if (CurrentPageCount < AllPageCount)
            {
                // Page 0 showed only five scenes, so full later pages are shifted back by one:
                // page 1 shows scenes 5 to 10 in slots 0 to 5.
                for (int i = CurrentPageCount * 6 - 1; i < CurrentPageCount * 6 + 5; i++)
                {
                    UpdatePicData(ContentGame[i - CurrentPageCount * 6 + 1],CinemaSceneList[i]);
                    ContentGame[i - CurrentPageCount * 6 + 1].gameObject.SetActive(true);
                }
            }
            else
            {
                // The last page stops at the end of the list: with 12 scenes, page 2 covers only
                // index 11, filling slot 0.
                int leng = (CurrentPageCount * 6 + 5) >= CinemaSceneList.Count ? CinemaSceneList.Count : CurrentPageCount * 6 + 5;
                for (int i = CurrentPageCount * 6 - 1; i < leng; i++)
                {
                    UpdatePicData(ContentGame[i - CurrentPageCount * 6 + 1], CinemaSceneList[i]);
                    ContentGame[i - CurrentPageCount * 6 + 1].gameObject.SetActive(true);
                }
            }
        }
        else if (CurrentPageCount == 0)
        {
            ShowFirstOne(ContentGame[0]);
            ContentGame[0].gameObject.SetActive(true);
            if (CurrentPageCount < AllPageCount)
            {
                HandlePageShowData(CurrentPageCount * 6, CurrentPageCount * 6 + 5);
            }
            else
            {
                int leng = (CurrentPageCount * 6 + 5) >= CinemaSceneList.Count ? CinemaSceneList.Count : CurrentPageCount * 6 + 5;
                HandlePageShowData(CurrentPageCount * 6, leng);
            }
        }
        // The label is one-based, for example "2/3" for page index 1 with AllPageCount 2.
        PageNumText.text = (CurrentPageCount + 1).ToString() + "/" + (AllPageCount + 1).ToString();
        RightButton.interactable = true;
        LeftButton.interactable = true;
        RightButton.GetComponent<Image>().raycastTarget = true;
        LeftButton.GetComponent<Image>().raycastTarget = true;
        // Both arrows are re-enabled first. The right one is then disabled on the last page,
        // otherwise the left one on page 0.
        if (CurrentPageCount == AllPageCount)
        {
            RightButton.interactable = false;
            RightButton.GetComponent<Image>().raycastTarget = false;
        }
        else if (CurrentPageCount == 0)
        {
            LeftButton.interactable = false;
            LeftButton.GetComponent<Image>().raycastTarget = false;
        }
    }

    //显示分页后的数据
    private void HandlePageShowData(int startIndex,int endIndex)
    {
        // Scene startIndex goes to slot 1, keeping slot 0 for the IMAX entry, so on page 0 scenes
        // 0 to 4 fill slots 1 to 5.
        for (int i = startIndex; i < endIndex; i++)
        {
            UpdatePicData(ContentGame[i-startIndex+1], CinemaSceneList[i]);
            ContentGame[i - startIndex + 1].gameObject.SetActive(true);
        }
    }

    public void ClickLeft()
    {
        if ((CurrentPageCount - 1) >= 0)
        {
            CurrentPageCount -= 1;
            ShowScenePic();
        }
    }

    public void ClickRight()
    {
        if ((CurrentPageCount + 1) <= AllPageCount)
        {
           
            CurrentPageCount += 1;
            ShowScenePic();
        }
    }

    /// <summary>
    /// Orders by orderIndex from high to low, so a scene with 7 comes before one with 3.
    /// </summary>
    private int SortList(SceneData first, SceneData last)
    {
        if (first.orderIndex > last.orderIndex)
        {
            return -1;
        }
        else if (first.orderIndex < last.orderIndex)
        {
            return 1;
        }
        else return 0;
    }
}
