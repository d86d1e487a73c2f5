/*
 * Declares shared vocabulary for the rest of the program and holds no executable logic: enums,
 * plain data structs, delegate types and interfaces spread over several namespaces. Where enum
 * values are explicit they carry meaning, either as flag bits that combine with bitwise OR or as
 * numbers that line up with outside formats such as TrueType tables and WebSocket frames. Where
 * values are implicit, each member counts up from the one before, so reordering members changes
 * the numbers stored or sent for later names. The interfaces fix only method shapes and leave
 * behaviour and call order to their implementers.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using SoccerVR;

/// <summary>
/// 横屏竖屏窗口大小等
/// </summary>
public enum Typesetting
{
    /// <summary>
    /// Members take 0 to 3 in declared order, so inserting or reordering one changes the integer
    /// that each later name maps to.
    /// </summary>
    OnePic,
    SPFPC,
    TV,
    TwoPlusTwo
}
/// <summary>
/// 视频来源
/// </summary>
public enum VideoFrom
{
    /// <summary>
    /// Ten members are numbered 0 to 9 by position, with Unknown last at 9, so default(VideoFrom)
    /// is App and not Unknown.
    /// </summary>
    App,
    Live,
    Wasu,
    Mivetix,
    Lewo,
    Local,
    DownLoad,
    Tv,
    Evsaza,
    Unknown
}

/// <summary>
/// Value type with three string fields; a default instance holds null in each field, not empty
/// strings.
/// </summary>
public struct VoucherStruct
{
    public string voucherId;
    public string voucherName;
    public string voucherType;
}
#region Test class
/// <summary>
/// Values follow declaration order: MouseEnter is 0, MouseClick 1 and MouseExit 2.
/// </summary>
public enum StateID
{
    MouseEnter,
    MouseClick,
    MouseExit
}
#endregion

namespace Gvr.Internal
{
    internal interface IControllerProvider
    {
        void OnPause();
        void OnResume();
        void ReadState(ControllerState outState);
    }
}
namespace Elnonia.EmojiAssist.TTF
{
    /// <summary>
    /// Bit values follow the TrueType composite glyph component flags, so several can be set at
    /// once; for example, ArgsAreWords | ArgsAreXYValues is 3.
    /// </summary>
    [System.FlagsAttribute]
    public enum CompositeGlyphFlags
    {
        None = 0,
        ArgsAreWords = 1,
        ArgsAreXYValues = 2,
        RoundXYToGrid = 4,
        /// <summary>
        /// HaveScale, HaveXYScale and HaveTransform select a single uniform scale, separate x and y
        /// scales, or a full 2 by 2 matrix for the component.
        /// </summary>
        HaveScale = 8,
        /// <summary>
        /// In the TrueType layout this bit tells a reader that another component record follows the
        /// current one.
        /// </summary>
        MoreComponents = 32,
        HaveXYScale = 64,
        HaveTransform = 128,
        HaveInstructions = 256,
        UseMetrics = 512,
        ScaledComponentOffset = 2048,
    }

    /// <summary>
    /// Bit positions match the OS/2 table fsSelection field: Italic is bit 0, Bold bit 5, Regular
    /// bit 6, and so on up to Oblique at bit 9.
    /// </summary>
    [System.FlagsAttribute]
    public enum FsSelectionFlags
    {
        Italic = 1,
        Bold = 32,
        Regular = 64,
        UseTypoMetrics = 128,
        WWS = 256,
        Oblique = 512,
    }

    /// <summary>
    /// Plain sequential style values 0 to 3, not flags; unlike FsSelectionFlags, Regular here is 0.
    /// </summary>
    public enum FontStyle
    {
        Regular = 0,
        Bold,
        Italic,
        Oblique,
    }

    public struct GlyphHeader
    {
        /// <summary>
        /// In TrueType glyph headers, a negative contour count marks a composite glyph rather than
        /// a simple outline.
        /// </summary>
        public short ContourCount;
        /// <summary>
        /// MinX through MaxY form the glyph bounding box in font units, each limited to the signed
        /// 16-bit range -32768 to 32767.
        /// </summary>
        public short MinX;
        public short MinY;
        public short MaxX;
        public short MaxY;
    }

    /// <summary>
    /// Flags from the TrueType head table; IntegerPpem, for instance, asks rasterizers to round
    /// pixels-per-em to a whole number.
    /// </summary>
    [System.FlagsAttribute]
    public enum HeadFlags
    {
        None = 0,
        SimpleBaseline = 1,
        SimpleLsb = 2,
        SizeDependentInstructions = 4,
        IntegerPpem = 8,
        InstructionsAlterAdvance = 16,
    }

    /// <summary>
    /// Selects how glyph offsets are stored: Short means 16-bit entries holding half the real
    /// offset, and Long means 32-bit entries holding it directly, so a stored short value of 50
    /// stands for byte offset 100.
    /// </summary>
    public enum IndexFormat
    {
        Short = 0,
        Long = 1,
    }

    /// <summary>
    /// Advance is the horizontal step to the next glyph and FrontSideBearing is the gap before the
    /// glyph's outline, both in font units.
    /// </summary>
    public struct MetricsEntry
    {
        public int Advance;
        public int FrontSideBearing;
    }

    public struct MetricsHeader
    {
        public int Ascender;
        public int Descender;
        public int LineGap;
        /// <summary>
        /// Number of full metrics entries; in the TrueType layout, glyphs past this count reuse the
        /// advance of the last entry.
        /// </summary>
        public int MetricCount;
    }

    /// <summary>
    /// Int constants compare directly with raw platform numbers read from a font, without casts.
    /// </summary>
    public static class PlatformID
    {
        public const int Unicode = 0;
        public const int Microsoft = 3;
    }

    /// <summary>
    /// OnCurve points lie on the outline, while Quadratic and Cubic mark off-curve control points
    /// of those curve kinds.
    /// </summary>
    public enum PointType
    {
        OnCurve = 0,
        Quadratic = 1,
        Cubic = 2,
    }

    /// <summary>
    /// Per-point flags of a simple glyph: with ShortX set, the x delta is one byte and SameX gives
    /// its sign (set means positive); with ShortX clear, SameX means the x delta is zero and no
    /// bytes are stored. ShortY and SameY work the same way for y.
    /// </summary>
    [System.FlagsAttribute]
    public enum SimpleGlyphFlags
    {
        None = 0,
        OnCurve = 1,
        ShortX = 2,
        ShortY = 4,
        /// <summary>
        /// Repeat means the next byte counts how many more points share this flag byte, so flag 9
        /// with a count of 3 describes four on-curve points.
        /// </summary>
        Repeat = 8,
        SameX = 16,
        SameY = 32,
    }

    /// <summary>
    /// One name-table record; the ushort fields cap each offset and length at 65535.
    /// </summary>
    public struct StringData
    {
        public ushort Name;
        public ushort Offset;
        public ushort Length;
    }

    /// <summary>
    /// Arg1 and Arg2 are x and y offsets when Flags contains ArgsAreXYValues, and point numbers for
    /// alignment otherwise; Index names the referenced glyph.
    /// </summary>
    public struct Subglyph
    {
        public UnityEngine.Matrix4x4 Transform;
        public CompositeGlyphFlags Flags;
        public int Index;
        public int Arg1;
        public int Arg2;
    }

    public static class UnicodeEncoding
    {
        /// <summary>
        /// Encoding ID under the Unicode platform for the full repertoire beyond the Basic
        /// Multilingual Plane.
        /// </summary>
        public const int Unicode32 = 4;
    }

    public static class WindowsEncoding
    {
        /// <summary>
        /// Encoding IDs under the Microsoft platform: 1 covers only the Basic Multilingual Plane,
        /// while 10 covers all code points.
        /// </summary>
        public const int UnicodeBmp = 1;
        public const int UnicodeFull = 10;
    }
}
namespace SoccerVR.LitJson
{
    /// <summary>
    /// Condition and the delegates below share their names with those in the LitJson namespace but
    /// are distinct types, so a delegate from one namespace cannot be passed where the other's is
    /// expected.
    /// </summary>
    internal enum Condition
    {
        InArray,
        InObject,
        NotAProperty,
        Property,
        Value
    }
    /// <summary>
    /// The untyped forms take object and are internal to the assembly, while the generic forms are
    /// public and carry typed signatures.
    /// </summary>
    internal delegate void ExporterFunc(object obj, JsonWriter writer);
    public delegate void ExporterFunc<T>(T obj, JsonWriter writer);
    internal delegate object ImporterFunc(object input);
    public delegate TValue ImporterFunc<TJson, TValue>(TJson input);
    /// <summary>
    /// Flag values combine, so Serializing | Deserializing is 3 and covers both directions, while
    /// Never is the empty set 0.
    /// </summary>
    [System.FlagsAttribute]
    public enum JsonIgnoreWhen
    {
        Never = 0,
        Serializing = 1,
        Deserializing = 2,
    }
    /// <summary>
    /// Numbers split into Int, Float, Long and Double here, whereas LitJson.JsonType uses Natural
    /// and Real, so the same name lands on different values across the two: Boolean is 8 here and 6
    /// there.
    /// </summary>
    public enum JsonType
    {
        None,

        Object,
        Array,
        String,
        Int,
        Float,
        Long,
        Double,
        Boolean
    }
    /// <summary>
    /// Info is the reflected member, IsField records whether it is a field rather than a property,
    /// and Type holds the member's type.
    /// </summary>
    internal struct PropertyMetadata
    {
        public MemberInfo Info;
        public bool       IsField;
        public Type       Type;
    }

    /// <summary>
    /// Produces an IJsonWrapper from no input.
    /// </summary>
    public delegate IJsonWrapper WrapperFactory();
}
namespace LitJson
{
    internal enum Condition
    {
        InArray,
        InObject,
        NotAProperty,
        Property,
        Value
    }
    internal delegate void ExporterFunc(object obj, JsonWriter writer);
    public delegate void ExporterFunc<T>(T obj, JsonWriter writer);
    /// <summary>
    /// FactoryFunc produces a value from no input; the generic form types that value as T.
    /// </summary>
    internal delegate object FactoryFunc();
    public delegate T FactoryFunc<T>();
    internal delegate object ImporterFunc(object input);
    public delegate TValue ImporterFunc<TJson, TValue>(TJson input);
    [System.FlagsAttribute]
    public enum JsonIgnoreWhen
    {
        Never = 0,
        Serializing = 1,
        Deserializing = 2,
    }
    public enum JsonType
    {
        None,

        Object,
        Array,
        String,
        Natural,
        Real,
        Boolean
    }

    public delegate IJsonWrapper WrapperFactory();
}
#region plugin

/// <summary>
/// Implicit numbering after SM_DEFAULT = 0 gives SM_NOSET 11, SM_TOTAL 12 and SM_PLAYROOM 13.
/// </summary>
public enum SpaceMode
{
    SM_DEFAULT = 0,
    SM_Pano,
    SM_SEMISPHERE,
    SM_IMAX,
    SM_M,
    SM_HOME,
    SM_OUTDOOR,
    SM_CHURCH,
    SM_SWIMMINGPOOL,
    SM_SUBWAY,
    SM_GALLEY,
    SM_NOSET,
    SM_TOTAL,
    SM_PLAYROOM
}

namespace SoccerVR
{
    /// <summary>
    /// None is 0, so default(AssetType) is None.
    /// </summary>
    public enum AssetType
    {
        None,
        Texture2D,
        TextAsset,
        Prefab,
        AudioClip,
        Shader,
    }

    /// <summary>
    /// 配合VRUGUI使用
    /// </summary>
    public enum VisualBackgroundType
    {
        /// <summary>
        /// Explicit values 0 to 7 pin each member's number, so reordering these lines leaves the
        /// values unchanged.
        /// </summary>
        Public = 0,
        Studio = 1,
        ArmLeft = 2,
        ArmRight = 3,
        AlternativeLeft = 4,
        AlternativeRight = 5,
        Spidercam = 6,
        SlideCamera = 7
    }

    /// <summary>
    /// UI上的画面显示
    /// </summary>
    public enum ShowMode
    {
        DoNothing,
        HideOthers
    }

    public interface IPlugin
    {
        void Init();

        void BackToLauncher();

        void Destroy();

        void ApplicationQuit();

        void SetScreenBrightness(int luminance);

        /// <summary>
        /// Returns a success flag and writes the reading into percent; because percent is a ref
        /// parameter, the caller must assign it before the call, and on false it holds whatever the
        /// implementer left there.
        /// </summary>
        bool GetBrightnessPercent(ref float percent);

        void SetCurrentVolume(int level);

        /// <summary>
        /// Follows the same pattern as GetBrightnessPercent, but the level comes back as an int.
        /// </summary>
        bool GetCurrentVolumePercent(ref int level);

        void StartPersistenConnection();

        void StopPersistenConnection();
    }

    /// <summary>
    /// 定义全局弹窗角标
    /// Defines the icon type of the global popup
    /// </summary>
    public enum GlobalUIIcon
    {
        None,
        Error,
        NoNetwrok
    }

    /// <summary>
    /// None is 0, so an unset status reads as None.
    /// </summary>
    public enum LivingStatus
    {
        None,
        Preview,
        Living,
        Review,
        Highlight
    }

    /// <summary>
    /// TransitIn and TransitOut return enumerators; if they are written as iterators, their bodies
    /// run only as the enumerator is advanced, for example by a coroutine, so calling them without
    /// iterating does nothing.
    /// </summary>
    public interface ITransition
    {
        /// <summary>
        /// 转场动画开始
        /// Transition Begins
        /// </summary>
        IEnumerator TransitIn(float duration);
        /// <summary>
        /// 转场动画结束
        /// End of transition
        /// </summary>
        IEnumerator TransitOut(float duration);

        /// <summary>
        /// 转场完成 销毁自身
        /// Destroy self
        /// </summary>
        void DestroySelf();

        /// <summary>
        /// 正在转场的过程中 不允许销毁自身 所以需要不在销毁
        /// </summary>
        void DontDestroyOnLoad();
    }

    /// <summary>
    /// 全局消息
    /// </summary>
    public enum WindowMsgDef
    {
        /// <summary>
        /// Later members count up from 0x10000, so Setting_Sound is 0x10001 and EXIT is 0x10007.
        /// Inserting a member shifts every one after it.
        /// </summary>
        Setting_Brightness = 0x10000,
        Setting_Sound,
        StaticOfHost,
        StaticOfVisitor,
        PlayerInfoOfHost,
        PlayerInfoOfVisitor,
        NAVIGATION,
        EXIT,
    }

    /// <summary>
    /// Numbering starts at 1, so default(VRPlatform), the value 0, matches no named member.
    /// </summary>
    public enum VRPlatform
    {
        Cardboard = 1,
        Daydream = 2,
        GearVR = 3,
        Launcher = 4,
        Editor = 5
    }

    /// <summary>
    /// 图层
    /// </summary>
    public static class VRLayer
    {
        /// <summary>
        /// 用来存储会跟随相机颜色的物体，比如说准心
        /// </summary>
        public const string ColorBlock = "ColorBlock";
    }
}
#endregion




namespace VideoPlayer
{
    /// <summary>
    /// CurState reports a PlayState, and Events is the dispatcher for notifications named by the
    /// Event constants below.
    /// </summary>
    public interface IVideoPlayer
    {
        MsgDispather<IVideoPlayer> Events { get; }

        // 可选指令，用于指定使用ijkplayer或AvPro，参见 PlayerType
        void Init(params string[] config);
        
        void Load(string url);

        void Play();

        void Pause();

        void Resume();

        void Stop();

        PlayState CurState();

        /// <summary>
        /// SeekPos, TotalDuration and CurPos all use long, so positions beyond int range fit; the
        /// unit is left to implementers.
        /// </summary>
        void SeekPos(long time);

        void SetVolume(float volume);

        float GetVolume();

        long TotalDuration { get; }

        long CurPos();

        string GetError();

        Texture GetTexture();

        bool Loop { get; set; }

        bool AutoPlay { get; set; }

        bool IsLocalUrl { get; }

        /// <summary>
        /// Each constant's text equals its own name, so string-keyed listeners must match exactly
        /// this casing.
        /// </summary>
        public static class Event
        {
            public const string EVENT_READY = "EVENT_READY";
            public const string EVENT_ERROR = "EVENT_ERROR";
            public const string EVENT_FIRSTFRAME = "EVENT_FIRSTFRAME";
        }
    }

    /// <summary>
    /// NOT_READY is 0 and is therefore the default value of a PlayState field.
    /// </summary>
    public enum PlayState
    {
        NOT_READY,
        READY,
        END,
        PLAYING,
        PAUSED,
        STOPPED,
        ERROR
    }

    /// <summary>
    /// Count is 5, the number of members before it, so it can size an array indexed by RendererType
    /// or bound a loop over the renderers.
    /// </summary>
    public enum RendererType
    {
        Sphere360,
        Sphere180,
        Octahedron360,
        Octahedron180,
        Plane,
        Count
    }

    /// <summary>
    /// IjkPlayer is 0, so default(PlayerType) is IjkPlayer.
    /// </summary>
    public enum PlayerType
    {
        IjkPlayer,
        AvPro,
    }

    public enum ColorFetcherType
    {
        Grid,
        Liner,
    }
}


namespace UnityEngine.EventSystems
{
    /// <summary>
    /// 手柄点击镜头方向设置锚点
    /// </summary>
    public interface IGazePointerClickHandler : IEventSystemHandler
    {
        /// <summary>
        /// Raises the pointer click event.
        /// </summary>
        /// <param name="eventData">Event data.</param>
        void OnPointerClick(GazePointerClickEventData eventData);
    }
}
namespace UnityHTTP
{
    public delegate void ContentsChangedDelegate();
    /// <summary>
    /// Values run from Init at 0 to Aborted at 4, in declared order.
    /// </summary>
    public enum RequestState
    {
        Init, Waiting, Reading, Done, Aborted
    }
}
namespace SoccerVR
{
    /// <summary>
    /// OnSucceed receives a byte array and OnFailed takes no arguments; Send returns an enumerator
    /// that must be stepped, for instance by a coroutine.
    /// </summary>
    public interface IHttpRequest
    {
        Action<System.Byte[]> OnSucceed
        {
            set;
            get;
        }
        Action OnFailed
        {
            set;
            get;
        }
        string Url{ set;get;}
        string Method{ set;get;}
        /// <summary>
        /// Uses the standard System.Net cookie store, so requests given the same container share
        /// its cookies.
        /// </summary>
        System.Net.CookieContainer Cookies{ set;get;}
        void SetRawData(byte[] data);

        void AddHeader(string key, string value);

        void Reset();

        IEnumerator Send();
        void CallBack();
        void Dispose();
        void Abort();
    }
}
#region FFmpeg.AutoGen enmu

namespace FFmpeg.AutoGen
{
    /// <summary> A very simple wrapper around creating a new uint. </summary>
    public struct size_t
    {
        /// <summary>
        /// A uint is always 32 bits, so this wrapper holds at most 4294967295 whatever the
        /// process's pointer size.
        /// </summary>
        public uint value;
    }
}
#endregion

#region TransitionKit
namespace TransitionKit
{
    /// <summary>
    /// Supplies the mesh, shader and texture for a transition, plus an enumerator hook that
    /// receives the running TransitionKit instance.
    /// </summary>
    public interface TransitionKitDelegate
    {
        Mesh meshForDisplay();

        Shader shaderForTransition();

        Texture2D textureForDisplay();

        IEnumerator onScreenObscured(TransitionKit transitionKit);
    }
}
#endregion

namespace RenderHeads.Media.AVProVideo
{
    /// <summary>
    /// Gaps leave None at 0, LoadFailed at 100 and DecodeFailed at 200; an int outside these values
    /// still casts to ErrorCode without error.
    /// </summary>
    public enum ErrorCode
    {
        None,
        LoadFailed = 100,
        DecodeFailed = 200,
    }

    public enum Orientation
    {
        /// <summary>
        /// Normal landscape
        /// </summary>
        Landscape = 0,
        /// <summary>
        /// Flipped in X axis
        /// </summary>
        LandscapeFlipped = 1,
        /// <summary>
        /// Portrait (90 degrees clockwise)
        /// </summary>
        Portrait = 2,
        /// <summary>
        /// Flipped portrait (90 degrees clockwise and flipped in X axis)
        /// </summary>
        PortraitFlipped = 3,
    }

    /// <summary>
    /// StereoPacking and AlphaPacking have the same three members, but they are distinct types and
    /// do not convert into each other without a cast.
    /// </summary>
    public enum StereoPacking
    {
        None,
        TopBottom,
        LeftRight,
    }

    public enum AlphaPacking
    {
        None,
        TopBottom,
        LeftRight,
    }

    public interface IMediaPlayer
    {
        void OnEnable();
        void Update();
        void Render();
    }

    /// <summary>
    /// GetTexture's index defaults to 0, and that default is compiled into each call site, so
    /// changing it reaches callers only once they are recompiled.
    /// </summary>
    public interface IMediaProducer
    {
        int GetTextureCount();
        Texture GetTexture(int index = 0);
        int GetTextureFrameCount();
        long GetTextureTimeStamp();
        bool RequiresVerticalFlip();
    }

    public interface IMediaSubtitles
    {
        /// <summary>
        /// Takes subtitle contents as SRT text and returns a success flag.
        /// </summary>
        bool LoadSubtitlesSRT(string data);
        int GetSubtitleIndex();
        string GetSubtitleText();
    }
}

namespace WebSocketSharp
{
    /// <summary>
    /// The WebSocket enums below are backed by byte or ushort; Opcode values match the protocol's
    /// frame opcodes, for example Close 0x8 and Pong 0xA.
    /// </summary>
    public enum ByteOrder : byte
    {
        Little,
        Big
    }

    public enum CompressionMethod : byte
    {
        None,
        Deflate
    }

    /// <summary>
    /// Fin, Mask and Rsv each model a single header bit, so each has only the values 0 and 1.
    /// </summary>
    internal enum Fin : byte
    {
        More = 0x0,
        Final = 0x1
    }

    internal enum Mask : byte
    {
        Unmask = 0x0,
        Mask = 0x1
    }

    public enum Opcode : byte
    {
        Cont = 0x0,
        Text = 0x1,
        Binary = 0x2,
        Close = 0x8,
        Ping = 0x9,
        Pong = 0xa
    }

    internal enum Rsv : byte
    {
        Off = 0x0,
        On = 0x1
    }

    /// <summary>
    /// Values 0 to 3 follow the ready-state numbers used by browser WebSocket objects.
    /// </summary>
    public enum WebSocketState : ushort
    {
        Connecting = 0,
        Open = 1,
        Closing = 2,
        Closed = 3
    }
}
namespace WebSocketSharp.Net
{
    /// <summary>
    /// Values line up with System.Net.AuthenticationSchemes, and being flags they combine, so
    /// Digest | Basic is 9.
    /// </summary>
    [Flags]
    public enum AuthenticationSchemes
    {
        None = 0,
        Digest = 1,
        Basic = 8,
        Anonymous = 0x8000
    }

    internal enum InputChunkState
    {
        None,
        Body,
        BodyFinished,
        Trailer
    }

    internal enum InputState
    {
        RequestLine,
        Headers
    }

    /// <summary>
    /// Tracks how far a CR LF line ending has been read: nothing yet, after CR, or after LF.
    /// </summary>
    internal enum LineState
    {
        None,
        CR,
        LF
    }
}

namespace RallaLia.Data
{
    /// <summary>
    /// Value type of three strings, each null until assigned.
    /// </summary>
    public struct PlayModelApp
    {
        public string Quality;
        public string Url;
        public string renderType;
    }
}
namespace RallaLia.Media
{
    /// <summary>
    /// 播放器播放视频
    /// </summary>
    public interface IMediaPlayer
    {
        /// <summary>
        /// Shares its simple name with RenderHeads.Media.AVProVideo.IMediaPlayer, so a file
        /// importing both namespaces must qualify the name; each method here returns a success
        /// flag.
        /// </summary>
        bool Init();

        bool Destroy();

        bool Play(string urlToPlay);

        bool Stop();

        bool Pause();

        bool Resume();

        /// <summary>
        /// The seek position is an int, unlike the long positions of IVideoPlayer.
        /// </summary>
        bool SeekTo(int iSeek);

        Texture2D GetTexture();
    }
}
namespace RallaLia
{
    /// <summary>
    /// 射线指针的两种模式
    /// </summary>
    public interface IGazePointer
    {
        void OnGazeEnabled();

        void OnGazeDisabled();

        void OnGazeStart(Camera camera, GameObject targetObject, Vector3 intersectionPosition, bool isInteractive);
        /// <summary>
        /// 更具ControllerInputMode返回的值判断结果
        /// </summary>
        bool OnGazeStay(Camera camera, GameObject targetObject, Vector3 intersectionPosition, bool isInteractive);

        void OnGazeExit(Camera camera, GameObject targetObject);

        void OnGazeTriggerStart(Camera camera);

        void OnGazeTriggerEnd(Camera camera);

        /// <summary>
        /// Both radii are out parameters, so every implementation must assign each one before
        /// returning.
        /// </summary>
        void GetPointerRadius(out float innerRadius, out float outerRadius);

        /// <summary>
        /// Callers that omit confirmTime pass -1; the meaning of a negative value is left to the
        /// implementer.
        /// </summary>
        void SetConfirmTime(float confirmTime = -1);

        void AllowRepeatClick(bool bAllow);
    }
}
