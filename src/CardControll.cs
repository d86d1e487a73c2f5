using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CardControll : MonoBehaviour
{
    public GameObject CardCover;
    public GameObject PrizePic;
    public Text PrizeText;


    private Animator CardInto;//添加卡片进入动画
    private static CardControll _instance;

    /// <summary>
    /// Finds the component placed in the loaded scene, so the instance has its GameObject
    /// and its serialized references.
    /// </summary>
    public static CardControll GetInstance()
    {
        if (_instance == null)
        {
            _instance = FindObjectOfType<CardControll>();
        }
        return _instance;
    }

    /// <summary>
    /// prizePic is accepted but not applied; only the name is written after the enter trigger.
    /// </summary>
    public void GetWinCard(string prizeName,Texture prizePic)//设定奖品的时候，把卡片显示出来。卡片名字一开始是空的，卡片信息也是空的
    {
        CardInto.SetTrigger("Enter");
        PrizeText.text = prizeName;
    }
    
    public void GetLoseCard()
    {
        
    }

    void CardEnter()
    {
        CardInto.SetTrigger("Enter");
    }



    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        CardInto = GetComponentInChildren<Animator>();
    }

	// Use this for initialization
	void Start ()
    {
        
	}
	
	// Update is called once per frame
	void Update ()
    {
    }
}
