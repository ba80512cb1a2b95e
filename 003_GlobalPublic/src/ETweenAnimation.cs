using System;

namespace GlobalPublic
{
    /// <summary>
    /// 代表一个关键帧上的Tween动画
    /// </summary>
    [Serializable]
    public class ETweenAnimation
    {
        EKeyFrame keyFrame;
        /// <summary>
        /// 获取或设置动画所属的关键帧
        /// </summary>
        public EKeyFrame KeyFrame
        {
            get { return keyFrame; }
            set
            {
                if (keyFrame != value)
                {
                    keyFrame = value;
                    //项目被更改
                    Global.OnProjectChanged();
                }

            }
        }

        ETweenFrame startTweenFrame;
        /// <summary>
        /// 获取或设置动画的开始帧
        /// </summary>
        public ETweenFrame StartTweenFrame
        {
            get { return startTweenFrame; }
            set
            {
                if (startTweenFrame != value)
                {
                    startTweenFrame = value;
                    //项目被更改
                    Global.OnProjectChanged();
                }

            }
        }
    }
}
