/*
 * Static helpers for the movie player. They turn format specifier strings into format and space
 * modes and back, keep a mesh mode per quality key, and pick a playable quality. They also build
 * the playlist and fetch details for the neighbouring videos. FillVideoDetails loads the playlist
 * for the current container type, either through ShopWindowModel, which ends in GetDetailCB, or
 * from completed downloads. GetDetailCB stores the list and calls GetAdjacentVideoDetail. That
 * method resolves each neighbour through GetVideoDetail, stores it in AdajcentVideoDetails and
 * fires mCallFresh. DownLoadList, TmpVideo, TmpDownLoad and mCallFresh are shared static state
 * across calls.
 */
using Mivetix;
using UnityEngine;
using UnityEngine.Events;
using System;
using System.Collections.Generic;
using Mivetix.Seldador;
using RallaLia;
using System.Text;
using LitJson;


public class MovieHelper {
	public delegate void CallFreshBtn();
		
	/// <summary>
	/// Invoked after each neighbour detail arrives and after cache data is filled. HasPreviousVideo
	/// and HasNextVideo replace it with their argument only when they return true, and
	/// RecticleController.End clears it.
	/// </summary>
	public static CallFreshBtn mCallFresh;

	/// <summary>
	/// Filled by the parameterless GetCacheMedia and read by GetCacheMedia(code), so the first must
	/// run before the second.
	/// </summary>
	private static List<WData> DownLoadList;

	public static void GetFormatMode(string specifier,VideoFrom videoFrom,  out FormatMode fm, out SpaceMode sm)
	{
		// Both out parameters get 2D panorama first, so every path assigns them. Only Wasu and Tv
		// change that, and they use the saved space mode.
		if (string.IsNullOrEmpty (specifier)) {
			fm = FormatMode.FM_2D;
			sm = SpaceMode.SM_Pano;
			if (videoFrom == VideoFrom.Lewo || videoFrom == VideoFrom.Live) {
				fm = FormatMode.FM_2D;
				sm = SpaceMode.SM_Pano;

			} else if (videoFrom == VideoFrom.Wasu || videoFrom == VideoFrom.Tv) {
				fm = FormatMode.FM_2D;
				// Saved space modes are accepted only from IMAX to the gallery; anything else falls back to IMAX.
				int spaceMode = 3;
				//check if pre defined space mode is saved
				if (PlayerPrefs.HasKey ("SpaceMode")) {
					spaceMode = PlayerPrefs.GetInt ("SpaceMode", 3);
				}
				if (spaceMode >= 3 && spaceMode <= (int)SpaceMode.SM_GALLEY) {
					sm = (SpaceMode)spaceMode;
				} else {
					sm = SpaceMode.SM_IMAX;
				}
			}


		} else {
			// Uppercasing makes matching case-insensitive, and the first matching test wins. For
			// example, '360_3d_ud' gives FM_3DUD with SM_Pano, and 'OCT_3D' alone gives FM_3DLR
			// with SM_Pano.
			specifier = specifier.ToUpper ();
			if (specifier.Contains ("3D_LR") || specifier.Contains ("3D_LF")) {
				fm = FormatMode.FM_3DLR;
			} else if (specifier.Contains ("3D_UD")) {
				fm = FormatMode.FM_3DUD;
			} else if (specifier.Contains ("_2D")) {
				fm = FormatMode.FM_2D;
			} else if (specifier.Contains ("OCT_3D")) {//等同于3D_LR，但target画面为正方体
				fm = FormatMode.FM_3DLR;
				Debug.LogError ("fm 3dLR");
			} else {
				fm = FormatMode.FM_2D;
			}

			// PLANE_ reads the saved preference the same way the empty-specifier Wasu/Tv path
			// does.
			if (specifier.Contains ("PLANE_")) {
				int spaceMode = 3;
				//check if pre defined space mode is saved
				if (PlayerPrefs.HasKey ("SpaceMode")) {
					spaceMode = PlayerPrefs.GetInt ("SpaceMode", 3);
				}
				if (spaceMode >= 3 && spaceMode <= (int)SpaceMode.SM_GALLEY) {
					sm = (SpaceMode)spaceMode;
				} else {
					sm = SpaceMode.SM_IMAX;
				}
			} else if (specifier.Contains ("360_")) {
				sm = SpaceMode.SM_Pano;
			} else if (specifier.Contains ("180_")) {
				sm = SpaceMode.SM_SEMISPHERE;
			} else if (specifier.Contains ("OCT_3D") || specifier.Contains ("OTC_3D")) {				//3d正八方体并且全景
				sm = SpaceMode.SM_Pano;
			} else {
				sm = SpaceMode.SM_DEFAULT;
			}
		}
	}

	/// <summary>
	/// Writes the space prefix and then the format tag, in the form GetFormatMode parses. For
	/// example, FM_3DLR with SM_IMAX gives 'PLANE_3D_LR', and with SM_Pano it gives '360_3D_LF'.
	/// The gallery and other unlisted space modes add no prefix.
	/// </summary>
	public static string GetFormatDescription(FormatMode formatMode,SpaceMode spaceMode)
	{
		StringBuilder sb = new StringBuilder();
		switch (spaceMode) {
		case SpaceMode.SM_DEFAULT:
		case SpaceMode.SM_IMAX:
		case SpaceMode.SM_HOME:
		case SpaceMode.SM_OUTDOOR:
			sb.Append ("PLANE_");
			break;
		case SpaceMode.SM_SEMISPHERE:
			sb.Append ("180_");
			break;
		case SpaceMode.SM_Pano:
			sb.Append ("360_");
			break;
		default:
			break;
		}
		switch (formatMode) {
		case FormatMode.FM_2D:
			sb.Append ("2D");
			break;
		case FormatMode.FM_3DLR:
			// 3D_LR follows only a bare PLANE_ prefix. Any other prefix, or none, gets 3D_LF,
			// which GetFormatMode also maps back to FM_3DLR.
			if (sb.ToString () == "PLANE_") {
				sb.Append ("3D_LR");
			} else {
				sb.Append ("3D_LF");
			}
			break;
		case FormatMode.FM_3DUD:
			sb.Append ("3D_UD");
			break;
		default:
			break;
		}
		return sb.ToString ();
	}

	public static void FillOtcFlag(string qualityMode,string videoDesc)
	{
		// IndexOf is case-sensitive here, so only lowercase 'oct' selects the octahedron. A null
		// or empty description gives the sphere. The indexer overwrites any earlier entry for the
		// same quality.
		if (!string.IsNullOrEmpty (videoDesc) && videoDesc.IndexOf ("oct") > -1) {
			MovieMgr.Instance.CurrentPlaySetting.VideoMeshMode [qualityMode] = ModelMode.CM_OCTAHEDRON;
		} else {
			MovieMgr.Instance.CurrentPlaySetting.VideoMeshMode [qualityMode] = ModelMode.CM_SPHERE;
		}
	}

	public static bool ShouldUseOtc(string qualityMode)
	{
		Debug.Log ("qualityMode0 =" + qualityMode);
		// Reads what FillOtcFlag stored. A quality that was never filled logs an error and answers
		// false, meaning sphere.
		if (MovieMgr.Instance.CurrentPlaySetting.VideoMeshMode.ContainsKey (qualityMode)) {
			Debug.Log ("qualityMode =" + qualityMode);
			Debug.Log ("qualityMode2 =" + MovieMgr.Instance.CurrentPlaySetting.VideoMeshMode [qualityMode]);
			return MovieMgr.Instance.CurrentPlaySetting.VideoMeshMode [qualityMode] == ModelMode.CM_OCTAHEDRON;
		} else {
			Debug.LogError ("ShouldUseOtcerror occur");
			return false;
		}
	}

	public static string GetUsableQuality()
	{
		// Fixed preference order is ST, SDA, TDA, then TDB.
		if (MovieMgr.Instance.CurrentPlaySetting.URLList.ContainsKey("ST"))
		{
			return "ST";
		} else if(MovieMgr.Instance.CurrentPlaySetting.URLList.ContainsKey("SDA"))
		{
			return "SDA";
		} else if(MovieMgr.Instance.CurrentPlaySetting.URLList.ContainsKey("TDA"))
		{
			return "TDA";
		}else if(MovieMgr.Instance.CurrentPlaySetting.URLList.ContainsKey("TDB"))
		{
			return "TDB";
		}
		   // Otherwise it scans Keys from the end and returns the last non-empty key; for keys
		   // {"HD","4K"} it returns "4K". With no usable key it answers "ST" even though that key
		   // is absent.
		   List<string> qualityList = new List<string>(MovieMgr.Instance.CurrentPlaySetting.URLList.Keys);
		   for (int i = qualityList.Count - 1; i >= 0; i--)
		   {
		       if(!string.IsNullOrEmpty(qualityList[i]))
		       {
		           return qualityList[i];
		       }
		   }
		   return "ST";
	}

	public static void FillVideoDetails ()
	{
		var userData = MovieMgr.Instance.CurrentUserData;
		// Interactive shows never load a playlist here.
		if(userData.CurrentVideoDetail!=null && userData.CurrentVideoDetail.IsInteractShow)
		{
			return;
		}
		var playSetting = MovieMgr.Instance.CurrentPlaySetting;
		// CurrentVideoDetail must be non-null from here on.
		if (playSetting.VideoPlayList == null || playSetting.VideoPlayList.Count <= 1) {//小于等于1的时候获取列表
			// The fresh list is assigned before any request so the cache branch can append to it.
			// The asynchronous branches replace it in GetDetailCB, and unlisted container types
			// leave it empty.
			playSetting.VideoPlayList = new List<WData> ();
			switch (userData.CurrentVideoDetail.ContainerStype) {
			case ShopWindowType.Arrange:
			case ShopWindowType.BrandZone:
				ShopWindowModel.Instance.GetArrangeDetail (userData.CurrentVideoDetail.ContainerCode, GetDetailCB);
				break;
			case ShopWindowType.Film:
				ShopWindowModel.Instance.GetFilmDetail (userData.CurrentVideoDetail.ContainerCode, GetDetailCB);
				break;
			case ShopWindowType.LiveRadio:
				ShopWindowModel.Instance.GetLiveDetail (userData.CurrentVideoDetail.ContainerCode, GetDetailCB);
				break;
			case ShopWindowType.Teleplay:
				ShopWindowModel.Instance.GetTVPlayDetail (userData.CurrentVideoDetail.ContainerCode, GetDetailCB);
				break;
			case ShopWindowType.Recommendpage:
				ShopWindowModel.Instance.GetRecommendDataWithOutLayout (userData.CurrentVideoDetail.ContainerCode, GetDetailCB);
				break;
			case ShopWindowType.LocalMedia:
				ShopWindowModel.Instance.GetLocalWDataList (GetDetailCB);
				break;
			case ShopWindowType.CacheMedia:
				// Runs synchronously and does not go on to resolve neighbours.
				GetCacheMedia ();
				break;
			case ShopWindowType.ContentPackage:
			case ShopWindowType.SingleBuyContentPackage:
				ShopWindowModel.Instance.GetContentPackageDetail (userData.CurrentVideoDetail.ContainerCode, GetDetailCB);

				break;
			default:
				break;
			}

		} else {
			// A playlist with two or more entries goes straight to resolving neighbours.
			GetAdjacentVideoDetail ();
		}
	
	}

	private static void GetCacheMedia()
	{
		// The whole download list is kept for lookup by code, but only completed downloads enter
		// the playlist. In each such entry linkArrangeValue is the download code, which
		// GetCurrentEposide compares with the video Id.
		DownLoadList = DownLoadManager.Instance.GetDownloadingList ().ListData;
		for (int i = 0; i < DownLoadList.Count; i++) {
			var mWD = DownLoadList [i] as DownloadData;
			if (mWD != null && mWD.DType == DownloadStatu.Complete) {
				var swData = new ShopWindowData ();
				swData.stype = ShopWindowType.CacheMedia;
				Debug.LogError ("mdt.Code = " + mWD.Code);
				swData.code = mWD.Code;
				swData.playUrl = mWD.PlayUrl;
				swData.linkArrangeValue = mWD.Code;
				MovieMgr.Instance.CurrentPlaySetting.VideoPlayList.Add (swData);
			}
		}
	}


	private static void GetDetailCB(WData data)
	{
		// Teleplay data keeps its episodes in the drama sub-list; every other container supplies
		// its own ListData.
		MovieMgr.Instance.CurrentPlaySetting.VideoPlayList = data is TVPlayData ? ((TVPlayData)data).GetDrama.ListData : data.ListData;
		GetAdjacentVideoDetail ();
	}

	private static int GetCurrentEposide()
	{
		//获取当前视频的播放位置
		var playSetting = MovieMgr.Instance.CurrentPlaySetting;
		// Every entry must be a ShopWindowData or the cast throws. With no list or no match the
		// result is 0, so an unmatched video is treated as the first.
		if (playSetting.VideoPlayList != null) {
			if (MovieMgr.Instance.CurrentUserData.CurrentVideoDetail.ContainerStype != ShopWindowType.CacheMedia) {
				for (int i = 0; i < playSetting.VideoPlayList.Count; i++) {
					var detail = (ShopWindowData)playSetting.VideoPlayList [i];
					if (detail.linkArrangeValue == MovieMgr.Instance.CurrentUserData.CurrentVideoDetail.linkValueInContainer) {
						return i;
					}
				}
			} else {
				for (int i = 0; i < playSetting.VideoPlayList.Count; i++) {
					var detail = (ShopWindowData)playSetting.VideoPlayList [i];
					if (detail.linkArrangeValue == MovieMgr.Instance.CurrentUserData.CurrentVideoDetail.Id) {
						return i;
					}
				}
			}
		}
		return 0;
	}

	//判断是否存在前一部电影  存在返回true  此处返回值影响是否显示
	public static bool HasPreviousVideo (CallFreshBtn FreshBtn = null)
	{
		var playSetting = MovieMgr.Instance.CurrentPlaySetting;
		// CurrentEpisode is refreshed before asking MovieMgr for the neighbour.
		playSetting.CurrentEpisode = GetCurrentEposide ();
		var preEpisode = playSetting.CurrentEpisode - 1;
		if(playSetting.VideoPlayList != null)
		{
			preEpisode = MovieMgr.Instance.CheckPreMovie();
		}
		// Without a playlist, or with an index outside the bounds, it starts loading one through
		// FillVideoDetails and reports false, keeping the old callback.
		if (playSetting.VideoPlayList == null || preEpisode < 0 || preEpisode > playSetting.VideoPlayList.Count) {
			FillVideoDetails ();
			return false;
		}
		mCallFresh = FreshBtn;
		GetAdjacentVideoDetail ();
		return true;
	}

	//判断是否存在后一部电影  存在返回true  此处返回值影响是否显示
	public static bool HasNextVideo(CallFreshBtn FreshBtn = null)
	{	
		var playSetting = MovieMgr.Instance.CurrentPlaySetting;
		playSetting.CurrentEpisode = GetCurrentEposide ();
		var nextEpisode = playSetting.CurrentEpisode + 1;

		if(playSetting.VideoPlayList != null)
		{
			nextEpisode = MovieMgr.Instance.CheckNextMovie();
		}
		// The bound excludes Count itself: with 5 entries, index 5 reloads the playlist and
		// reports false.
		if (playSetting.VideoPlayList == null || nextEpisode >= playSetting.VideoPlayList.Count ) {
			FillVideoDetails ();
			return false;
		} else {
			// -1 reports no next video without reloading the playlist.
			if (nextEpisode == -1) {
				return false;
			} else {
				mCallFresh = FreshBtn;
				GetAdjacentVideoDetail ();
				return true;
			}
		}
	}

	public static void GetVideoDetail(WData wd, UnityAction<VideoDetail> callBack)
	{
		// Local, film and live entries call back asynchronously, while media and cache entries
		// call back at once. Other stypes and values that are not ShopWindowData never invoke the
		// callback.
		var swData = wd as ShopWindowData;
		if (swData != null) {
			switch (swData.stype) {
			case ShopWindowType.LocalMedia:
				ShopWindowModel.Instance.GetLocalDetail (swData.linkArrangeValue, b => {
					var vd = b.GetDetail ();
					vd.ContainerStype = ShopWindowType.LocalMedia;
					if(callBack != null)callBack.Invoke(vd);
				});
				break;
			case ShopWindowType.Film:
				ShopWindowModel.Instance.GetFilmDetail(swData.linkArrangeValue, d => {
					var vd =(d as FilmDetailData).GetDetail();
					if(vd != null)
					{						
						// Stamping the container and link lets GetCurrentEposide find this video
						// in the playlist once it becomes current.
						vd.ContainerCode = swData.ContainerCode;
						vd.ContainerStype = swData.ContainerStype;
						vd.linkValueInContainer = swData.linkArrangeValue;
						if(callBack != null)callBack.Invoke(vd);

					}
				});
				break;
			case ShopWindowType.Arrange:
				
				break;
			case ShopWindowType.LiveRadio:
				ShopWindowModel.Instance.GetLiveDetail (swData.linkArrangeValue, d => {


					var vd = (d as LivePlayData).GetDetail();


					if(vd != null)
					{
						vd.ContainerCode = swData.ContainerCode;
						vd.ContainerStype = swData.ContainerStype;
						vd.linkValueInContainer = swData.linkArrangeValue;
						if(callBack != null)callBack.Invoke(vd);
					}
				});
				break;
			case ShopWindowType.Teleplay:
				
				break;
			case ShopWindowType.Media:
				if(callBack != null)callBack.Invoke(((DramaItem)swData).GetDetail());
				break;
			case ShopWindowType.CacheMedia:
				// Relies on DownLoadList having been filled by the parameterless GetCacheMedia.
				var mdt = GetCacheMedia (swData.linkArrangeValue);
				var vm = new VideoDetail ();
				FillCacheVideoData (mdt, ref vm);
				if(callBack != null)callBack.Invoke(vm);
				break;

			default:
				break;
			}
		}
	}

	public static void FillCacheVideoData (WData mWD, ref VideoDetail mAd)
	{
		// A null record leaves mAd as it was. A non-null record must be a DownloadData, or the
		// cast throws.
		if (mWD != null) {
			TmpDownLoad = (DownloadData)mWD;
			TmpVideo = new VideoDetail ();
			TmpVideo.Title = TmpDownLoad.Name;
			TmpVideo.Id = TmpDownLoad.Code;
			TmpVideo.ImgUrl = TmpDownLoad.PicUrl;
			TmpVideo.VideoFrom = VideoFrom.DownLoad;
			TmpVideo.LocalPath = TmpDownLoad.PlayUrl;
			TmpVideo.Size = TmpDownLoad.TotalSize.ToString ();
			TmpVideo.ContainerStype = ShopWindowType.CacheMedia;
			TmpVideo.VideoFrom = VideoFrom.DownLoad;
			// mAd and TmpVideo refer to the same object, so the Medias list added below is visible
			// through both.
			mAd = TmpVideo;
			TmpVideo.Medias = new List<VideoDetail.Media> ();
			VideoDetail.Media media;
			media = new VideoDetail.Media ();
			media.Type = TmpDownLoad.RenderType;
			media.BitType = TmpDownLoad.VideoType;
			TmpVideo.Medias.Add (media);
			if (mCallFresh != null) {
				mCallFresh ();
			}
		}
	}
	private static VideoDetail TmpVideo;
	private static DownloadData TmpDownLoad;
	/// <summary>
	/// Linear search by code. With no match it returns the last entry examined, and null only when
	/// the list is empty.
	/// </summary>
	public static DownloadData GetCacheMedia (string code)
	{

		DownloadData mdt = null;
		for (int i = 0; i < DownLoadList.Count; i++) {
			mdt = DownLoadList [i] as DownloadData;
			if (code == mdt.Code) {
				return mdt;
			}
		}
		return mdt;
	}

	public static void GetAdjacentVideoDetail ()
	{
		// Needs a non-null VideoPlayList. The indexes MovieMgr returns decide the neighbours.
		var playSetting = MovieMgr.Instance.CurrentPlaySetting;
		var nextEpisode = playSetting.CurrentEpisode + 1;
		nextEpisode = MovieMgr.Instance.CheckNextMovie();
		// Each neighbour is fetched only when its index lies inside the playlist. An out-of-range
		// neighbour leaves any earlier stored detail in place.
		if (nextEpisode >= 0 && nextEpisode < playSetting.VideoPlayList.Count) {
			GetVideoDetail (playSetting.VideoPlayList [nextEpisode], vd => {
				playSetting.AdajcentVideoDetails.nextVideodetail = vd;
				if (mCallFresh != null) {
					// Fires once per arrival, so up to twice per call.
					mCallFresh ();
				}
			});
		}
		var preEpisode = playSetting.CurrentEpisode - 1;
		preEpisode = MovieMgr.Instance.CheckPreMovie();
		if (preEpisode >= 0 && preEpisode < playSetting.VideoPlayList.Count) {
			GetVideoDetail (playSetting.VideoPlayList [preEpisode], vd => {
				playSetting.AdajcentVideoDetails.prevVideodetail = vd;
				if (mCallFresh != null) {
					mCallFresh ();
				}
			});
		}
	}
}
