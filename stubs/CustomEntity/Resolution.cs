// Stand-in replacement of the CustomEntity library, written for this project from its callers.
using System;

namespace CustomEntity
{
    /// <summary>
    /// 代表一个分辨率
    /// </summary>
    [Serializable]
    public class Resolution
    {
        public Resolution(int width, int height)
        {
            Width = width;
            Height = height;
        }

        /// <summary>
        /// 获取或设置宽度
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// 获取或设置高度
        /// </summary>
        public int Height { get; set; }
    }
}
