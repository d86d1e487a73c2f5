/*
 * Turns the current time, the match score and the latest referee event into colours on nine cubes.
 * Awake builds the encoder from an 8x8 matrix. Start lays the cubes out as a 3x3 grid or a row and
 * gives each cube its own material. A coroutine then subscribes to referee and score pushes from
 * VRData, whose handlers update fields. Every FixedUpdate passes those fields and the shifted
 * clock to the encoder and copies the returned colours onto the materials in order.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using SoccerVR.LitJson;
using SoccerVR;
public class VideoColorGenerator : MonoBehaviour
{
    private List<Renderer> imgs = new List<Renderer>();
    [SerializeField]
    private Vector3[] Positions;

    /// <summary>
    /// Holds one material per cube, in cube order. FixedUpdate requires exactly as many materials
    /// as the encoder returns colours.
    /// </summary>
    List<Material> Mats = new List<Material>();

    List<float> temp = new List<float>();
    private RawImage TargetRenderer;
    private RenderTexture _target;
    private float offset = 1f;
    [SerializeField]
    private float GraphicScale = 1;
    [SerializeField]
    private TimeSpan SpanFromDefine = new TimeSpan(0);

    public TimeCodeType _TimeCodeType;

    public class ScoreInfo
    {
        public string Player;
        public string Number;
        public string Team;
        public int[] Score;
    }

    public class RefereeInfo
    {

        /// <summary>
        /// The explicit values give Red 0, Yellow 1, PenaltyShot 3, Corner 4, FreeKick 5, Offside 6
        /// and PlayerExchange 7. No member has the value 2. EventID stores the integer value.
        /// </summary>
        public enum RefereeEventType
        {
            Undefind = -1,
            Red,
            Yellow,
            PenaltyShot = 3,
            Corner,
            FreeKick,
            Offside,
            PlayerExchange,
        }

        public class ExchangeInfo
        {
            public string Player;
            public int Number;
        }
        public string Player;
        public string Number;
        public string Team;
        public JsonData Action;


    }




    public enum TimeCodeType
    {
        Grid, Liner
    }

    int HostScore = 0;
    int VistiorScore = 0;
    int EventID = 0;
    /// <summary>
    /// Flipped on every referee push and passed to the encoder together with EventID.
    /// </summary>
    bool Positive = true;
    int EventPlayer = 0;
    int EventReferee = 0;

    private QuaternaryEncodingUtilities EncodingUtitis;

    void Awake()
    {
        MatrixSet8X8 set = new MatrixSet8X8();
        set.GridSpliter = MatrixSet8X8.SplitLineType.Verticle;
        // Keys run from 0 to 52 in steps of 4, and each consecutive pair of keys maps to the same
        // value.
        set.SetMatrix(
            new Dictionary<int, int>(){
                [0] = 0, [4] = 0,
                [8] = 1, [12] = 1,
                [16] = 3, [20] = 3,
                [24] = 4, [28] = 4,
                [32] = 5, [36] = 5,
                [40] = 6, [44] = 6,
                [48] = 7, [52] = 7}
        );
        EncodingUtitis = new QuaternaryEncodingUtilities(set, 8);
    }

    // Use this for initialization
    void Start()
    {
        Screen.SetResolution(576, 64, false);
        // Both layout methods write indices 0 to 8, so the serialized Positions array must hold at
        // least nine entries. The layout is applied before the cubes read their positions.
        if (_TimeCodeType == TimeCodeType.Grid)
        {
            SetGridPosition();
        }
        else if (_TimeCodeType == TimeCodeType.Liner)
        {
            SetLinerPosition();
        }
        Application.runInBackground = true;
        // Creates a cube for each of the nine slots and scales its position by GraphicScale. For
        // example, with a scale of 2, (1.2, 1.02, 0.3) becomes (2.4, 2.04, 0.6). Each cube gets
        // its own Unlit/Color2 material, added to Mats in index order.
        for (int i = 0; i < 9; i++)
        {
            if (imgs.Count <= i || imgs[i] == null)
            {
                GameObject img = GameObject.CreatePrimitive(PrimitiveType.Cube);
                img.transform.parent = transform;
                img.transform.localScale = Vector3.one * GraphicScale;

                if (Positions.Length > i)
                    img.transform.localPosition = Positions[i] * GraphicScale;
                else
                    Debug.Log("Position didn't Define property");

                imgs.Add(img.GetComponent<MeshRenderer>());
            }
            if (imgs[i] != null)
            {
                imgs[i].material = new Material(Shader.Find("Unlit/Color2"));
                Mats.Add(imgs[i].material);
            }
        }
        if (TargetRenderer != null)
        {
            _target = new RenderTexture(64, 64, -1);
            Camera.main.targetTexture = _target;
        }
        // The offset is read here, before FixedUpdate uses it to shift the clock.
        GetDesirdTime();

        StartCoroutine(RegisterEvent());
    }

    IEnumerator RegisterEvent()
    {
        // Unity treats a yielded integer as a one-frame wait, so the listeners are registered on
        // the next frame. VRData.Instance must exist by then.
        yield return 4;
        VRData.Instance.RegisterListener("Data/GameInformation/RealTime/Push/Referee", SetRefereeInfo);
        VRData.Instance.RegisterListener("Data/GameInformation/RealTime/Push/GameScore", SetScoreInfo);
    }

    /// <summary>
    /// Reads the pushed JSON string and maps it to RefereeInfo. The loop keeps only the last key of
    /// Action. For example, {"CardGiven":"Yellow"} parses to Yellow, which sets EventID to 1.
    /// Enum.Parse accepts member names or numeric strings and throws on anything else. Any other
    /// key logs an error and leaves the type Undefind, which sets EventID to -1.
    /// </summary>
    void SetRefereeInfo(string path)
    {
        var jsoninfo = VRData.Instance.GetResultWithPath(path) as string;

        var info = JsonMapper.ToObject<RefereeInfo>(jsoninfo);

        RefereeInfo.RefereeEventType type = RefereeInfo.RefereeEventType.Undefind;
        JsonData actions = info.Action;
        string ActionType = "";
        foreach (string actionType in actions.Keys)
        {
            ActionType = actionType.ToString();
        }
        switch (ActionType)
        {
            case "Penalty":
                type = (RefereeInfo.RefereeEventType)Enum.Parse(typeof(RefereeInfo.RefereeEventType), actions["Penalty"].ToString());
                break;
            case "CardGiven":
                type = (RefereeInfo.RefereeEventType)Enum.Parse(typeof(RefereeInfo.RefereeEventType), actions["CardGiven"].ToString());
                break;
            default:
                Debug.LogError("Undefind Action type");
                break;

        }

        EventID = ((int)type);
        Positive = !Positive;

    }


    /// <summary>
    /// Expects Score to hold at least two entries: the host score first, then the visitor score.
    /// </summary>
    void SetScoreInfo(string path)
    {
        var jsoninfo = VRData.Instance.GetResultWithPath(path) as string;

        var info = JsonMapper.ToObject<ScoreInfo>(jsoninfo);
        HostScore = info.Score[0];
        VistiorScore = info.Score[1];

    }
    /// <summary>
    /// Places three rows from top to bottom, with columns 1.2 apart and rows 1.02 apart.
    /// </summary>
    void SetGridPosition()
    {
        Positions[0] = new Vector3(-1.2f, 1.02f, 0.3f);
        Positions[1] = new Vector3(0f, 1.02f, 0.3f);
        Positions[2] = new Vector3(1.2f, 1.02f, 0.3f);

        Positions[3] = new Vector3(-1.2f, 0, 0.3f);
        Positions[4] = new Vector3(0f, 0, 0.3f);
        Positions[5] = new Vector3(1.2f, 0, 0.3f);

        Positions[6] = new Vector3(-1.2f, -1.02f, 0.3f);
        Positions[7] = new Vector3(0f, -1.02f, 0.3f);
        Positions[8] = new Vector3(1.2f, -1.02f, 0.3f);

    }

    /// <summary>
    /// Places the nine cubes in one row, from x = -4 to x = 4, one unit apart.
    /// </summary>
    void SetLinerPosition()
    {
        Positions[0] = new Vector3(-4, 0, 0.3f);
        Positions[1] = new Vector3(-3f, 0, 0.3f);
        Positions[2] = new Vector3(-2f, 0, 0.3f);
        Positions[3] = new Vector3(-1f, 0, 0.3f);

        Positions[4] = new Vector3(0f, 0, 0.3f);
        Positions[5] = new Vector3(1f, 0, 0.3f);
        Positions[6] = new Vector3(2f, 0, 0.3f);
        Positions[7] = new Vector3(3f, 0, 0.3f);
        Positions[8] = new Vector3(4f, 0, 0.3f);

    }
    /// <summary>
    /// Builds a local DateTime from the Year to Millsecond fields and stores how far now is past
    /// it. For example, a file time of 12:00:00 read at 12:05:00 gives a five-minute offset, so the
    /// encoded clock starts at 12:00:00. A field that fails to parse becomes 0. A zero Month or Day
    /// makes the DateTime constructor throw ArgumentOutOfRangeException.
    /// </summary>
    void GetDesirdTime()
    {
        string text = "";
        {
            if (File.Exists(Application.streamingAssetsPath + "/StartUpTime.json"))
            {
                using (FileStream fs = new FileStream(Application.streamingAssetsPath + "/StartUpTime.json", FileMode.Open))
                {

                    using (StreamReader sr = new StreamReader(fs))
                    {
                        text = sr.ReadToEnd();
                    }
                }

                var json = JsonMapper.ToObject(text);

                DateTime realTime;
                realTime = new DateTime
                    (
                        ParseIntSafely(json["Year"]), ParseIntSafely(json["Month"]),
                            ParseIntSafely(json["Day"]), ParseIntSafely(json["Hour"]),
                                ParseIntSafely(json["Minute"]), ParseIntSafely(json["Second"]),
                                    ParseIntSafely(json["Millsecond"])
                    );
                SpanFromDefine = DateTime.Now - realTime;
            }
        }
    }

    /// <summary>
    /// The value is read through ToString, so both numeric and string JSON values parse. On
    /// failure, TryParse writes 0 to result, so this returns 0 rather than the initial -1.
    /// </summary>
    int ParseIntSafely(JsonData s)
    {
        int result = -1;

        int.TryParse(s.ToString(), out result);

        return result;
    }

    void OnGUI()
    {
    }


    /// <summary>
    /// Each physics step re-encodes all four values. If the encoder returns a different number of
    /// colours than there are materials, this throws ArgumentOutOfRangeException and no colours are
    /// updated.
    /// </summary>
    void FixedUpdate()
    {
        EncodingUtitis.EncodingTime(DateTime.Now.Subtract(SpanFromDefine));
        EncodingUtitis.EncodingScore(HostScore, VistiorScore);
        EncodingUtitis.EncodingEvent(EventID, Positive);
        EncodingUtitis.EncodingEventMember(EventPlayer, EventReferee);

        var blockList = EncodingUtitis.GetColorBlockList();
        if (Mats.Count - blockList.Count == 0)
        {
            for (int i = 0; i < blockList.Count; i++)
            {
                Mats[i].color = blockList[i];
            }
        }
        else
        {
            throw new ArgumentOutOfRangeException();
        }
    }


    /// <summary>
    /// Splits the time into two digits each for hour, minute and second, plus tenths and hundredths
    /// of a second. For example, 13:45:07.389 becomes [1,3,4,5,0,7,3,8], and the last millisecond
    /// digit is dropped.
    /// </summary>
    public int[] GetDigitFromTime(DateTime date)
    {
        var hour = date.Hour;
        var minute = date.Minute;
        var second = date.Second;
        var millsecond = date.Millisecond;

        int[] result = new int[8];

        result[0] = hour / 10;
        result[1] = hour % 10;
        result[2] = minute / 10;
        result[3] = minute % 10;
        result[4] = second / 10;
        result[5] = second % 10;
        result[6] = millsecond / 100;
        result[7] = (millsecond / 10) % 10;


        return result;
    }
    /// <summary>
    /// Reverses GetDigitFromTime using today's UTC date. For example, [1,3,4,5,0,7,3,8] becomes
    /// 13:45:07.380. Digits that form an invalid time, such as hour 25, make the constructor throw,
    /// and the method then returns DateTime.MinValue.
    /// </summary>
    public DateTime GetDataTimeFromDigitArr(int[] DateArr)
    {
        var dateNow = DateTime.UtcNow;


        DateTime finalTime;
        try
        {
            finalTime = new DateTime(
                dateNow.Year, dateNow.Month, dateNow.Day,
                DateArr[0] * 10 + DateArr[1], DateArr[2] * 10 + DateArr[3], DateArr[4] * 10 + DateArr[5],
                DateArr[6] * 100 + DateArr[7] * 10);

        }
        catch (ArgumentOutOfRangeException)
        {
            return DateTime.MinValue;
        }

        return finalTime;
    }





    void Update()
    {
    }
}
