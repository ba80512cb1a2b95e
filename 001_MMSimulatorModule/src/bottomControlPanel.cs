/*
 * Draws a 25-pixel black strip with four icons and a centred caption, and turns clicks on those
 * icons into events. Each icon's box is recomputed from the current client size by a region
 * property. The same property is used both to paint the icon and to hit-test a click, so drawing
 * and clicking agree after any resize. The owner subscribes to RefreshClick, BackClick,
 * ForwardClick and MenuClick, and sets Text to change the caption.
 */
using System;
using System.Linq;

using System.Threading;
using System.Drawing;
using System.Timers;
using System.Reflection;
using System.Windows.Forms;

namespace MMSimulatorModule
{
    public class BottomControlPanel : Control
    {
        #region 事件
        public event Action RefreshClick;
        /// <summary>
        /// Each of the four On... methods invokes its event only when at least one handler is
        /// attached, so a click on an icon with no subscriber does nothing.
        /// </summary>
        protected virtual void OnRefreshClick()
        {
            if (RefreshClick != null) RefreshClick();
        }

        public event Action ForwardClick;
        protected virtual void OnForwardClick()
        {
            if (ForwardClick != null) ForwardClick();
        }

        public event Action BackClick;
        protected virtual void OnBackClick()
        {
            if (BackClick != null) BackClick();
        }
        public event Action MenuClick;
        protected virtual void OnMenuClick()
        {
            if (MenuClick != null) MenuClick();
        }
        #endregion
        #region 属性
        #region 区域
        /// <summary>
        /// Left arrow: a 30x10 box centred on the point one third across and halfway down. For a
        /// 300x25 client area it starts at x = 100 - 15 = 85 and y = (25 - 10) / 2 = 7, using
        /// integer division.
        /// </summary>
        private Rectangle ArrowLeftRegion
        {
            get
            {
                Size size = new Size(30, 10);
                Size ctrSize = this.ClientSize;
                return new Rectangle(((ctrSize.Width / 3) - (size.Width / 2)), (this.ClientSize.Height - size.Height) / 2, size.Width, size.Height);
            }
        }
        /// <summary>
        /// Right arrow: the same 30x10 box centred two thirds across; for width 300 it starts at x
        /// = 200 - 15 = 185.
        /// </summary>
        private Rectangle ArrowRightRegion
        {
            get
            {
                Size size = new Size(30, 10);
                Size ctrSize = this.ClientSize;
                return new Rectangle((((ctrSize.Width / 3) * 2) - (size.Width / 2)), (this.ClientSize.Height - size.Height) / 2, size.Width, size.Height);
            }
        }

        /// <summary>
        /// Refresh icon: a 16x16 box centred one sixth across, e.g. x = 50 - 8 = 42 and y = (25 -
        /// 16) / 2 = 4 for a 300x25 client area.
        /// </summary>
        private Rectangle RefreshRegion
        {
            get
            {
                Size size = new Size(16, 16);
                Size ctrSize = this.ClientSize;
                return new Rectangle(((ctrSize.Width / 6) - (size.Width / 2)), (this.ClientSize.Height - size.Height) / 2, size.Width, size.Height);
            }
        }
        /// <summary>
        /// Menu icon: a 16x16 box centred five sixths across, x = 250 - 8 = 242 for width 300.
        /// Neighbouring centres are a sixth of the width apart, so the refresh and left-arrow boxes
        /// overlap once the strip is narrower than about 138 pixels.
        /// </summary>
        private Rectangle MenuRegion
        {
            get
            {
                Size size = new Size(16, 16);
                Size ctrSize = this.ClientSize;
                return new Rectangle((((ctrSize.Width / 6) * 5) - (size.Width / 2)), (this.ClientSize.Height - size.Height) / 2, size.Width, size.Height);
            }
        }
        #endregion
        #endregion
        #region 变量
        
        private SynchronizationContext synchronizationContext;
        private int autoHideTime;
        private System.Timers.Timer timer = new System.Timers.Timer() { Interval = 100 };
        private Image imagearrowLeft = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("MMSimulatorModule.Image.arrowLeft.png"));
        private Image imagearrowRight = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("MMSimulatorModule.Image.arrowRight.png"));
        private Image imagerefresh = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("MMSimulatorModule.Image.refresh.png"));
        private Image imagemenu = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("MMSimulatorModule.Image.menu.png"));

        #endregion
        #region 构造函数

        /// <summary>
        /// Height 25 matches the strip height the hosting form reserves under the screen. UserPaint
        /// with DoubleBuffer draws everything in OnPaint off-screen, and ResizeRedraw repaints on
        /// every resize, which the region properties need because they depend on the client size.
        /// </summary>
        public BottomControlPanel()
        {
            synchronizationContext = SynchronizationContext.Current;
            this.BackColor = Color.Black;
            this.Height = 25;
            base.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.Opaque, false);
        }
        #endregion
        #region 方法


        /// <summary>
        /// Setting Text invalidates the control so the new caption is drawn on the next paint; the
        /// hosting form writes the scene counter here.
        /// </summary>
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
                this.Invalidate();
            }
        }
        #region override

        /// <summary>
        /// Icons are drawn into their region boxes, and the caption is centred on the whole control
        /// from its measured size. For example, a 40x12 caption in a 300x25 control is drawn at
        /// (130, 6.5).
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.DrawImage(imagerefresh, RefreshRegion);
            e.Graphics.DrawImage(imagearrowLeft, ArrowLeftRegion);
            SizeF strSize = e.Graphics.MeasureString(this.Text, this.Font);
            e.Graphics.DrawString(this.Text, this.Font, Brushes.White, (Width - strSize.Width) / 2, (Height - strSize.Height) / 2);
            e.Graphics.DrawImage(imagearrowRight, ArrowRightRegion);
            e.Graphics.DrawImage(imagemenu, MenuRegion);
        }
        /// <summary>
        /// Each region is tested on its own rather than in an else chain, so a point inside two
        /// overlapping boxes on a very narrow strip raises both events.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);

            if (this.RefreshRegion.Contains(e.Location))
            {
                OnRefreshClick();
            }

            if (this.ArrowLeftRegion.Contains(e.Location))
            {
                OnBackClick();
            }
            if (this.ArrowRightRegion.Contains(e.Location))
            {
                OnForwardClick();
            }
            if (this.MenuRegion.Contains(e.Location))
            {
                OnMenuClick();
            }
        }

        /// <summary>
        /// The four icon images are read from embedded resources for each instance and are released
        /// here only when disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                imagearrowLeft.Dispose();
                imagearrowRight.Dispose();
                imagerefresh.Dispose();
                imagemenu.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #endregion
    }

}
