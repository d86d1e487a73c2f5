using UnityEngine;


namespace SoccerVR
{
    /// <summary>
    /// GetPointerRadius must assign both out radii on every path, as out parameters require.
    /// </summary>
    public interface IGazeHandler
    {
        /// <summary>
        /// 界面准星质量
        /// </summary>
        void OnGazeEnabled();

        /// <summary>
        /// 界面隐藏时根据情况设置不可见大小
        /// </summary>
        void OnGazeDisabled ();
        
        void OnGazeStart (Camera camera, GameObject targetObject, Vector3 intersectionPosition, bool isInteractive);

        /// <returns>Set true for UIController check whether the object is in ColorBlock or not </returns>
        bool OnGazeStay (Camera camera, GameObject targetObject, Vector3 intersectionPosition, bool isInteractive);

        /// <summary>
        /// Exit carries no intersection point, so any position needed afterwards must be kept from
        /// the last Start or Stay call.
        /// </summary>
        void OnGazeExit (Camera camera, GameObject targetObject);

        /// <summary>
        /// Message when the trigger start to take effect
        /// </summary>
        void OnGazeTriggerStart (Camera camera);
        /// <summary>
        /// Message when the trigger end
        /// </summary>
        void OnGazeTriggerEnd (Camera camera);
        /// <summary>
        /// 每个界面自己要求以获取准心内外半径
        /// 返回对应界面下的半径大小，用于动态
        /// </summary>
        void GetPointerRadius (out float innerRadius, out float outerRadius);

        //Toggle
        void OnGazeToggle();
    }
}
