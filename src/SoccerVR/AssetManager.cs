/*
 * Loads assets synchronously from manifest bundles or Resources, once Initialize has loaded the
 * manifest bundle and the global bundles it lists. Initialize is a coroutine and must finish
 * before Load can find bundled assets; HasInitialized reports whether the global bundles are all
 * loaded. In editor simulation mode loading falls back to Resources.
 */
using System.Collections;
using UnityEngine;

namespace SoccerVR
{
	/// <summary>
	/// 资源管理器：负责资源同步加载与卸载，以及全局资源包的初始化加载
	/// </summary>
	public class AssetManager : VRSingleton<AssetManager>
	{
        protected static AssetManifest manifest = null;

        #region 是否初始化
        public static bool HasInitialized
        {
            get
            {
                // In simulation mode nothing comes from bundles, so initialization counts as
                // complete.
                if ( AssetSetting.SimulateAssetBundleInEditor )
                    return true;

                if ( manifest != null )
                {
                    // 全局资源是否全部加载
                    for ( int i = 0; i < manifest.globalBundles.Count; ++i )
                    {
                        if ( !AssetBundleManager.IsAssetBundleLoaded( manifest.globalBundles[i] ) )
                            return false;
                    }

                    return true;
                }

                return false;
            }
        }
        #endregion

		#region 初始化
		// 初始化
		public static IEnumerator Initialize()
		{
			yield return AssetBundleManager.LoadAssetBundle( AssetManifest.BundleName );

            AssetBundle bundle = AssetBundleManager.GetLoadedAssetBundle( AssetManifest.BundleName );
			if ( bundle != null )
			{
				// If the manifest bundle failed to load, manifest stays null, the global bundles
				// are skipped and Load serves every path from Resources.
				manifest = bundle.LoadAsset<AssetManifest>( AssetManifest.AssetName );
			}

            // Waits one frame between loading the manifest and loading the global bundles.
            yield return 1;

			// 加载全局资源
			if ( manifest )
			{
				for ( int i = 0; i < manifest.globalBundles.Count; ++i )
				{
                    yield return AssetBundleManager.LoadAssetBundle( manifest.globalBundles[i] );
				}
			}
		}

		#region 资源加载 & 卸载

		/// <summary>
		/// 同步加载资源
		/// 功能：加载
		/// </summary>
		public static T Load<T>( string path ) where T : UnityEngine.Object
		{
			// Shaders are looked up by name and bypass both bundles and Resources.
			if ( typeof(T) == typeof(Shader) )
				return Shader.Find( path ) as T;

			if ( AssetSetting.SimulateAssetBundleInEditor )
				return Resources.Load<T>( path );

			string assetBundleName;
			// Paths the manifest does not list are taken from Resources.
			if ( manifest && manifest.TryGetAssetBundleName( path, out assetBundleName ) )
			{
                AssetBundle bundle = AssetBundleManager.GetLoadedAssetBundle( assetBundleName );
				if ( bundle )
				{
					string assetPath = manifest.GetAssetPath( path );

					// The bundle is queried with the asset path the manifest gives for this path,
					// not the path itself.
					return bundle.LoadAsset<T>( assetPath );
				}
				else
				{
					// Load never starts a bundle load; the bundle must already be loaded, for
					// example as a global bundle.
					Debug.LogErrorFormat( "Can not load asset in {0}, maybe Bundle:{0} was not preloaded.", path, path );
					return null;
				}
			}
			else
				return Resources.Load<T>( path );
		}

		// 卸载场景时，调用，释放资源
		public static void Unload( UnityEngine.Object obj )
		{
			if ( AssetSetting.SimulateAssetBundleInEditor )
				Resources.UnloadAsset( obj );
			else
			{
            }
		}
		#endregion

		public override void OnInitialize()
		{
		}

		public override void OnUninitialize()
		{
			// Clearing the manifest makes HasInitialized false, unless simulating, until
			// Initialize runs again.
			manifest = null;
		}
	}
	#endregion
}
