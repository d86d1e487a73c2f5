/*
 * Wraps an asynchronous AssetBundle request so a caller can poll it each frame. Update reports
 * completion to AssetBundleManager once, guarded by finishedCallback, and logs any error. The WWW
 * variant starts a cached download only when the bundle is listed in the manifest; otherwise it is
 * done at once with an error. The null variant is always done and returns whatever was assigned to
 * it.
 */
using UnityEngine;

namespace SoccerVR
{
	public abstract class AssetBundleOperation : YieldResult<AssetBundle>
	{
		/// <summary>
		/// AssetBundle名称
		/// </summary>
		public string assetBundleName {
			get; private set;
		}
		public abstract override AssetBundle result{ get; }
		public abstract string url{ get; }

		// 是否已处理完成回调
		protected bool finishedCallback;

		protected AssetBundleOperation( string assetBundleName )
		{
			this.assetBundleName = assetBundleName;
		}

		/// <summary>
		/// 更新状态
		/// </summary>
		/// <returns>true：表示异步还未完成 false：表示请求已结束</returns>
		public bool Update()
		{
			// The flag makes completion handling run a single time, although Update can keep being
			// polled after isDone turns true.
			if ( isDone && !finishedCallback )
			{
				AssetBundleManager.ProcessFinishedOperation( this );
				finishedCallback = true;

				if ( !string.IsNullOrEmpty (error) )
				{
					Debug.LogErrorFormat( "[AssetBundleOperation] Failed loading AssetBundle:{0} from {1}: {2}",
						 assetBundleName, url, error );
				}
			}
			// Returning !isDone lets a caller drop the operation from its update list once this
			// becomes false.
			return !isDone;
		}
	}

	/// <summary>
	/// AssetBundle资源请求(通过www类)
	/// </summary>
	public class AssetBundleWWWOperation : AssetBundleOperation
	{
		protected WWW www;
		private string urlInternal;

		protected float startTime = 0f;
		protected string errorDes = string.Empty;

		bool IsBundleInManifest = false;

		public AssetBundleWWWOperation( string assetBundleName ) : base( assetBundleName )
		{
			urlInternal = AssetBundleManager.GetAssetBundleURL( assetBundleName );
		   Debug.LogWarning("url = " + urlInternal);
            IsBundleInManifest = AssetBundleManager.IsBundleInManifest(assetBundleName);

            if ( IsBundleInManifest )
            {
                Hash128 hash128 = AssetBundleManager.GetAssetBundleHash(assetBundleName);
                // The manifest hash decides whether a cached copy is reused or downloaded again.
                www = WWW.LoadFromCacheOrDownload(url, hash128, 0);
                // realtimeSinceStartup ignores time scale, so the timeout below keeps counting
                // while the game is paused.
                startTime = Time.realtimeSinceStartup;
            }
        }

		public override bool isDone {
			get {
				if (!IsBundleInManifest)
				{
					return true;
				}
				// A timeout also counts as done, so Update stops polling and reports the failure.
				return www.isDone || IsTimeOut;
			}
		}

		public bool IsTimeOut {
			get {
                Debug.LogError($"Time.realtimeSinceStartup = {Time.realtimeSinceStartup} , startTime = {startTime} , www.downloadProgress = {www.progress} , assetBundleName = {assetBundleName}");
				if (!IsBundleInManifest)
				{
					return false;
				}

				// Times out only after more than 5 seconds with no progress; e.g. started at 10.0,
				// at 15.5 with progress 0 this is true, while any progress above 0 keeps waiting.
				return Time.realtimeSinceStartup - startTime > 5f
						&& www.progress <= 0;
			}
		}

		public override AssetBundle result {
			get {
				if (IsBundleInManifest && www.isDone && string.IsNullOrEmpty(www.error))
				{
					return www.assetBundle;
				}
				return null;
			}
		}

		public override string error {
			get {
				if (!IsBundleInManifest)
				{
					// Checked before the timeout so a bundle missing from the manifest never reads
					// www, which is null in that case.
					return "not exist";
				}
				else if (IsTimeOut)
					return "timeout";
				return www.error;
			}
		}

        public override string url {
            get {
                return urlInternal;
            }
        }
	}

	/// <summary>
	/// AssetBundle资源请求(空实现，什么都不做 ， 避免意外逻辑）
	/// </summary>
	public class AssetBundleNullOperation : AssetBundleOperation
	{
		private AssetBundle _result;
		private string _error;

        /// <summary>
        /// Built with an empty name; result and error stay null until assigned.
        /// </summary>
        public AssetBundleNullOperation() : base( "" )
        {
        }

		public override bool isDone {
			get {
				return true;
			}
		}

		public override AssetBundle result {
			get {
				return _result;
			}
            set {
                _result = value;
            }
		}

		public override string error {
			get {
				return _error;
			}

            set {
                _error = value;
            }
		}

		public override string url {
			get {
				return string.Empty;
			}
		}
	}


}
