/*
 * Each frame turns this object toward the main camera with a downward up vector and a negated y
 * scale.
 */
using UnityEngine;

namespace RallaLia.Danmaku
{
    public class UIFaceTarget : MonoBehaviour
    {
        void Update()
        {
            LookAt(Camera.main.transform);
        }

        public void LookAt(Transform target)
        {
            var localScale = transform.localScale;
            // Only a positive y is negated, so running every frame does not flip it back.
            if (localScale.y > 0)
            {
                localScale.y = -localScale.y;
                this.transform.localScale = localScale;
            }

            this.transform.LookAt(target, -Vector3.up);
        }
    }
}
