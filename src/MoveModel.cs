/*
 * UsageData holds the state of the current playback session. Resetting ends the old reticle
 * controller, which leaves the exception handler list, and builds a new one. It also clears the
 * video type and starts a new MovieLogData record. The statistic properties read and write through
 * whichever record is current, so after ResetEposideInfo every statistic starts from its default.
 * The remaining classes are plain data shapes for drama progress, packages, coupons and pay
 * options.
 */
using System.Collections.Generic;
using LitJson;
using Mivetix.Seldador;
using System;
using UnityEngine;
using RallaLia;

public class UsageData
{
	public VideoDetail CurrentVideoDetail;
	public RecticleController recticle;

    public ErrorInfo errorInfo;

    private MovieLogData logData;

    public PlayerStatus CurrentPlayStatus;

    public string CurrentVideoType;

	public UsageData ()
	{
		Resetting ();
	}

	public void Resetting ()
    {
		// On the call from the constructor recticle is still null. Later calls end the old
		// controller first, so it leaves the exception handler list and clears MovieHelper's
		// refresh callback before the new controller registers.
		if (recticle != null) {
			recticle.End ();
		}
		recticle = new RecticleController ();
        CurrentVideoType = "";
        ResetEposideInfo ();
	}

    public void ResetEposideInfo()
    {
        // Replacing the record resets every statistic at once. Only startTime is stamped, with
        // local time.
        logData = new MovieLogData();
        logData.startTime = System.DateTime.Now;
    }


    public long NetTraffic
    {
        get { return logData.bufferTrafferData; }
        set { logData.bufferTrafferData = value; }
    }

    public long bufferTime
    {
        get { return logData.bufferTime; }
        set { logData.bufferTime = value; }
    }
    public float decodeFrameRate
    {
        get { return logData.decodeFrameRate; }
        set { logData.decodeFrameRate = value; }
    }
    public double totalStuckTime
    {
        get { return logData.totalStuckTime; }
        set { logData.totalStuckTime = value; }
    }

    public double startPlayTime
    {
        get { return logData.startPlayTime; }
        set { logData.startPlayTime = value; }
    }

    public DateTime startTime
    {
        get { return logData.startTime; }
    }

    public int ErrorCode
    {
        get { return logData.errorCode; }
        set { logData.errorCode = value; }
    }
    public bool MovieEnd
    {
        get { return logData.bMovieEnd; }
        set { logData.bMovieEnd = value; }
    }
}

public class DramaInfo {
    public string info;//播放信息
    public string currentNode;//当前节点
    public List<string> nodeTrack;//播放轨迹
}

public class PackageModel
{
    public string code;
    public string price;
    public CouponModelData  couponDto;
}
public class CouponModelData
{
    public string code;
    public string price;
    public string displayName;

}
public class PayModel
{
    public int freeTime;
    public int playTime;
    public List<PackageModel> contentPackageQueryDtos;
    public CouponModelData couponDto;
}
