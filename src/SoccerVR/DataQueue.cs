/*
 * Holds timestamped Data updates in a priority queue keyed by timestamp, compared with less-than,
 * and writes them into an attached IDataContainer through SetWithPath. Providers call Enqueue for
 * delayed writes and EnqueueNow for immediate ones. Init attaches the container and starts or
 * stops the tick, after which each Tick drains the entries whose timestamp has passed.
 */
using UnityEngine;
namespace SoccerVR
{
    //为了写Entity而纳入的队列

    public class DataQueue : ITimer
    {

        protected PriorityQueue<long, Data> queue;
        protected IDataContainer container;

        /// <summary>
        /// Shared by every instance and built from Compare on the first construction only.
        /// </summary>
        static PriorityQueue<long, Data>.Comparable com;

        public DataQueue()
        {
            if (com == null)
                com = Compare;

            queue = new PriorityQueue<long, Data>(com);
        }

        protected static bool Compare(long left, long right)
        {
            return left < right;
        }

        public Data PeekLast()
        {
            // An empty queue yields a default Data: timestamp 0, with null path and value.
            if (queue == null || queue.Count < 1)
                return new Data();
            else
                return queue.Peek();
        }

        public void Init(IDataContainer m)
        {
            if (m != null)
            {
                StartTick();
            }
            else
            {
                StopTick();
            }
            container = m;
        }

        /// <summary>
        /// 检查是否满足修改数据的时间条件
        /// </summary>
        /// <param name="time"></param>
        public override void Tick(long time)
        {
            // The comparison is strict, so an entry stamped exactly at time stays queued until a
            // later tick. Due entries are removed even when no container is attached, so they are
            // dropped rather than kept.
            while (queue.Count > 0 && queue.Peek().timestamp < time )
            {
               
                Data d = queue.Dequeue();
                //存在于容器中才去设置，因为有可能容器早先没有
                if (container != null)
                {
                    container.SetWithPath(d.path,d.value);
                }
            }
        }


        public void Enqueue(Data info,long timeStamp)
        {
            queue.Enqueue(timeStamp, info);
        }

        public void EnqueueNow(Data info)
        {
            // Nothing is queued here, so without a container the update is lost.
            if (container != null)
            {
                container.SetWithPath(info.path,info.value);
            }
        }
    }
}
