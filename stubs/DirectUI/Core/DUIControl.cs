// Stand-in replacement of the DirectUI library, written for this project (not the original library).
using System;
using System.Drawing;
using System.Windows.Forms;
using DirectUI.Collection;
using DirectUI.Common;

namespace DirectUI.Core
{
    /// <summary>
    /// 轻量控件基类：画在真实宿主控件内，没有窗口句柄
    /// </summary>
    public abstract class DUIControl
    {
        #region 位置与外观

        private Rectangle bounds = new Rectangle(0, 0, 100, 23);
        private bool visible = true;
        private DockStyle dock;
        private Color backColor = Color.Transparent;
        private readonly Border border = new Border();

        internal static readonly Font DefaultFont = SystemFonts.DefaultFont;

        /// <summary>
        /// 所在集合（添加时设置）
        /// </summary>
        internal DUIControlCollection OwnerCollection { get; set; }

        public int X { get { return bounds.X; } set { Bounds = new Rectangle(value, Y, Width, Height); } }
        public int Y { get { return bounds.Y; } set { Bounds = new Rectangle(X, value, Width, Height); } }
        public int Width { get { return bounds.Width; } set { Bounds = new Rectangle(X, Y, value, Height); } }
        public int Height { get { return bounds.Height; } set { Bounds = new Rectangle(X, Y, Width, value); } }
        public bool Visible { get { return visible; } set { Change(ref visible, value); } }
        public Color BackColor { get { return backColor; } set { Change(ref backColor, value); } }
        public object Tag { get; set; }

        /// <summary>
        /// 在父容器坐标中的区域
        /// </summary>
        public Rectangle Bounds
        {
            get { return bounds; }
            set
            {
                if (value != bounds)
                {
                    bounds = new Rectangle(value.X, value.Y, Math.Max(0, value.Width), Math.Max(0, value.Height));
                    OnBoundsChanged();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// 自身坐标中的区域（原点 0,0）
        /// </summary>
        public Rectangle ClientRectangle
        {
            get { return new Rectangle(Point.Empty, bounds.Size); }
        }

        /// <summary>
        /// 停靠方式（只处理 Fill）
        /// </summary>
        public DockStyle Dock
        {
            get { return dock; }
            set
            {
                dock = value;
                OwnerCollection?.LayoutChild(this);
            }
        }

        /// <summary>
        /// 边框（默认宽度 0）
        /// </summary>
        public virtual Border Border
        {
            get { return border; }
        }

        /// <summary>
        /// 父容器（直接挂在宿主上时为空）
        /// </summary>
        public DUIControl Parent
        {
            get { return OwnerCollection?.Owner; }
        }

        /// <summary>
        /// 子控件坐标相对自身的偏移（容器重写）
        /// </summary>
        internal virtual Point ContentOffset
        {
            get { return Point.Empty; }
        }

        /// <summary>
        /// 赋值并请求重绘
        /// </summary>
        protected void Change<T>(ref T field, T value)
        {
            field = value;
            Invalidate();
        }

        /// <summary>
        /// 边界变化后调用（容器用来重新布局）
        /// </summary>
        protected virtual void OnBoundsChanged()
        {
        }

        #endregion

        #region 宿主交互

        internal Control ResolveHost()
        {
            return OwnerCollection?.ResolveHost();
        }

        /// <summary>
        /// 自身原点在宿主中的坐标
        /// </summary>
        internal Point OffsetInHost()
        {
            Point p = bounds.Location;
            for (DUIControl c = Parent; c != null; c = c.Parent)
            {
                p.Offset(c.X + c.ContentOffset.X, c.Y + c.ContentOffset.Y);
            }
            return p;
        }

        /// <summary>
        /// 请求宿主重绘（任意线程可调用）
        /// </summary>
        public void Invalidate()
        {
            DUIContainerHelper.InvalidateHost(ResolveHost());
        }

        /// <summary>
        /// 宿主获得焦点，自身记为焦点控件（任意线程可调用）
        /// </summary>
        public void Focus()
        {
            Control host = ResolveHost();
            if (host is IDUIHost duiHost)
            {
                duiHost.Helper.Focused = this;
            }
            DUIContainerHelper.RunOnUI(host, () => host.Focus());
        }

        #endregion

        #region 鼠标事件（坐标相对自身）

        public event EventHandler Click;
        public event MouseEventHandler MouseDown;
        public event MouseEventHandler MouseUp;
        public event MouseEventHandler MouseMove;
        public event MouseEventHandler MouseWheel;
        public event EventHandler MouseEnter;
        public event EventHandler MouseLeave;

        public virtual void OnClick(EventArgs e) { Click?.Invoke(this, e); }
        public virtual void OnMouseDown(MouseEventArgs e) { MouseDown?.Invoke(this, e); }
        public virtual void OnMouseUp(MouseEventArgs e) { MouseUp?.Invoke(this, e); }
        public virtual void OnMouseMove(MouseEventArgs e) { MouseMove?.Invoke(this, e); }
        public virtual void OnMouseWheel(MouseEventArgs e) { MouseWheel?.Invoke(this, e); }
        public virtual void OnMouseEnter(EventArgs e) { MouseEnter?.Invoke(this, e); }
        public virtual void OnMouseLeave(EventArgs e) { MouseLeave?.Invoke(this, e); }

        #endregion

        #region 绘制

        /// <summary>
        /// 绘制（已平移到自身原点）：背景、内容、边框
        /// </summary>
        public virtual void OnPaint(Graphics g)
        {
            if (BackColor.A > 0)
            {
                using (SolidBrush brush = new SolidBrush(BackColor))
                {
                    g.FillRectangle(brush, ClientRectangle);
                }
            }
            PaintContent(g);
            PaintBorder(g);
        }

        /// <summary>
        /// 绘制内容（子类重写）
        /// </summary>
        protected virtual void PaintContent(Graphics g)
        {
        }

        /// <summary>
        /// 在区域内侧画边框
        /// </summary>
        protected virtual void PaintBorder(Graphics g)
        {
            Border b = Border;
            int w = b == null ? 0 : Math.Min(b.BorderWidth, Math.Min(Width, Height) / 2);
            if (w > 0)
            {
                using (SolidBrush brush = new SolidBrush(b.BorderColor))
                {
                    g.FillRectangles(brush, new[]
                    {
                        new Rectangle(0, 0, Width, w), new Rectangle(0, Height - w, Width, w),
                        new Rectangle(0, w, w, Height - 2 * w), new Rectangle(Width - w, w, w, Height - 2 * w)
                    });
                }
            }
        }

        #endregion
    }
}
