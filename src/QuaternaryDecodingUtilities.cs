/*
 * Reads values back from colours made by QuaternaryEncodingUtilities. Each channel is bucketed
 * into a base-4 digit, with red as ones, green as fours and blue as sixteens, and the digits are
 * rebuilt into an int. Three colours decode into a TimeSpan, and an event colour is looked up in
 * DataMap.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Used to convert colors from our color coding system to raw primitive
/// </summary>
public class QuaternaryDecodingUtilities
{
    /// <summary>
    /// Starts empty; callers fill it through DataMap.
    /// </summary>
    private readonly Dictionary<int, string> dataMap = new Dictionary<int, string>();
    public Dictionary<int, string> DataMap => dataMap;

    public TimeSpan GetTimeInfoFromColor(Color Hour, Color Minutes, Color Second)
    {
        int rawTimeHour = FormColorToInt(Hour);
        int rawTimeMin = FormColorToInt(Minutes);
        int rawTimeSec = FormColorToInt(Second);

        TimeSpan timeReceived = new TimeSpan(rawTimeHour, rawTimeMin, rawTimeSec);
        return timeReceived;
    }

    public string GetEventFromColor(Color eventColor)
    {
        int formedColor = FormColorToInt(eventColor);
        if (dataMap.ContainsKey(formedColor))
        {
            return dataMap[formedColor];
        }

        // Null means the decoded value has no entry in the map.
        return null;
    }

    /// <summary>
    /// Decode color into usable value
    /// </summary>
    /// <param name="OriginColor"></param>
    /// <returns></returns>
    public static int FormColorToInt(Color OriginColor)
    {
        // Example: channels 217, 150 and 90 (over 255) bucket to 3, 2 and 1, combine into 3 + 20 +
        // 100 = 123, and that converts to 27.
        int value = 0;
        int ch1 = parseChannel(OriginColor.r);
        int ch2 = QuaternaryColorTool.SetDigit(parseChannel(OriginColor.g), 10);
        int ch3 = QuaternaryColorTool.SetDigit(parseChannel(OriginColor.b), 100);

        value = QuaternaryColorTool.QuaternaryToDecimal(ch1 + ch2 + ch3);
        return value;
    }

    private static int parseChannel(float ch)
    {
        int channelResult = 0;
        channelResult = (int) (ch * 255);
        // The cut-offs at 60, 120 and 180 fall between the encoder's levels 32, 90, 150 and 217,
        // so small colour drift still maps to the right digit.
        if (channelResult <= 60)
        {
            channelResult = 0;
        }
        else if (channelResult > 60 && channelResult <= 120)
        {
            channelResult = 1;
        }
        else if (channelResult > 120 && channelResult <= 180)
        {
            channelResult = 2;
        }
        else if (channelResult > 180 && channelResult <= 255)
        {
            channelResult = 3;
        }

        return channelResult;
    }
}
