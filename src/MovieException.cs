/*
 * Tracks movie playback errors as a current ErrorInfo plus a bit mask of each error raised since
 * the last reset, and reports each change to the registered IExceptionHandler objects. SetError
 * records the error, sets its bit and notifies the handlers. ClearErrorFlag clears one bit, and
 * ResetErrorMode clears everything and notifies with EI_NOERROR. The instance is shared through
 * SynSingleton.
 */
using System.Collections.Generic;
using UnityEngine;

public enum ErrorInfo
{
    EI_NOERROR = 0,
    EI_AUTHORITYERROR = 1,
    EI_TICKETERROR = 2,
    EI_ASSERTTICKET = 3,
    EI_NETWORKERROR = 4,
    EI_STREAMERROR = 5,
    EI_NETSPEEDERROR = 6,
    EI_VIDEOTYPEERR = 7,
    EI_STORAGERERROR = 8,
    EI_URLERROR = 9,
    EI_CHANNELERROE = 10,
    EI_LOADFAILURE = 11,
    EI_PLAYERROR = 12,
    EI_URLEMPTY = 13,
    EI_DESTROY = 14,
    EI_CHARGABLEERROR = 15,
    /// <summary>
    /// EI_NONE is an alias of 0, so it compares equal to EI_NOERROR.
    /// </summary>
    EI_NONE = EI_NOERROR
}

public class MovieException : SynSingleton<MovieException>
{

    private ErrorInfo errorInfor_ = ErrorInfo.EI_NOERROR;

    /// <summary>
    /// Bit n is set when the error with value n was raised. For example, SetError(EI_NETWORKERROR)
    /// then SetError(EI_PLAYERROR) gives 16 | 4096 = 4112.
    /// </summary>
    private int exceptionMode = 0;

    public List<IExceptionHandler> exceptionHandlers = new List<IExceptionHandler>();

    public int GetLastError()
    {
        return (int)errorInfor_;
    }

    public ErrorInfo GetErrorCode()
    {
        return errorInfor_;
    }

    public void SetURLError()
    {
        SetError(ErrorInfo.EI_URLERROR);
    }

    public bool AssetMovieURL()
    {
        // The dictionary indexer throws when CurrentQuality is not a key. A true result means the
        // URL was empty and EI_URLEMPTY was raised.
        if (string.IsNullOrEmpty(MovieMgr.Instance.CurrentPlaySetting.URLList[MovieMgr.Instance.CurrentPlaySetting.CurrentQuality]))
        {
            SetError(ErrorInfo.EI_URLEMPTY);
            return true;
        }
        return false;
    }

    public void ResetErrorMode()
    {
        errorInfor_ = ErrorInfo.EI_NOERROR;

        exceptionMode = 0;

        ExecHandler(errorInfor_);
    }

    public void ClearErrorFlag(ErrorInfo error)
    {
        // Clears nothing unless the last error or the bit for error is set; the bit for error is
        // cleared and handlers get that error, not EI_NOERROR.
        if (errorInfor_ != 0 || HasMask(error))
        {
            Debug.Log("Movie Exception ClearErrorFlag !\t" + error);
            exceptionMode = exceptionMode & ~(1 << (int)error);
            errorInfor_ = ErrorInfo.EI_NOERROR;
            ExecHandler(error);
        }
    }

    public void SetError(ErrorInfo errorInfo)
    {
        Debug.Log("Movie Exception SetError!\t" + errorInfo);

        errorInfor_ = errorInfo;
        SetErrorMask((int)errorInfor_);

        ExecHandler(errorInfo);
    }

    private void ExecHandler(ErrorInfo error)
    {
        for (int i = 0; i < exceptionHandlers.Count; i++)
        {
            exceptionHandlers[i].SetExceptionMode(error);
        }
    }

    private void SetErrorMask(int index)
    {
        exceptionMode |= 1 << index;
    }

    public bool HasMask(ErrorInfo error)
    {
        int flag = exceptionMode & (1 << (int)error);

        return flag > 0;
    }

    public bool HasOtherMask(ErrorInfo error)
    {
        // True when any bit other than error's own is set. For example, mask 4112 checked against
        // EI_PLAYERROR leaves 16, so the result is true.
        int flag = exceptionMode & (~(1 << (int)error));

        return flag > 0;
    }
}
