/*
 * Returns, without assigning it anywhere, the part of a string that fits a width plus trailing
 * dots, using the same advance-summing loop as EllipsisText.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 获取可显示文本
/// </summary>
public class GetAvailableText : MonoBehaviour
{

	public static GetAvailableText _instance;

    /// <summary>
    /// 获取可以显示的文本，其余用...代替
    /// </summary>
    public string getAvailableText(Text Text, string text = "", int ellipsisCount = 3)
    {
        string str = "";
        // The available width comes from this component's RectTransform, while font, size, style
        // and preferred width come from the passed Text, so the result depends on this object's
        // rect rather than the Text's.
        float displayWidth = this.GetComponent<RectTransform>().rect.width;     //显示宽度

        float textWidth = Text.cachedTextGenerator.GetPreferredWidth(text, Text.GetGenerationSettings(new Vector2(0, 1))); ;  //文本宽度

        if (textWidth > displayWidth)   //文本宽度大于显示宽度
        {
            Debug.Log("visible count = " + Text.cachedTextGenerator.characterCountVisible );
            // Requesting the text plus a dot loads those glyphs into the font texture so
            // GetCharacterInfo can return their advances.
            Text.font.RequestCharactersInTexture(text + ".", Text.fontSize, Text.fontStyle);
            CharacterInfo characterInfo;
            Text.font.GetCharacterInfo('.', out characterInfo, Text.fontSize, Text.fontStyle);
            float width = ellipsisCount * characterInfo.advance;

            for (int i = 0; i < text.Length; i++)
            {
                Text.font.GetCharacterInfo(text[i], out characterInfo, Text.fontSize, Text.fontStyle);

                if (width + characterInfo.advance < displayWidth)
                {
                    width += characterInfo.advance;
                    str += text[i];
                }
                else
                {
                    for (int k = 0; k < ellipsisCount; k++)
                    {
                        str += ".";
                    }
                    break;
                }
            }
        }
        else   //文本宽度小于或等于显示宽度
        {
            // A string that fits, including an empty one, is returned unchanged.
            str = text;
        }

        return str;
    }
}
