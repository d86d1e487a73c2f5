/*
 * Singleton helper with two MD5 hex digests and an aspect-ratio crop for textures; the methods
 * share no state and do not depend on each other.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using System.Security.Cryptography;

public class KUitl
{

    private static KUitl _instance;


    public static KUitl Instance
    {
        get { if (_instance == null) _instance = new KUitl(); return _instance; }

    }
    public string Md5(string signString)
    {
        // Trims the input and encodes it with Encoding.Default, so the bytes and the digest depend
        // on the platform's default encoding; Md5_mq uses UTF-8 and does not trim.
        byte[] strArray = System.Text.Encoding.Default.GetBytes(signString.Trim());
        MD5 md5 = new MD5CryptoServiceProvider();
        byte[] byteArray = md5.ComputeHash(strArray);
        // BitConverter yields uppercase pairs such as "0A-FF"; removing the dashes leaves 32
        // uppercase hex characters.
        string signCode = System.BitConverter.ToString(byteArray);
        signCode = signCode.Replace("-", "");
        return signCode;
    }


    public string Md5_mq(string signContent)
    {
        MD5 encryptor = new MD5CryptoServiceProvider();
        byte[] result = encryptor.ComputeHash(System.Text.Encoding.UTF8.GetBytes(signContent.ToString()));
        System.Text.StringBuilder resultString = new System.Text.StringBuilder();
        for (int i = 0; i < result.Length; i++)
        {
            resultString.Append(result[i].ToString("x2"));
        }
        string signResult = resultString.ToString();
        // Each byte is formatted as lowercase "x2" and then uppercased, giving the same
        // 32-character form as Md5 for identical bytes.
        return signResult.ToUpper();
    }
    /// <summary>
    /// 裁剪贴图
    /// </summary>
    /// <param name="tex"></param>
    /// <param name="wrate"></param>
    /// <param name="hrate"></param>
    /// <returns></returns>
    public Texture2D TextureUniform(Texture2D tex, float wrate = 16, float hrate = 9)
    {
        // Compares cross-products instead of dividing: for 1920x1080 at 16:9, 1920*9 equals
        // 1080*16, so the same texture is returned unchanged.
        if ((tex.width * hrate) == (tex.height * wrate))
            return tex;
        int cx, cy, cw, cd;
        // Too tall: the crop keeps the full width and cuts the height; 1920x1200 gives
        // floor(1920*9/16) = 1080 rows starting at y 0, the bottom of Unity's pixel grid.
        if ((tex.width * hrate) < (tex.height * wrate))
        {
            cw = tex.width;
            cd = Mathf.FloorToInt(tex.width * hrate / wrate);
            cx = cy = 0;
        }
        else
        {
            cw = Mathf.FloorToInt(tex.height * wrate / hrate);
            cd = tex.height;
            // Too wide: the crop keeps the full height and centres the cut; 2000x900 gives cw 1600
            // and cx (2000-1600)>>1 = 200, because subtraction binds before the shift.
            cx = tex.width - cw >> 1;
            cy = 0;
        }

        Texture2D newTex = new Texture2D(cw, cd);
        // GetPixels requires the source texture to be readable; the cropped pixels go into a new
        // Texture2D, separate from tex.
        newTex.SetPixels(tex.GetPixels(cx, cy, cw, cd));
        newTex.Apply();
        return newTex;
    }
}
