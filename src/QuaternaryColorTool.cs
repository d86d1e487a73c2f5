/*
 * Helper arithmetic for a colour code in which a value is written in base 4 and each base-4 digit
 * becomes one colour channel. Conversions go both ways between an int and a decimal-looking int
 * whose digits are the base-4 digits. GetDigit and SetDigit read or place one such digit, and the
 * colour methods pack channels into 0xRRGGBB ints and back into Unity colours.
 */
using UnityEngine;

public class QuaternaryColorTool
{
    public const int EncodingSalt = 3;
    /// <summary>
    /// About 1/255; scales 0..255 channel levels into Unity's 0..1 range.
    /// </summary>
    public const float ColorIntToFlotRate = 0.003921569f;

    /// <summary>
    /// Writes the base-4 digits of decNumber as decimal digits: 27 gives remainder 3, then 6 gives
    /// 2, then 1 gives 1, so the result is 123. Input 0 returns 0 after one pass.
    /// </summary>
    public static int DecimalToQuaternary(int decNumber)
    {
        int QuaterNum = 0;
        int index = 0;
        while (true)
        {
            QuaterNum += decNumber % 4 * (int) Mathf.Pow(10, index);
            decNumber = (int) (decNumber * 0.25f);
            index++;
            if (decNumber < 1)
                break;
        }

        return QuaterNum;
    }
    
    /// <summary>
    /// Approximates sqrt(number) by estimating 1/sqrt(number) from the float's bits, refining that
    /// estimate with Newton steps and multiplying by number.
    /// </summary>
    public static unsafe float FastSquareRootFloat(float number)
    {
        const float THREEHALFS = 1.5F;

        float x2 = number * 0.5F;
        float y  = number;

        //evil floating point bit level hacking
        int i  = *(int*) &y;

        // value is pre-assumed
        i = 0x5f3759df - (i >> 1);
        
        y = *(float*) &i;

        // 1st iteration
        y *= (THREEHALFS - (x2 * y * y));
        // 2nd iteration, this can be removed
        y *= (THREEHALFS - (x2 * y * y));
        return number * y;
    }

    /// <summary>
    /// Reverses DecimalToQuaternary: 123 gives 3*1 + 2*4 + 1*16 = 27. The loop always makes at
    /// least seven passes, and the extra passes add zero.
    /// </summary>
    public static int QuaternaryToDecimal(int QuaterNum)
    {
        int decNumber = 0;
        int index = 0;
        while (true)
        {
            decNumber += QuaterNum % 10 * (int) Mathf.Pow(4, index);
            QuaterNum = (int) (QuaterNum * 0.1);
            index++;
            if (QuaterNum < 1 && index > 6)
              break;
        }

        return decNumber;
    }

    /// <summary>
    /// TargetDigit is a place value such as 1, 10 or 100; GetDigit(123, 10) is 123 % 100 / 10 = 2.
    /// </summary>
    public static int GetDigit(int originNumber, int TargetDigit)
    {
        if (TargetDigit < 10)
            return originNumber % (TargetDigit * 10);
        else
            return originNumber % (TargetDigit * 10) / TargetDigit;
    }

    /// <summary>
    /// Moves a digit to a place value, so 2 at place 10 becomes 20 and digits can then be added
    /// together.
    /// </summary>
    public static int SetDigit(int originNumber, int TargetDigit)
    {
        return originNumber * TargetDigit;
    }

    /// <summary>
    /// Packs red, green and blue levels into 0xRRGGBB, so {217,150,90} becomes 0xD9965A.
    /// </summary>
    public static int ConvertToHexColor(int[] originColor)
    {
        int color = 0;
        color += originColor[0] << 16;
        color += originColor[1] << 8;
        color += originColor[2];

        return color;
    }

    public static Color FormHexColorToUnityColor(int color)
    {
        int b = ((color & 255) >> 0);
        int g = ((color & 65280) >> 8);
        int r = ((color & 16711680) >> 16);

        Vector3 colorChannel = new Vector3(r, g, b);
        colorChannel *= ColorIntToFlotRate;

        Color c = new Color(colorChannel.x, colorChannel.y, colorChannel.z);
        return c;
    }
}
