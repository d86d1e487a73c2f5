/*
 * Keeps AudioClips loaded through Resources in a dictionary keyed by path, so repeated Load calls
 * for one path return the same clip; UnLoad and UnLoadAll drop entries and release the assets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RallaLia.ResourceManage
{
    public class AudioResource : BaseResource
    {
        public int PreloadCount = 1;

        public AudioResource(string path, int preloadCount = 1, string name = "") : base(path, name)
        {
            this.PreloadCount = preloadCount;
        }
    }

    public class AudioResourceManager : IResourceManager
    {
        /// <summary>
        /// A path that Resources.Load could not find is stored with a null clip and is not retried
        /// on later loads.
        /// </summary>
        private Dictionary<string, AudioClip> cacheClips = new Dictionary<string, AudioClip>();

        public UnityEngine.Object Load(BaseResource resource)
        {
            if (!cacheClips.ContainsKey(resource.Path))
            {
                cacheClips[resource.Path] = Resources.Load<AudioClip>(resource.Path);
            }

            return cacheClips[resource.Path];
        }

        public IEnumerator LoadAsync(BaseResource resource, Func<float, ulong, float> progress = null)
        {
            return null;
        }

        public bool UnLoad(BaseResource resource)
        {
            if (cacheClips.ContainsKey(resource.Path))
            {
                AudioClip clip = cacheClips[resource.Path];
                // Removing the entry first means a later Load for this path loads the clip again.
                cacheClips.Remove(resource.Path);
                Resources.UnloadAsset(clip);
                return true;
            }

            return false;
        }

        public void UnLoadAll()
        {
            // Values are copied into a list before Clear, so the loop unloads each clip without
            // reading the emptied dictionary.
            var clips = new List<AudioClip>(cacheClips.Values);
            cacheClips.Clear();
            for (int i = 0; i < clips.Count; i++)
            {
                var clip = clips[i];
                clips[i] = null;
                Resources.UnloadAsset(clip);
            }

        }



    }
}
