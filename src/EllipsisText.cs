/*
 * Text component that always stores the assigned string in realtext. When ellipsisEnable is set,
 * it displays only a prefix that fits the RectTransform width, followed by ellipsisCount dots. The
 * text getter therefore returns the shortened string, while realText returns the full one.
 */
using UnityEngine;
using UnityEngine.UI;

public class EllipsisText : Text
{
    public int ellipsisCount = 3;

    public bool ellipsisEnable = false;

    //保存真实文本
    private string realtext = "";

    public string realText
    {
        get { return realtext;}
    }

    //重冲写text属性
    public override string text
    {
        get
        {
            return base.text;
        }
        set
        {
            realtext = value;
            if (ellipsisEnable)
            {
                string str = "";
                float displayWidth = GetComponent<RectTransform>().rect.width;     //显示宽度
                // Preferred width is measured with this component's own generation settings, and
                // truncation runs only when that width exceeds the rect width.
                float textWidth = cachedTextGenerator.GetPreferredWidth(value, GetGenerationSettings(new Vector2(0, 1))); ;  //文本宽度

                if (textWidth > displayWidth)   //文本宽度大于显示宽度
                {
                    font.RequestCharactersInTexture(value + ".", fontSize, fontStyle);
                    CharacterInfo characterInfo;
                    font.GetCharacterInfo('.', out characterInfo, fontSize, fontStyle);
                    // Room for the dots is reserved first, then glyph advances are added while the
                    // total stays strictly below the width. For example, width 100, dot advance 5,
                    // three dots and 10-unit glyphs keep eight characters: 15+80=95, and a ninth
                    // would reach 105.
                    float width = ellipsisCount * characterInfo.advance;

                    for (int i = 0; i < value.Length; i++)
                    {
                        font.GetCharacterInfo(value[i], out characterInfo, fontSize, fontStyle);

                        if (width + characterInfo.advance < displayWidth)
                        {
                            width += characterInfo.advance;
                            str += value[i];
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
                    str = value;
                }

                //赋值显示
                base.text = str;
            }
            else
            {
                base.text = value;
            }

        }

    }
}
