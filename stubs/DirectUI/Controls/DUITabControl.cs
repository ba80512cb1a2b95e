// Stand-in replacement of the DirectUI library, written for this project (not the original library).
using System;
using System.Drawing;
using System.Windows.Forms;
using DirectUI.Collection;
using DirectUI.Core;

namespace DirectUI.Controls
{
    /// <summary>
    /// 选项卡：顶部 30 像素标题栏，下面只显示选中页的控件
    /// </summary>
    public class DUITabControl : DUIContainerControl
    {
        #region 页与页集合

        /// <summary>
        /// 选项卡页：标题和页内控件
        /// </summary>
        public class DUITabPage
        {
            private string text = "";

            internal DUITabControl Owner { get; set; }

            public string Text
            {
                get { return text; }
                set
                {
                    text = value ?? "";
                    Owner?.Invalidate();
                }
            }

            public DUIControlCollection DUIControls { get; } = new DUIControlCollection(null, null);
        }

        /// <summary>
        /// 页集合，添加时挂接到选项卡
        /// </summary>
        public class DUITabPageCollection : SyncList<DUITabPage>
        {
            private readonly DUITabControl owner;

            internal DUITabPageCollection(DUITabControl owner)
            {
                this.owner = owner;
            }

            protected override void OnAdded(DUITabPage item)
            {
                item.Owner = owner;
                item.DUIControls.Owner = owner;
                owner.OnBoundsChanged();
                owner.SelectedIndex = Math.Max(0, owner.SelectedIndex);
                owner.Invalidate();
            }
        }

        #endregion

        private const int HeaderHeight = 30;
        private readonly DUIControlCollection noPage;
        private int selectedIndex = -1;

        public DUITabControl()
        {
            DUITabPages = new DUITabPageCollection(this);
            noPage = Helper.Controls;
            Border.BorderWidth = 1;
            Border.BorderColor = Color.Gray;
        }

        public DUITabPageCollection DUITabPages { get; }

        /// <summary>
        /// 选中页下标（限制在有效范围内）
        /// </summary>
        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                int count = DUITabPages.Count;
                int i = count == 0 ? -1 : Math.Max(0, Math.Min(value, count - 1));
                if (i != selectedIndex)
                {
                    selectedIndex = i;
                    Helper.Controls = i < 0 ? noPage : DUITabPages[i].DUIControls;
                    Invalidate();
                }
            }
        }

        public void NextPage() { SelectedIndex = selectedIndex + 1; }
        public void LastPage() { SelectedIndex = selectedIndex - 1; }

        #region 布局

        protected override Rectangle ContentArea
        {
            get { return new Rectangle(0, HeaderHeight, Width, Math.Max(0, Height - HeaderHeight)); }
        }

        internal override Point ContentOffset
        {
            get { return new Point(0, HeaderHeight); }
        }

        protected override void OnBoundsChanged()
        {
            foreach (DUITabPage page in DUITabPages)
            {
                page.DUIControls.FillArea = new Rectangle(Point.Empty, ContentArea.Size);
            }
        }

        /// <summary>
        /// 各页标题的区域（宽度随文字）
        /// </summary>
        private Rectangle[] HeaderRects(DUITabPage[] pages)
        {
            var rects = new Rectangle[pages.Length];
            for (int i = 0, left = 0; i < pages.Length; left += rects[i].Width, i++)
            {
                rects[i] = new Rectangle(left, 0, TextRenderer.MeasureText(pages[i].Text, DefaultFont).Width + 20, HeaderHeight);
            }
            return rects;
        }

        #endregion

        #region 绘制与鼠标

        protected override void PaintContent(Graphics g)
        {
            DUITabPage[] pages = DUITabPages.ToArray();
            Rectangle[] rects = HeaderRects(pages);
            using (SolidBrush strip = new SolidBrush(Color.FromArgb(45, 46, 48)))
            using (SolidBrush light = new SolidBrush(Color.FromArgb(220, 224, 225)))
            using (SolidBrush dark = new SolidBrush(Color.FromArgb(29, 30, 31)))
            using (StringFormat sf = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                g.FillRectangle(strip, 0, 0, Width, HeaderHeight);
                for (int i = 0; i < pages.Length; i++)
                {
                    if (i == selectedIndex)
                    {
                        g.FillRectangle(light, rects[i]);
                    }
                    g.DrawString(pages[i].Text, DefaultFont, i == selectedIndex ? dark : light, rects[i], sf);
                }
            }
            base.PaintContent(g);
        }

        /// <summary>
        /// 点击标题选页，其余交给页内控件
        /// </summary>
        public override void OnMouseDown(MouseEventArgs e)
        {
            Rectangle[] rects = HeaderRects(DUITabPages.ToArray());
            for (int i = 0; i < rects.Length; i++)
            {
                if (rects[i].Contains(e.Location))
                {
                    SelectedIndex = i;
                }
            }
            base.OnMouseDown(e);
        }

        #endregion
    }
}
