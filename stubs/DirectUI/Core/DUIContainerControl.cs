// Stand-in replacement of the DirectUI library, written for this project (not the original library).
using System;
using System.Drawing;
using System.Windows.Forms;
using DirectUI.Collection;

namespace DirectUI.Core
{
    /// <summary>
    /// 轻量容器基类：在内容区画子控件并转发鼠标事件
    /// </summary>
    public abstract class DUIContainerControl : DUIControl
    {
        internal readonly DUIContainerHelper Helper;

        protected DUIContainerControl()
        {
            Helper = new DUIContainerHelper(new DUIControlCollection(this, null));
        }

        /// <summary>
        /// 内容区（自身坐标，用来裁剪子控件）
        /// </summary>
        protected virtual Rectangle ContentArea
        {
            get { return ClientRectangle; }
        }

        protected override void OnBoundsChanged()
        {
            Helper.Controls.FillArea = new Rectangle(Point.Empty, ContentArea.Size);
        }

        protected override void PaintContent(Graphics g)
        {
            var state = g.Save();
            g.IntersectClip(ContentArea);
            g.TranslateTransform(ContentOffset.X, ContentOffset.Y);
            Helper.Paint(g);
            g.Restore(state);
        }

        #region 鼠标转发

        private MouseEventArgs ToContent(MouseEventArgs e)
        {
            return new MouseEventArgs(e.Button, e.Clicks, e.X - ContentOffset.X, e.Y - ContentOffset.Y, e.Delta);
        }

        public override void OnMouseDown(MouseEventArgs e) { base.OnMouseDown(e); Helper.MouseDown(ToContent(e)); }
        public override void OnMouseUp(MouseEventArgs e) { base.OnMouseUp(e); Helper.MouseUp(ToContent(e)); }
        public override void OnMouseMove(MouseEventArgs e) { base.OnMouseMove(e); Helper.MouseMove(ToContent(e)); }
        public override void OnMouseWheel(MouseEventArgs e) { base.OnMouseWheel(e); Helper.MouseWheel(ToContent(e)); }
        public override void OnMouseLeave(EventArgs e) { base.OnMouseLeave(e); Helper.MouseLeave(); }

        #endregion
    }
}
