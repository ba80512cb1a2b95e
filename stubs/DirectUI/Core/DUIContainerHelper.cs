// Stand-in replacement of the DirectUI library, written for this project (not the original library).
using System;
using System.Drawing;
using System.Windows.Forms;
using DirectUI.Collection;

namespace DirectUI.Core
{
    /// <summary>
    /// 真实宿主（DUINativeControl、DUIForm）
    /// </summary>
    internal interface IDUIHost
    {
        DUIContainerHelper Helper { get; }
    }

    /// <summary>
    /// 宿主与容器共用：绘制子控件、鼠标路由、悬停与捕获
    /// </summary>
    internal sealed class DUIContainerHelper
    {
        private DUIControlCollection controls;
        private DUIControl hovered;
        private DUIControl captured;

        public DUIContainerHelper(DUIControlCollection controls)
        {
            this.controls = controls;
        }

        /// <summary>
        /// 当前子控件集合（选项卡换页时替换）
        /// </summary>
        public DUIControlCollection Controls
        {
            get { return controls; }
            set
            {
                SetHovered(null);
                captured = null;
                controls = value;
            }
        }

        /// <summary>
        /// 焦点控件（滚轮的后备目标）
        /// </summary>
        public DUIControl Focused { get; set; }

        #region 线程安全

        /// <summary>
        /// 在界面线程执行；跨线程且句柄未建时忽略
        /// </summary>
        public static void RunOnUI(Control host, Action action)
        {
            try
            {
                if (host == null || host.IsDisposed)
                {
                    return;
                }
                if (!host.InvokeRequired)
                {
                    action();
                }
                else if (host.IsHandleCreated)
                {
                    host.BeginInvoke(action);
                }
            }
            catch (ObjectDisposedException)
            {
            }
            catch (InvalidOperationException)
            {
            }
        }

        public static void InvalidateHost(Control host)
        {
            RunOnUI(host, () => host.Invalidate());
        }

        #endregion

        #region 绘制与路由

        /// <summary>
        /// 按顺序画可见子控件，各自平移并裁剪
        /// </summary>
        public void Paint(Graphics g)
        {
            foreach (DUIControl c in controls.ToArray())
            {
                if (c.Visible && c.Width > 0 && c.Height > 0)
                {
                    var state = g.Save();
                    g.TranslateTransform(c.X, c.Y);
                    g.IntersectClip(c.ClientRectangle);
                    c.OnPaint(g);
                    g.Restore(state);
                }
            }
        }

        /// <summary>
        /// 包含该点的最上层可见子控件
        /// </summary>
        public DUIControl HitTest(Point p)
        {
            DUIControl[] all = controls.ToArray();
            for (int i = all.Length - 1; i >= 0; i--)
            {
                if (all[i].Visible && all[i].Bounds.Contains(p))
                {
                    return all[i];
                }
            }
            return null;
        }

        private static MouseEventArgs Shift(MouseEventArgs e, Point origin)
        {
            return new MouseEventArgs(e.Button, e.Clicks, e.X - origin.X, e.Y - origin.Y, e.Delta);
        }

        private void SetHovered(DUIControl c)
        {
            DUIControl old = hovered;
            if (c != old)
            {
                hovered = c;
                old?.OnMouseLeave(EventArgs.Empty);
                c?.OnMouseEnter(EventArgs.Empty);
            }
        }

        public void MouseDown(MouseEventArgs e)
        {
            captured = HitTest(e.Location);
            SetHovered(captured);
            captured?.OnMouseDown(Shift(e, captured.Bounds.Location));
        }

        public void MouseMove(MouseEventArgs e)
        {
            if (captured == null)
            {
                SetHovered(HitTest(e.Location));
            }
            DUIControl c = captured ?? hovered;
            c?.OnMouseMove(Shift(e, c.Bounds.Location));
        }

        /// <summary>
        /// 松开发给按下的控件；在它里面松开才算单击
        /// </summary>
        public void MouseUp(MouseEventArgs e)
        {
            DUIControl c = captured ?? HitTest(e.Location);
            bool pressed = captured != null;
            captured = null;
            if (c != null)
            {
                MouseEventArgs r = Shift(e, c.Bounds.Location);
                c.OnMouseUp(r);
                if (pressed && c.ClientRectangle.Contains(r.Location))
                {
                    c.OnClick(EventArgs.Empty);
                }
            }
            SetHovered(HitTest(e.Location));
        }

        public void MouseLeave()
        {
            if (captured == null)
            {
                SetHovered(null);
            }
        }

        /// <summary>
        /// 滚轮：指针下或悬停的子控件，否则焦点控件
        /// </summary>
        public void MouseWheel(MouseEventArgs e)
        {
            DUIControl c = HitTest(e.Location) ?? hovered;
            if (c != null)
            {
                c.OnMouseWheel(Shift(e, c.Bounds.Location));
            }
            else if (Focused != null && Focused.Visible && Focused.ResolveHost() != null)
            {
                Focused.OnMouseWheel(Shift(e, Focused.OffsetInHost()));
            }
        }

        #endregion
    }
}
