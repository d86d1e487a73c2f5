/*
 * Turns match data into a list of colour blocks: one block per value plus a checksum block. Values
 * sit in DataList at fixed slots: 0..2 time, 3..4 scores, 5 event, 6 player and 7 referee. The
 * Encoding* methods overwrite their slots, and the Get*BlockList methods render whatever the list
 * currently holds. Each value is turned into base 4, and its lowest three digits become the red,
 * green and blue levels that QuaternaryDecodingUtilities reads back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Used to convert raw primitive to our color coding systems
/// </summary>
public class QuaternaryEncodingUtilities
{
    /// <summary>
    /// One value per slot; slots not yet written hold Int32.MinValue from InitList.
    /// </summary>
    private readonly List<int> DataList = new List<int>();

    /// <summary>
    /// Replaced by the constructor's grid; it is used only to turn event ids into indices.
    /// </summary>
    private readonly MatrixSet8X8 EventGrid = new MatrixSet8X8();

    /// <summary>
    /// count sets how many slots exist up front. The Encoding* methods write slots up to 7, so with
    /// a smaller count any write that skips ahead lands at the end of the list instead of at its
    /// index.
    /// </summary>
    public QuaternaryEncodingUtilities(MatrixSet8X8 InitGrid, int count = 8)
    {
        EventGrid = InitGrid;
        InitList(count);
    }

    public void InitList(int Count)
    {
        for (int i = 0; i < Count; i++)
        {
            EncodingDigit(i, Int32.MinValue);
        }
    }

    /// <summary>
    /// Writes every slot in a fixed order and returns raw RGB blocks; with the default count of 8
    /// the list has nine entries, the last one being the checksum.
    /// </summary>
    public List<int[]> EncodeAndOutputColorData(DateTime time,
        int HostScore,
        int VisitorScore,
        int EventID,
        bool Positive,
        int EventPlayer = 0,
        int EventRefree = 0
    )
    {
        EncodingTime(time);
        EncodingScore(HostScore, VisitorScore);
        EncodingEvent(EventID, Positive);
        EncodingEventMember(EventPlayer, EventRefree);

        return GetRawColorBlockList();
    }

    public void EncodingTime(DateTime time)
    {
        EncodingDigit(0, time.Hour);
        EncodingDigit(1, time.Minute);
        EncodingDigit(2, time.Second);
    }

    public void EncodingTime(TimeSpan time)
    {
        EncodingDigit(0, time.Hours);
        EncodingDigit(1, time.Minutes);
        EncodingDigit(2, time.Seconds);
    }

    public void EncodingScore(int Host, int Vistor)
    {
        EncodingDigit(3, Host);
        EncodingDigit(4, Vistor);
    }

    /// <summary>
    /// A positive event stores the grid index of data; otherwise slot 5 gets EventGrid's relative
    /// index for that index.
    /// </summary>
    public void EncodingEvent(int data, bool positive)
    {
        int DataToSave = Int32.MinValue;
        if (positive)
        {
            DataToSave = EventGrid.GetIndexFromData(data);
        }
        else
        {
            DataToSave = EventGrid.GetRelativeIndex(EventGrid.GetIndexFromData(data));
        }

        EncodingDigit(5, DataToSave);
    }

    public void EncodingEventMember(int Player, int Referee)
    {
        EncodingDigit(6, Player);
        EncodingDigit(7, Referee);
    }

    /// <summary>
    /// Each block is an int[3] of channel levels. The checksum block encodes (sum of all values +
    /// EncodingSalt) % 10, so values summing to 47 give 50 % 10 = 0, which is block {32,32,32}.
    /// </summary>
    public List<int[]> GetRawColorBlockList()
    {
        List<int[]> tmpList = new List<int[]>();
        int sum = 0;
        for (int i = 0; i < DataList.Count; i++)
        {
            tmpList.Add(FormIntToRawColor(DataList[i]));
            sum += DataList[i];
        }

        sum += QuaternaryColorTool.EncodingSalt;
        tmpList.Add(FormIntToRawColor(sum % 10));

        return tmpList;
    }

    /// <summary>
    /// Same traversal and checksum as GetRawColorBlockList, but each block is packed into a
    /// 0xRRGGBB int.
    /// </summary>
    public List<int> GetHexColorBlockList()
    {
        List<int> tmpList = new List<int>();
        int sum = 0;
        for (int i = 0; i < DataList.Count; i++)
        {
            tmpList.Add(QuaternaryColorTool.ConvertToHexColor(FormIntToRawColor(DataList[i])));
            sum += DataList[i];
        }

        sum += QuaternaryColorTool.EncodingSalt;
        tmpList.Add(QuaternaryColorTool.ConvertToHexColor(FormIntToRawColor(sum % 10)));

        return tmpList;
    }

    /// <summary>
    /// The same blocks again, as Unity colours scaled to 0..1.
    /// </summary>
    public List<Color> GetColorBlockList()
    {
        List<Color> tmpList = new List<Color>();
        int sum = 0;
        for (int i = 0; i < DataList.Count; i++)
        {
            tmpList.Add(FormIntToColor(DataList[i]));
            sum += DataList[i];
        }

        sum += QuaternaryColorTool.EncodingSalt;
        tmpList.Add(FormIntToColor(sum % 10));

        return tmpList;
    }

    /// <summary>
    /// Overwrites an existing slot, or appends when index is past the end; an append always goes to
    /// the next position, so new slots must be created in order.
    /// </summary>
    private void EncodingDigit(int index, int Data)
    {
        if (DataList.Count < index + 1)
            DataList.Add(Data);
        else
            DataList[index] = Data;
    }

    /// <summary>
    /// Only the lowest three base-4 digits are kept, so values 0..63 get distinct colours while 64
    /// yields the same colour as 0. For example, 27 becomes quaternary 123 and levels (217,150,90).
    /// </summary>
    public static Color FormIntToColor(int originNumber)
    {
        float invert = QuaternaryColorTool.ColorIntToFlotRate;
        int QuaterNum = QuaternaryColorTool.DecimalToQuaternary(originNumber);

        int ch1 = EncodeChannel(QuaternaryColorTool.GetDigit(QuaterNum, 1));
        int ch2 = EncodeChannel(QuaternaryColorTool.GetDigit(QuaterNum, 10));
        int ch3 = EncodeChannel(QuaternaryColorTool.GetDigit(QuaterNum, 100));

        Color c = new Color(ch1 * invert, ch2 * invert, ch3 * invert);

        return c;
    }

    public static int[] FormIntToRawColor(int originNumber)
    {
        int QuaterNum = QuaternaryColorTool.DecimalToQuaternary(originNumber);

        int ch1 = EncodeChannel(QuaternaryColorTool.GetDigit(QuaterNum, 1));
        int ch2 = EncodeChannel(QuaternaryColorTool.GetDigit(QuaterNum, 10));
        int ch3 = EncodeChannel(QuaternaryColorTool.GetDigit(QuaterNum, 100));

        return new int[] {ch1, ch2, ch3};
    }

    /// <summary>
    /// Spreads the four digits across the channel range; anything outside 0..3 gets the level for
    /// 0.
    /// </summary>
    private static int EncodeChannel(int ch)
    {
        switch (ch)
        {
            case 0:
                return 32;
            case 1:
                return 90;
            case 2:
                return 150;
            case 3:
                return 217;
            default:
                return 32;
        }
    }
}
