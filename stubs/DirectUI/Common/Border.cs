// Stand-in replacement of the DirectUI library, written for this project (not the original library).
using System.Drawing;

namespace DirectUI.Common
{
    /// <summary>
    /// 控件边框，宽度为 0 时不画
    /// </summary>
    public class Border
    {
        public int BorderWidth { get; set; }
        public Color BorderColor { get; set; } = Color.Black;
    }
}
