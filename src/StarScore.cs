/*
 * Shows a 0–10 score as text and as lit stars; every 2 points lights one star.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarScore : MonoBehaviour
{
    public Text scoreText;
    public Sprite darkStar;
    public Sprite lightStar;
    public GameObject starRoot;
    /// <summary>
    /// Filled in Awake from every Image under starRoot, so score must not be set before Awake.
    /// </summary>
    Image[] stars;
    private float mScore = 0;
    public float score
    {
        get
        {
            return mScore;
        }
        set
        {
            // Values outside 0–10 are ignored, and both the text and the stars keep their old
            // state.
            if(value >=0 && value <= 10)
            {
                mScore = value;
                scoreText.text = mScore.ToString();
                // Truncates twice: 7.5 becomes 7, then 3 stars; 10 lights 5.
                int starNum = (int)mScore / 2;
                for(int i = 0; i < stars.Length; i ++)
                {
                    if(i < starNum)
                    {
                        stars[i].sprite = lightStar;
                    }
                    else
                    {
                        stars[i].sprite = darkStar;
                    }
                }
            }
        }
    }

    void Awake()
    {
        stars = starRoot.GetComponentsInChildren<Image>();
        // With a count other than 5 it only logs an error; the setter still uses however many
        // Images were found.
        if (stars.Length != 5)
        {
            Debug.LogError("StarScore stars lenght is error!");
        }
    }
}
