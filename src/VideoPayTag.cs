/*
 * Sets a video's corner badge from its CornerType. Each type picks a background colour, a label
 * and a width that fits the label.
 */
using UnityEngine;
using UnityEngine.UI;

public class VideoPayTag : MonoBehaviour {

    public Color needPayColor;
    public Color alreadyPayColor;
    public Image tagBgImage;
    public Text tagText;

    /// <summary>
    /// None has no case, so no visual is applied until another type is assigned.
    /// </summary>
    CornerType mVideoCornerType = CornerType.None;
    public CornerType VideoCornerType
    {
        get
        {
            return mVideoCornerType;
        }
        set
        {
            mVideoCornerType = value;
            // The three-character labels get width 56, the four-character ones 67 and the
            // five-character one 84, all 24 high.
            switch (mVideoCornerType)
            {
                // AlreadyBuy and DynamicProgram use alreadyPayColor; every paid type uses
                // needPayColor.
                case CornerType.AlreadyBuy:
                    tagBgImage.color = alreadyPayColor;
                    tagText.text = "已购买";
                    tagBgImage.rectTransform.sizeDelta = new Vector2(56, 24);
                    break;
                case CornerType.CompilationPay:
                    tagBgImage.color = needPayColor;
                    tagText.text = "付费合集";
                    tagBgImage.rectTransform.sizeDelta = new Vector2(67, 24);
                    break;
                case CornerType.ProgramPackagePay:
                    tagBgImage.color = needPayColor;
                    tagText.text = "付费节目包";
                    tagBgImage.rectTransform.sizeDelta = new Vector2(84, 24);
                    break;
                case CornerType.ProgramPay:
                    tagBgImage.color = needPayColor;
                    tagText.text = "付费节目";
                    tagBgImage.rectTransform.sizeDelta = new Vector2(67, 24);
                    break;
                case CornerType.DynamicProgram:
                    tagBgImage.color = alreadyPayColor;
                    tagText.text = "互动剧";
                    tagBgImage.rectTransform.sizeDelta = new Vector2(56,24);
                    break;
            }
        }
    }
}
