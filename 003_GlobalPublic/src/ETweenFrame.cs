/*
 * Describes one frame of a tween animation: a centre point, a size, an opacity, and a frame index
 * stored as ZIndex. Location and Bounds turn the centre point into a top-left rectangle. TimePoint
 * converts between the frame index and a millisecond time, counted from the owning tween's key
 * frame start at the scene's frame rate. Every setter that changes a value calls
 * Global.OnProjectChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace GlobalPublic
{
    /// <summary>
    /// 代表一个动画帧
    /// </summary>
    [Serializable]
    public class ETweenFrame
    {
        /// <summary>
        /// 动画层上的zindex
        /// </summary>
        int zIndex = 0;

        /// <summary>
        /// 获取或设置Z序，Z越大越显得近，负数比0小
        /// </summary>
        [Browsable(false)]
        public int ZIndex
        {
            // TimePoint reads this as the number of frames since the key frame's start.
            get { return zIndex; }
            set
            {
                if (zIndex != value)
                {
                    zIndex = value;
                    //项目被更改
                    Global.OnProjectChanged();
                }

            }
        }

        int x;
        /// <summary>
        /// 获取或设置中心点的X坐标，坐标原点在场景左上角
        /// </summary>
        [Description("中心点的X坐标，坐标原点在场景左上角。")]
        public int X
        {
            get
            {
                return x;
            }
            set
            {
                if (x != value)
                {
                    x = value;
                    //项目被更改
                    Global.OnProjectChanged();
                }

            }
        }

        int y;
        /// <summary>
        /// 获取或设置中心点的Y坐标，坐标原点在场景左上角
        /// </summary>
        [Description("中心点的Y坐标，坐标原点在场景左上角。")]
        public int Y
        {
            get
            {
                return y;
            }
            set
            {
                if (y != value)
                {
                    y = value;
                    //项目被更改
                    Global.OnProjectChanged();
                }

            }
        }

        int width;
        /// <summary>
        /// 获取或设置Width宽度
        /// </summary>
        [Description("Width宽度。")]
        public int Width
        {
            get
            {
                return width;
            }
            set
            {
                if (width != value)
                {
                    width = value;
                    //项目被更改
                    Global.OnProjectChanged();
                }

            }
        }

        int height;
        /// <summary>
        /// 获取或设置Height高度
        /// </summary>
        [Description("Height高度。")]
        public int Height
        {
            get
            {
                return height;
            }
            set
            {
                if (height != value)
                {
                    height = value;
                    //项目被更改
                    Global.OnProjectChanged();
                }

            }
        }

        /// <summary>
        /// 获取或设置不透明度
        /// </summary>
        int opacity = 255;
        /// <summary>
        /// 获取或设置不透明度
        /// </summary>
        public int Opacity
        {
            get
            {
                return opacity;
            }
            set
            {
                // No range is enforced on this value.
                if (opacity != value)
                {
                    opacity = value;
                    //项目被更改
                    Global.OnProjectChanged();
                }

            }
        }

  
        /// <summary>
        /// 获取坐标
        /// </summary>
        public Point Location
        {
            get
            {
                // X and Y are the centre point, so the top-left corner is half the size from it.
                return new Point(X - Width / 2, Y - Height / 2);
            }
        }

        /// <summary>
        /// 获取大小
        /// </summary>
        public Size Size
        {
            get
            {
                return new Size(Width, Height);
            }
        }

        /// <summary>
        /// 获取矩形大小
        /// </summary>
        public Rectangle Bounds
        {
            get
            {
                // With X=100, Y=50, Width=41 and Height=20, the rectangle starts at (80, 40),
                // since 41/2 truncates to 20.
                return new Rectangle(Location, Size);
            }
        }
        #region 以Zindex求TimePoint
        /// <summary>
        /// 获取或设置当前触发动画的时间，用来确定本动画桢第几毫秒触发的函数变量
        /// 防止计算趋势转折问题
        /// </summary>
        [Browsable(false)]
        public virtual int TimePoint
        {
            // Needs TweenAnimation, its KeyFrame, that key frame's Material, and the material's
            // Sence all to be set. The multiplication runs before the integer division: at 25 FPS
            // with StartTime 2000, ZIndex 10 gives 2000 + 10000/25 = 2400.
            get
            {
                //获取整个tween的开始关键帧的时间 + 本动画桢的ZIndex变换成时间
                return TweenAnimation.KeyFrame.StartTime + ZIndex * 1000 / TweenAnimation.KeyFrame.Material.Sence.FPS;
            }
            set
            {
                // The inverse rounds toward zero: 2400 gives 400*25/1000 = 10, 2439 also gives 10,
                // and any time less than one frame after StartTime maps to 0. Assigning goes
                // through ZIndex, so it raises the change notification.
                ZIndex = (value - TweenAnimation.KeyFrame.StartTime) * TweenAnimation.KeyFrame.Material.Sence.FPS / 1000;
            }
        }
        #endregion

        /// <summary>
        /// Must be assigned before TimePoint is read or written.
        /// </summary>
        ETweenAnimation tweenAnimation;
        /// <summary>
        /// 获取或设置Tween动画
        /// </summary>
        public ETweenAnimation TweenAnimation
        {
            get { return tweenAnimation ; }

            set
            {
                if (tweenAnimation != value)
                {
                    tweenAnimation = value;

                    //项目被更改
                    Global.OnProjectChanged();
                }

            }
        }
    }
}
