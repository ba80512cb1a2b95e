using System.Drawing;

namespace MMSimulatorModule
{
    /// <summary>
    /// 一帧中的一个精灵：位置、大小、不透明度和图像
    /// </summary>
    public class PPCMaterial
    {
        public float X { get; set; }
        public float Y { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        /// <summary>
        /// 不透明度，0到255
        /// </summary>
        public float Opacity { get; set; }
        public Image Image { get; set; }

        /// <summary>
        /// 获取绘制区域，X和Y是中心点
        /// </summary>
        public RectangleF Bounds
        {
            get { return new RectangleF(X - Width / 2, Y - Height / 2, Width, Height); }
        }
    }
}
