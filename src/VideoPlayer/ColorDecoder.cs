/*
 * Decodes match data from a row of colour blocks. Start fills the event map and creates ColorCount
 * cleared blocks. Each UpdateColorList call then overwrites the blocks and decodes fixed slots
 * into Result: blocks 0–2 give the time, 3–4 the score, 5 an event string, 6–7 the involved
 * members and 8 a verifier. Calls made before Start find an empty block list and return without
 * decoding.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
namespace VideoPlayer
{
    public class ColorDecoder : MonoBehaviour {
        #region Enum/Struct/Class
        #region Custom Enums/Struct
        public struct DecodeResult{
            public TimeSpan TimeData;
            public string EventString;
            public int[] Score;
            public int[] EventInvoledMember;
            public int Verifier;
        }

        #endregion
        #endregion
        #region Fields
        #region Public
        public const string PIP_ON = "On";
        public const string PIP_OFF = "Off";
        /// <summary>
        /// UpdateResult reads indices 0 through 8, so this must be at least 9. It is read only in
        /// Start.
        /// </summary>
        public int ColorCount = 9;
        #endregion

        #region Private
        private DecodeResult Result;
        #endregion

        #region Protected
        protected QuaternaryDecodingUtilities Decoder = new QuaternaryDecodingUtilities();
        protected List<Color> ColorBlockList = new List<Color>();
        #endregion
        #endregion

        #region Propertys
        public DecodeResult DecodedData
        {
            // Result is a struct, so callers get a copy of it, though the Score and
            // EventInvoledMember arrays inside are shared.
            get
            {
                return Result;
            }
        }
        #endregion
        #region UnityFunctions
        private void Start()
        {
            SetEventMapping();
            InitList(ColorCount);
        }
        #endregion
        #region Event Listnener
        public void UpdateColorList(List<int> HexColor)
        {
            // Each of the ColorBlockList.Count blocks is read by index from HexColor, so a
            // non-empty input must hold at least that many entries. A null or empty input leaves
            // the blocks unchanged but still re-decodes them.
            if (ColorBlockList.Count <= 0) return;

            for (int i = 0; i < ColorBlockList.Count; ++i)
            {
                if (HexColor != null && HexColor.Count > 0)
                {
                    //十六进制数据转换为颜色
                    Color color = QuaternaryColorTool.FormHexColorToUnityColor(HexColor[i]);
                    
                    //更新颜色方块
                    ColorBlockList[i] = color;
                }
            }
            
            UpdateResult();
        }

        /// <summary>
        /// This overload has the same rules as the hex overload but copies the colours directly
        /// without conversion.
        /// </summary>
        public void UpdateColorList(List<Color> List)
        {
            if (ColorBlockList.Count <= 0) return;

            for (int i = 0; i < ColorBlockList.Count; i++)
            {
                if (List != null && List.Count > 0)
                {
                    ColorBlockList[i] = List[i];
                }
            }

            UpdateResult();
        }

        private void UpdateResult()
        {
            //更新结果
            Result.TimeData = Decoder.GetTimeInfoFromColor(ColorBlockList[0], ColorBlockList[1], ColorBlockList[2]);
            Result.Score = new int[2] { QuaternaryDecodingUtilities.FormColorToInt(ColorBlockList[3]), QuaternaryDecodingUtilities.FormColorToInt(ColorBlockList[4]) };
            Result.EventString = Decoder.GetEventFromColor(ColorBlockList[5]);
            Result.EventInvoledMember = new int[2] { QuaternaryDecodingUtilities.FormColorToInt(ColorBlockList[6]), QuaternaryDecodingUtilities.FormColorToInt(ColorBlockList[7]) };
            Result.Verifier = QuaternaryDecodingUtilities.FormColorToInt(ColorBlockList[8]);
        }
        #endregion

        #region Public Methods

        public void InitList(int count)
        {
            // Blocks reset to Color.clear. A direct call with fewer than 9 blocks makes the next
            // UpdateResult read past the end of the list.
            if (ColorBlockList.Count > 0) ColorBlockList.Clear();

            for (int i = 0; i < count; i++)
            {
                ColorBlockList.Add(Color.clear);
            }
        }
        #endregion

        #region Protected Methods


        private void SetEventMapping()
        {
            #region 将判罚事件代替方块颜色色块对应事件字符串写入字典
            // Keys come in pairs that map to the same JSON string. The PipScreen values match the
            // PIP_ON and PIP_OFF constants.
            Decoder.DataMap[1] = "{\"CardGiven\": \"Red\"}";
            Decoder.DataMap[4] = "{\"CardGiven\": \"Red\"}";
            Decoder.DataMap[8] = "{\"CardGiven\": \"Yellow\"}";
            Decoder.DataMap[12] = "{\"CardGiven\": \"Yellow\"}";
            Decoder.DataMap[16] = "{\"Penalty\": \"PenaltyShot\"}";
            Decoder.DataMap[20] = "{\"Penalty\": \"PenaltyShot\"}";
            Decoder.DataMap[24] = "{\"Penalty\": \"Corner\"}";
            Decoder.DataMap[28] = "{\"Penalty\": \"Corner\"}";
            Decoder.DataMap[32] = "{\"Penalty\": \"FreeKick\"}";
            Decoder.DataMap[36] = "{\"Penalty\": \"FreeKick\"}";
            Decoder.DataMap[40] = "{\"Penalty\": \"Offside\"}";
            Decoder.DataMap[44] = "{\"Penalty\": \"Offside\"}";

            //球员替换
            Decoder.DataMap[48] = "{\"PlayerExchange\": {}}";
            Decoder.DataMap[52] = "{\"PlayerExchange\": {}}";

            //导播画面画中画
            Decoder.DataMap[56] = "{\"PipScreen\": \"On\"}";
            Decoder.DataMap[60] = "{\"PipScreen\": \"On\"}";
            Decoder.DataMap[59] = "{\"PipScreen\": \"Off\"}";
            Decoder.DataMap[63] = "{\"PipScreen\": \"Off\"}";
            #endregion
        }


        #endregion
    }
}
