namespace SoccerVR
{
    /// <summary>
    /// A MonoBehaviour implementing this also gets OnEnable and OnDisable from Unity, so both may
    /// run from either source.
    /// </summary>
    public interface IController
    {
        /// <summary>
        /// 当从隐藏状态显示时执行
        /// </summary>
        void OnEnable ();
        /// <summary>
        /// 当从显示状态隐藏时执行
        /// </summary>
        void OnDisable ();
        /// <summary>
        /// 调用界面有传入参数时
        /// Update UI view
        /// </summary>
        /// <param name="value">Incoming data</param>
        /// <param name="extra">   传入的字符串参数
        /// 查看显示界面 
        ///     (0,0,showUI= (1)) 
        /// 查看暂停界面      
        ///     (0,0,xxx) 
        /// 查看广告界面 (播放时间 , totalDutaion)  
        ///     (*,*,showAd=(1)) 
        /// 直播查看广告测试数据  
        ///     (0,0,X,show=(1,id=100043500,AD_type=1))  
        /// </param>
        void UpdateView (object value, string extra);
    }
}
