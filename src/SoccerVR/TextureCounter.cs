/*
 * Keeps a per-texture reference count, so a texture loaded several times is reported destroyable
 * only when its last user releases it. Callers pair each CountUp with one CountDown and destroy
 * the texture only when CountDown returns true.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SoccerVR
{
    /// <summary>
    /// 纹理计数
    /// 针对如下场景：同一个文件被加载了多次，当文件被卸载的时候，由于文件引用计数的存在，并不能做到减去引用后，可马上将卸载文件。
    /// </summary>
    public class TextureCounter
    {

        /// <summary>
        /// 维护纹理计数
        /// </summary>
        protected Dictionary<Texture, int> textureCounter = new Dictionary<Texture, int>();



        public TextureCounter() { }

        /// <summary>
        /// 纹理计数减一
        /// </summary>
        /// <returns>是否可以销毁Texture</returns>
        public bool CountDown(Texture texture)
        {
            if (null == texture)
                return false;


            // An untracked texture returns false, so extra CountDown calls never drive a count
            // below zero.
            if (!textureCounter.ContainsKey(texture))
                return false;

            // The count is decremented in place. For example, a count of 2 becomes 1 and returns
            // false, while a count of 1 becomes 0, falls through to removal, and returns true.
            if ((textureCounter[texture] -= 1) != 0)
                return false;

            textureCounter.Remove(texture);

            return true;
        }

        /// <summary>
        /// 纹理计数加一
        /// </summary>
        public void CountUp(Texture texture)
        {
            if (null == texture)
                return;

            if (textureCounter.ContainsKey(texture))
            {
                textureCounter[texture] += 1;
            }
            else
            {
                // The first registration starts the count at 1, matching one later CountDown.
                textureCounter.Add(texture, 1);
            }

        }



    }
}
