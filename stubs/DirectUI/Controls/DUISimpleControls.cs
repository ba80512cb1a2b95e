// Stand-in replacement of the DirectUI library, written for this project (not the original library).
using System;
using System.Drawing;
using System.Windows.Forms;
using DirectUI.Core;

namespace DirectUI.Controls
{
    /// <summary>
    /// 图片框：图片拉伸到整个区域
    /// </summary>
    public class DUIPictureBox : DUIControl
    {
        private Image image;

        public Image Image { get { return image; } set { Change(ref image, value); } }

        protected override void PaintContent(Graphics g)
        {
            Image img = image;
            if (img != null)
            {
                g.DrawImage(img, ClientRectangle);
            }
        }
    }

    /// <summary>
    /// 按钮：浅色矩形，文字居中，悬停时稍亮
    /// </summary>
    public class DUIButton : DUIControl
    {
        private string text = "";
        private Color foreColor = Color.Black;
        private Font font = DefaultFont;
        private bool hover;

        public string Text { get { return text; } set { Change(ref text, value ?? ""); } }
        public Color ForeColor { get { return foreColor; } set { Change(ref foreColor, value); } }
        public Font Font { get { return font; } set { Change(ref font, value ?? DefaultFont); } }

        public override void OnMouseEnter(EventArgs e) { base.OnMouseEnter(e); Change(ref hover, true); }
        public override void OnMouseLeave(EventArgs e) { base.OnMouseLeave(e); Change(ref hover, false); }

        protected override void PaintContent(Graphics g)
        {
            using (SolidBrush back = new SolidBrush(hover ? Color.FromArgb(236, 239, 240) : Color.FromArgb(220, 224, 225)))
            using (SolidBrush fore = new SolidBrush(foreColor))
            using (StringFormat sf = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                g.FillRectangle(back, ClientRectangle);
                g.DrawString(text, font, fore, ClientRectangle, sf);
            }
        }
    }

    /// <summary>
    /// 文字标签：黑色默认字体，大小随文字自动调整
    /// </summary>
    public class DUILabel : DUIControl
    {
        private string text = "";

        public DUILabel()
        {
            Height = DefaultFont.Height + 4;
        }

        /// <summary>
        /// 文字（可在工作线程设置）
        /// </summary>
        public string Text
        {
            get { return text; }
            set
            {
                text = value ?? "";
                Size s = TextRenderer.MeasureText(text, DefaultFont);
                Bounds = new Rectangle(X, Y, s.Width + 4, s.Height + 4);
                Invalidate();
            }
        }

        protected override void PaintContent(Graphics g)
        {
            g.DrawString(text, DefaultFont, Brushes.Black, 2, 2);
        }
    }

    /// <summary>
    /// 进度条：边框加填充；未知进度时画随时间移动的色块（重绘时移动）
    /// </summary>
    public class DUIProgressBar : DUIControl
    {
        private int value;
        private int maximum = 100;
        private bool isUnknowValue;

        public DUIProgressBar()
        {
            Height = 15;
        }

        public int Value { get { return value; } set { Change(ref this.value, value); } }
        public int Maximum { get { return maximum; } set { Change(ref maximum, value); } }
        public bool IsUnknowValue { get { return isUnknowValue; } set { Change(ref isUnknowValue, value); } }

        protected override void PaintContent(Graphics g)
        {
            Rectangle inner = new Rectangle(1, 1, Math.Max(0, Width - 2), Math.Max(0, Height - 2));
            Rectangle fill = inner;
            if (isUnknowValue)
            {
                int block = Math.Max(10, inner.Width / 4);
                int pos = (Environment.TickCount & int.MaxValue) / 8 % (inner.Width + block) - block;
                fill = Rectangle.Intersect(inner, new Rectangle(1 + pos, 1, block, inner.Height));
            }
            else
            {
                fill.Width = maximum <= 0 ? 0 : (int)((long)inner.Width * Math.Max(0, Math.Min(value, maximum)) / maximum);
            }
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(6, 176, 37)))
            {
                g.FillRectangle(brush, fill);
            }
            g.DrawRectangle(Pens.Gray, 0, 0, Width - 1, Height - 1);
        }
    }
}
