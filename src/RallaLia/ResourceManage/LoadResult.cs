/*
 * Coroutine result holder. Unity keeps waiting while isDone is false; after that the caller reads
 * result, or error when loading failed.
 */
using UnityEngine;
namespace RallaLia.ResourceManage
{
    /// <summary>
    /// 加载资源异步返回结果，代替Unity/Coroutine
    /// </summary>
    public class LoadResult : CustomYieldInstruction
    {
        public object result = null;
        public string error = string.Empty;
        public bool isDone = false;

        /// <summary>
        /// 是否等待继续
        /// </summary>
        public override bool keepWaiting
        {
            get
            {
                return !isDone;
            }
        }
    }
}
