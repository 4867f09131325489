/*
 * Turns a pinch gesture into spotlight messages for the remote page. StartPinch sends a start,
 * each UpdatePinch adds the gesture's expansion to a running total and sends that total, and
 * CompletePinch sends the final total and resets. The total and the pinching flag are shared
 * across these calls, so for one gesture they must come in that order.
 */
using Windows.UI.Input;

namespace IrisClientMetro
{
    /// <summary>
    /// 发送spotlight手势相关的处理
    /// </summary>
    public class SpotlightPinchHandler : IPinchHandler
    {
        double m_fDistance; //记录下滑动过程中移动的总的距离
        bool m_bIsPinching; //是否正在进行手势滑动

        public SpotlightPinchHandler()
        {

        }

        private void Log(LogManager.LogLevel level, string msg)
        {
        }
        /// <summary>
        /// 开始缩放手势
        /// </summary>
        public void StartPinch()
        {
            m_bIsPinching = true;

            App.GetAppInstance().RemotePage.AnnoSpotlightPinch(SpotlightPinchAction.Start, 0);
            Log(LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("spotlight pinch start"));
        }
        /// <summary>
        /// 更新手势滑动用到的参数
        /// </summary>
        /// <param name="args"></param>
        public void UpdatePinch(Windows.UI.Input.ManipulationUpdatedEventArgs args)
        {
            // The total is cumulative since StartPinch: expansions of 3.6 then 2.0 give 5.6, which
            // is sent as 5 because the cast to long truncates.
            m_fDistance += args.Delta.Expansion;

            App.GetAppInstance().RemotePage.AnnoSpotlightPinch(SpotlightPinchAction.Move, (long)m_fDistance);
            Log(LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("spotlight pinch move {0}, exp={1}", m_fDistance, args.Delta.Expansion));
        }

        /// <summary>
        /// 缩放手势完成
        /// </summary>
        public void CompletePinch()
        {
            // Without a prior StartPinch no end message is sent and the total is left as it is.
            if (!m_bIsPinching)
                return;

            App.GetAppInstance().RemotePage.AnnoSpotlightPinch(SpotlightPinchAction.End, (long)m_fDistance);
            Log(LogManager.LogLevel.LOG_LEVEL_NORMAL, string.Format("spotlight pinch end {0}", m_fDistance));

            // Reset here so the next gesture starts counting from zero.
            m_fDistance = 0;
            m_bIsPinching = false;
        }

    }
}
