/*
 * Holds playback statistics for one episode; UsageData creates a fresh record per episode.
 */
using UnityEngine;
using System;

public class MovieLogData{
	public long bufferTrafferData;
	public  long bufferTime;
	public  float decodeFrameRate;
	public double totalStuckTime;
	public DateTime startTime;
	public int errorCode;
	public double startPlayTime;
	public bool bMovieEnd;
}
