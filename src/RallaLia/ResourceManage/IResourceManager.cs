/*
 * Loads a BaseResource at once, or as a coroutine with a progress callback, and unloads one
 * resource or all of them.
 */
using System;
using System.Collections;

namespace RallaLia.ResourceManage
{
    public interface IResourceManager
    {
        UnityEngine.Object Load(BaseResource resource);

        IEnumerator LoadAsync(BaseResource resource, Func<float, ulong, float> progress = null);

        bool UnLoad(BaseResource resource);

        void UnLoadAll();
    }
}
