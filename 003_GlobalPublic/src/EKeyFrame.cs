using System;
using System.ComponentModel;

namespace GlobalPublic
{
    /// <summary>
    /// 代表精灵的一个关键帧
    /// </summary>
    [Serializable]
    public class EKeyFrame : ETweenFrame
    {
        /// <summary>
        /// 获取或设置这个关键帧所在的素材
        /// </summary>
        public EMaterial Material { get; set; }

        int startTime;
        /// <summary>
        /// 获取或设置开始时间，以场景播放开始后计算，单位为毫秒
        /// </summary>
        public int StartTime
        {
            get { return startTime; }
            set
            {
                if (startTime != value)
                {
                    startTime = value;
                    //项目被更改
                    Global.OnProjectChanged();
                }

            }
        }

        /// <summary>
        /// 关键帧的触发时间就是它的开始时间
        /// </summary>
        [Browsable(false)]
        public override int TimePoint
        {
            get { return StartTime; }
            set { StartTime = value; }
        }
    }
}
