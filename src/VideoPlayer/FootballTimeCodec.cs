/*
 * Reads a time code drawn as coloured blocks in the video. A private orthographic camera renders a
 * mesh showing a chosen area of the source texture into a RenderTexture. After each render,
 * OnFetchPixel copies that into a Texture2D and turns one sampled pixel per position into a digit
 * from 0 to 9. In public-code mode the digits spell a checksummed clock time; otherwise a
 * ColorDecoder yields a time and an event string, and a PipScreen event is queued into VRData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using SoccerVR;
using SoccerVR.LitJson;

namespace VideoPlayer{

	public class FootballTimeCodec:ITimeCodec
	{
		public List<Color> Buffers = new List<Color>();
		public static int[] Results;
		protected Camera _camera;
		protected string EventString;
		protected bool ForbinFetch;
		protected int frameCount;
		private ColorDecoder NewDecoder;
		protected Vector2[] Positions;
		protected Texture2D RenderTarget;
		protected Rect rFetch;
		protected Rect ReadArea = Rect.zero;
		protected Texture SourceTexture;
		/// <summary>
		/// Stays at -1 until the first decode. A frame that fails the checksum leaves it unchanged,
		/// so timeCodeResult keeps the last good time.
		/// </summary>
		protected long tempResult = -1;
		protected static readonly TimeSpan CaptionTimeOffset = new TimeSpan(-8, 0, 0);
		/// <summary>
		/// Holds whole days taken from SetTimeOffset; each decoded time of day is added to it and
		/// then shifted back eight hours by CaptionTimeOffset.
		/// </summary>
		protected int StartupDay;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool isPublicCode;
		protected RenderTexture Target;
		protected Material TargetMaterial;
		protected Mesh TargetMesh;
		protected Renderer TargetRender;
		protected long timeCodeResult;

		public bool IsPublicCode{
			get{ return isPublicCode; }
			set{ isPublicCode = value; }
		}
		private void Start()
		{
			int i;
			// The fetch loops write Buffers by position index, so SetPosition must return at most
			// ten positions.
			for (i = 0; i <= 9; i++){
				Buffers.Add (Color.clear);
			}
			var linerFetch = gameObject.AddComponent<LinerTimeCodecFetch> ();
			linerFetch.CreateRenderTarget (out Target, out RenderTarget);
			linerFetch.SetupMesh (SourceTexture, out TargetRender, out TargetMaterial);
			Positions = linerFetch.SetPosition (RenderTarget);
			rFetch = new Rect(0f, 0f, Target.width, Target.height);
			SetCameraEvent();

			// A read area given before Start is converted from pixels to UV scale and offset; with
			// none, the whole source is sampled (scale 1, offset 0).
			if (ReadArea == Rect.zero) {
				SetCaptureRect(Vector3.one, Vector3.zero);
			}else{
				if (SourceTexture)
				{
					Rect src = new Rect(ReadArea.position,ReadArea.size);
					VideoUtility.PixelToUV (new Vector2 (SourceTexture.width, SourceTexture.height), ref src);
					SetCaptureRect (src.size, src.position);
				}
			}
			Results = new int[Positions.Length];

			if (!IsPublicCode) {
                NewDecoder = gameObject.AddComponent<ColorDecoder>();
            }
        }

		/// <summary>
		/// Unity calls this after the camera on this object renders, so each readback sees the mesh
		/// just drawn into Target.
		/// </summary>
		public void OnPostRender()
		{
            OnFetchPixel(_camera);
		}

		private void SetCameraEvent()
		{
			_camera = gameObject.AddComponent<Camera>();
			_camera.orthographic = true;
			_camera.targetTexture = Target;
			// Size 0.32 with aspect 9 gives a view 0.64 units high and 5.76 wide; only the
			// ColorBlock layer is drawn, over Target's uncleared content.
			_camera.aspect = 9f;
			_camera.depth = -3f;
			_camera.orthographicSize = 0.32f;
			_camera.clearFlags = CameraClearFlags.Nothing;
			_camera.cullingMask = 1 << LayerMask.NameToLayer("ColorBlock");
		}

		public void ForceRenderNow()
		{
			frameCount = 20;
		}

		/// <summary>
		/// Origin and Size are pixels of a frame at the given resolution. The rect is stored so
		/// that Start and SetSource can reapply it; before Start builds the material, only the
		/// stored rect changes.
		/// </summary>
		public override void SetCodecRect(Vector2 Origin, Vector2 Size, Vector2 resolution)
		{
			ReadArea = new Rect (Origin,Size);
			if (TargetMaterial)
			{
				Rect src = new Rect(Origin , Size);
				VideoUtility.PixelToUV (resolution, ref src);
				SetCaptureRect (src.size, src.position);
			}
		}

		public IEnumerator HaltForTask(WaitUntil Task)
		{
			ForbinFetch = true;
			yield return Task;
			ForbinFetch = false;
		}

        public override void ReleaseSource()
        {
            UnityEngine.Object.Destroy(gameObject);
        }

		public override void SetTimeOffset(long InitTime)
		{
			// For example, an InitTime of 259,200,000 ms (three days) gives StartupDay 3; any part
			// below a whole day is dropped.
			StartupDay = TimeSpan.FromMilliseconds ((double)InitTime).Days;
		}

		public override void SetSource(Texture txd)
		{
			SourceTexture = txd;
			if (ReadArea != Rect.zero)
			{
				SetCodecRect (ReadArea.position, ReadArea.size,new Vector2(txd.width, txd.height));
			}
			if (TargetMaterial)
				TargetMaterial.SetTexture ("_MainTex" , SourceTexture);
		}

		/// <summary>
		/// After the camera has drawn the time-code quad: its picture is read back and decoded, the
		/// public slot's digit code by FetchTimeData, the others' colour code by FetchColorData.
		/// </summary>
		private void OnFetchPixel(Camera cam)
		{
			// Nothing is read while halted or before a source is set, so the last result stays in
			// place.
			if (ForbinFetch || SourceTexture == null)
				return;
			RenderTexture.active = Target;
			RenderTarget.ReadPixels(rFetch, 0, 0);
			RenderTarget.Apply();
			RenderTexture.active = null;
			if (IsPublicCode)
				FetchTimeData();
			else
				FetchColorData();
			timeCodeResult = tempResult;
		}

		private void FetchColorData()
		{    
            int i;
			for (i = 0; i < Positions.Length; i++)
			{
                Buffers[i] = RenderTarget.GetPixel(Mathf.CeilToInt(Positions[i].x), Mathf.CeilToInt(Positions[i].y));
                Results[i] = ParseColor (Buffers[i]);
        	}

            if (NewDecoder == null)
            {
                NewDecoder = gameObject.AddComponent<ColorDecoder>();
            }
            
			NewDecoder.UpdateColorList (Buffers);
			this.tempResult = (long)(new TimeSpan(this.StartupDay, 0, 0, 0) + NewDecoder.DecodedData.TimeData + CaptionTimeOffset).TotalMilliseconds;
			
			// Only a changed event string is parsed, so an event shown over many frames is queued
			// once. Events other than PipScreen get no Path or Data and are not queued.
			if (EventString != NewDecoder.DecodedData.EventString)
			{
				EventString = NewDecoder.DecodedData.EventString;
				JsonData resulData = GetEventJsonData(NewDecoder.DecodedData);
				var keys = resulData.Keys;
				if (keys.Contains("Path") &&
					keys.Contains("Data")) { 
					JsonData path = resulData["Path"];
					JsonData dat = resulData["Data"];

					Data dataValue = new Data();
					dataValue.timestamp = -1;
					dataValue.path = path.ToString();
					dataValue.value = dat.ToJson();

					VRSingleton<VRData>.Instance.EnqueueToContainer(dataValue);
				}
			}
		}

		public JsonData GetEventJsonData(ColorDecoder.DecodeResult Result)
		{
            JsonData formateData = new JsonData();
            JsonData tempData = new JsonData();
            JsonData resultData = new JsonData();

            // An empty event string yields an empty object; otherwise a Ts stamp with the local
            // Unix time is always added.
            if (!string.IsNullOrEmpty(Result.EventString))
                resultData = JsonMapper.ToObject(Result.EventString);
            else
                return resultData;

            if (resultData.Keys.Contains("PipScreen"))
			{
                formateData["Path"] = "Data/GameInformation/RealTime/Push/PipScreen";
                formateData["Data"] = resultData["PipScreen"].ToString();
			}

            formateData["Ts"] = TimerExecutor.GetNowLocalUnixTime().ToString();
            return formateData;

		}

		private string getPlayerNameById(int id, bool isHost)
		{
			if (!VRSingleton<VRData>.Instance.ExistWithPath ("Data/GameInformation/RealTime/Pull_Push/TeamPlayerInformation")) {
				return "";
			}
			string results = VRSingleton<VRData>.Instance.GetResultWithPath ("Data/GameInformation/RealTime/Pull_Push/TeamPlayerInformation").ToString ();
			JsonData currGameInfo = JsonMapper.ToObject (results);
			JsonData playerList = new JsonData ();
			string name = string.Empty;
			JsonData currInfo = new JsonData ();
			if (currGameInfo.Count > 1) {
				if (isHost) {
					currInfo = currGameInfo [0];
				} else {
					currInfo = currGameInfo [1];
				}
				if (currInfo.Keys.Contains ("Player")) {
					playerList = currInfo ["Player"];
					for (int i = 0; i < playerList.Count; i++) {
						JsonData playerinfo = playerList [i];
						if (playerinfo ["Number"].ToString () == id.ToString ()) {
							name = playerinfo ["Name"].ToString ();
							return name;
						}
					}
				}
			}
			return "";
		}

		private void FetchTimeData()
		{    
            var i = 0;
            for (i = 0; i < Positions.Length; i++)
            {
                Buffers[i] = RenderTarget.GetPixel(Mathf.CeilToInt(Positions[i].x), Mathf.CeilToInt(Positions[i].y)); 
                Results[i] = ParseColor (Buffers[i]);
            }

            DateTime ShowTimeOfTime = DateTime.Now;
			try
			{
				// The check digit is the sum of the eight time digits plus 4, modulo 10. For
				// example, digits 1,2,3,0,4,5,6,7 sum to 28, and (28 + 4) % 10 = 2 must equal
				// Results[8].
				int Sum = (Results[0] + Results[1] + Results[2] + Results[3] + Results[4] + Results[5] + Results[6] + Results[7] + 4) % 10;
				if (Results[8] == Sum)
				{
					// Digit pairs give hours, minutes and seconds, while digits 6 and 7 give
					// hundreds and tens of milliseconds; for example, 6 and 7 give 670 ms.
					TimeSpan temp = new TimeSpan(this.StartupDay, Results[0] * 10 + Results[1], Results[2] * 10 + Results[3], Results[4] * 10 + Results[5], Results[6] * 10 * 10 + Results[7] * 10) + CaptionTimeOffset;
					this.tempResult = (long)temp.TotalMilliseconds;
				}
			}
			catch (Exception e)
			{
				UnityEngine.Debug.LogException(e);
			}
		}

		private void SetCaptureRect(Vector2 tilling, Vector2 Offset)
		{
			TargetMaterial.SetTextureOffset ("_MainTex", Offset);
			TargetMaterial.SetTextureScale ("_MainTex", tilling);
		}

		/// <summary>
		/// Hands out a delegate rather than a value, so each call reads the latest decoded time.
		/// </summary>
		public override void GetTime(ref Func<long> _FetchAction)
		{
			_FetchAction = GetFetchResult;
   
		}

		private int ParseColor( Color x)
		{
			int value =  parseChannel (x.r) + parseChannel (x.g) + parseChannel (x.b); 
			return value;
		}

		private long GetFetchResult()
		{
            UnityEngine.Debug.LogWarningFormat("[TimeCodec]Video Time: {0}, UnixTimespan: {1}", SoccerVR.TimerExecutor.UnixToLocalTime(this.timeCodeResult).ToString("yy-MM-dd HH:mm:ss"), this.timeCodeResult);
			return this.timeCodeResult;
		}

		/// <summary>
		/// Maps a 0–1 channel by its 8-bit value: up to 60 gives 0, 61–120 gives 1, 121–180 gives 2
		/// and 181–255 gives 3. The three channels of a pixel sum to its digit; for example, (0.5,
		/// 1, 0) gives 2 + 3 + 0 = 5.
		/// </summary>
		private int parseChannel(float ch)
		{  
			int value = 0;
			value = (int)(ch * 255); 
			if (value <= 60)
			{
				value = 0;
			}else if(value > 60 && value <= 120){
				value = 1;
			}else if(value > 120 && value <= 180){
				value = 2;
			}else if(value > 180 && value <= 255){
				value = 3;
			}
			return value;
		}
	}
}
