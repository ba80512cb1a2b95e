// Stand-in replacement of the DirectUI library, written for this project (not the original library).
using System;
using System.Drawing;
using System.Windows.Forms;
using DirectUI.Collection;

namespace DirectUI.Core
{
    /// <summary>
    /// 垂直滚动条设置
    /// </summary>
    public class DUIVerticalScroll
    {
        public int Thickness { get; set; } = 10;
        public int Value { get; internal set; }
    }

    /// <summary>
    /// 可垂直滚动的容器：子控件由调用方定位，内容比自身高时随滚轮滚动
    /// </summary>
    public class DUIScrollableControl : DUIContainerControl
    {
        public DUIVerticalScroll VerticalScroll { get; } = new DUIVerticalScroll();

        public DUIControlCollection DUIControls
        {
            get { return Helper.Controls; }
        }

        /// <summary>
        /// 可用区域大小（有滚动条时扣除其宽度）
        /// </summary>
        public Size ClientSize
        {
            get { return new Size(Math.Max(0, Width - (ContentHeight > Height ? VerticalScroll.Thickness : 0)), Height); }
        }

        /// <summary>
        /// 内容高度：可见子控件的最低边
        /// </summary>
        private int ContentHeight
        {
            get
            {
                int h = 0;
                foreach (DUIControl c in DUIControls)
                {
                    h = c.Visible ? Math.Max(h, c.Y + c.Height) : h;
                }
                return h;
            }
        }

        protected override Rectangle ContentArea
        {
            get { return new Rectangle(Point.Empty, ClientSize); }
        }

        internal override Point ContentOffset
        {
            get { return new Point(0, -ClampScroll()); }
        }

        private int ClampScroll()
        {
            int max = Math.Max(0, ContentHeight - Height);
            return VerticalScroll.Value = Math.Max(0, Math.Min(VerticalScroll.Value, max));
        }

        public override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            int old = ClampScroll();
            VerticalScroll.Value = old - Math.Sign(e.Delta) * 40;
            if (ClampScroll() != old)
            {
                Invalidate();
            }
        }

        /// <summary>
        /// 画子控件，再在右侧画滚动条
        /// </summary>
        protected override void PaintContent(Graphics g)
        {
            base.PaintContent(g);
            int content = ContentHeight, t = VerticalScroll.Thickness;
            if (content > Height && Height > 0)
            {
                int thumbH = Math.Max(10, Height * Height / content);
                int thumbY = (Height - thumbH) * ClampScroll() / (content - Height);
                using (SolidBrush track = new SolidBrush(Color.FromArgb(60, 60, 60)))
                {
                    g.FillRectangle(track, Width - t, 0, t, Height);
                    g.FillRectangle(Brushes.DarkGray, Width - t, thumbY, t, thumbH);
                }
            }
        }
    }
}
