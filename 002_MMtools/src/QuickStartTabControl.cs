/*
 * Shows a quick-start tutorial panel. At first it shows an intro picture and a start button. The
 * first click on that button hides both and builds a five-page tab control, where each page is a
 * full-size picture with back and next buttons. The last page's finish button hides the tabs,
 * shows a closing picture and reuses the start button to close the host form. OnPaint draws a
 * title in a top band titleHeight pixels tall, and OnResize fits the picture box, button and tab
 * control below that band. All seven pictures are loaded from embedded resources when the control
 * is constructed.
 */
using DirectUI.Controls;
using DirectUI.Core;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using log4net;
using DirectUI.Collection;

namespace MMtools {
    /// <summary>
    /// 快速入门控件
    /// </summary>
    public class QuickStartTabControl : DirectUI.Core.DUINativeControl {

        /// <summary>
        /// Each picture is read by manifest resource name; if a name is missing the stream is null
        /// and Image.FromStream throws, so construction fails.
        /// </summary>
        private Image quickStart001 = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("MMtools.Image.QuickStart001.jpg"));
        private Image quickStart002 = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("MMtools.Image.QuickStart002.jpg"));
        private Image quickStart003 = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("MMtools.Image.QuickStart003.jpg"));
        private Image quickStart004 = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("MMtools.Image.QuickStart004.jpg"));
        private Image quickStart005 = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("MMtools.Image.QuickStart005.jpg"));
        private Image quickStart006 = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("MMtools.Image.QuickStart006.jpg"));
        private Image quickStart007 = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("MMtools.Image.QuickStart007.jpg"));
        // 标题栏材质高度
        private int titleHeight = 65;

        // 控件列表
        private DUITabControl dUITabControl = new DUITabControl();
        /// <summary>
        /// This one picture box shows the intro image first and the closing image after the
        /// tutorial.
        /// </summary>
        private DUIPictureBox dUIPictureBox = new DUIPictureBox();
        /// <summary>
        /// The same button starts the tutorial and later, after Finish, closes the form.
        /// </summary>
        private DUIButton dUIButton = new DUIButton();

        // 字体
        private Font font = new Font("微软雅黑", 18, FontStyle.Bold, GraphicsUnit.Point, 134);

        /// <summary>
        /// 快捷操作说明界面
        /// </summary>
        public QuickStartTabControl() {
            #region 控件样式设置
            this.BackColor = Color.FromArgb(29, 30, 31);
            dUITabControl.Border.BorderWidth = 0;
            dUIPictureBox.Image = quickStart001;
            this.DUIControls.Add(dUIPictureBox);
            dUIButton.Text = "开始学习";
            dUIButton.ForeColor = Color.FromArgb(29, 30, 31);
            dUIButton.Font = new Font("微软雅黑", 18, FontStyle.Bold, GraphicsUnit.Point, 134);
            this.DUIControls.Add(dUIButton);
            // 防止用户连点
            bool started = false;
            dUIButton.Click += (s, e) => {
                if (started) { return; }
                started = true;
                // Hiding, not removing, the intro controls lets the finish step show them again.
                dUIPictureBox.Visible = false;
                dUIButton.Visible = false;
                // Buttons use fixed coordinates that OnResize never updates: next sits at X 645
                // with width 145, so its right edge is at 790, and Y 440 with height 36 puts its
                // bottom at 476.
                var t1Next = new DUIButton() { X = 645, Y = 440, Width = 145, Height = 36, ForeColor = Color.FromArgb(29, 30, 31), Text = "下一页", Font = new Font("微软雅黑", 14, FontStyle.Bold, GraphicsUnit.Point, 134) };
                t1Next.Click += (s1, e1) => { dUITabControl.NextPage(); };
                var t1 = new DirectUI.Controls.DUITabControl.DUITabPage() {
                    Text = "1.新建工程文件",
                    DUIControls = {  
                         new DUIPictureBox(){Dock=DockStyle.Fill ,Image=quickStart002},
                         t1Next
                     }
                };
                // Back buttons sit at the left edge, X 10, on the same row as the next buttons.
                var t2Last = new DUIButton() { X = 10, Y = 440, Width = 145, Height = 36, ForeColor = Color.FromArgb(29, 30, 31), Text = "上一页", Font = new Font("微软雅黑", 14, FontStyle.Bold, GraphicsUnit.Point, 134) };
                var t2Next = new DUIButton() { X = 645, Y = 440, Width = 145, Height = 36, ForeColor = Color.FromArgb(29, 30, 31), Text = "下一页", Font = new Font("微软雅黑", 14, FontStyle.Bold, GraphicsUnit.Point, 134) };
                t2Last.Click += (s1, e1) => { dUITabControl.LastPage(); };
                t2Next.Click += (s1, e1) => { dUITabControl.NextPage(); };
                var t2 = new DirectUI.Controls.DUITabControl.DUITabPage() {
                    Text = "2.工具视图布局",
                    DUIControls = {  
                             new DUIPictureBox(){Dock=DockStyle.Fill ,Image=quickStart003},
                             t2Last,
                             t2Next
                     }
                };
                var t3Last = new DUIButton() { X = 10, Y = 440, Width = 145, Height = 36, ForeColor = Color.FromArgb(29, 30, 31), Text = "上一页", Font = new Font("微软雅黑", 14, FontStyle.Bold, GraphicsUnit.Point, 134) };
                var t3Next = new DUIButton() { X = 645, Y = 440, Width = 145, Height = 36, ForeColor = Color.FromArgb(29, 30, 31), Text = "下一页", Font = new Font("微软雅黑", 14, FontStyle.Bold, GraphicsUnit.Point, 134) };
                t3Last.Click += (s1, e1) => { dUITabControl.LastPage(); };
                t3Next.Click += (s1, e1) => { dUITabControl.NextPage(); };
                var t3 = new DirectUI.Controls.DUITabControl.DUITabPage() {
                    Text = "3.制作动漫画",
                    DUIControls = {  
                             new DUIPictureBox(){Dock=DockStyle.Fill ,Image=quickStart004},
                             t3Last,
                             t3Next
                     }
                };
                var t4Last = new DUIButton() { X = 10, Y = 440, Width = 145, Height = 36, ForeColor = Color.FromArgb(29, 30, 31), Text = "上一页", Font = new Font("微软雅黑", 14, FontStyle.Bold, GraphicsUnit.Point, 134) };
                var t4Next = new DUIButton() { X = 645, Y = 440, Width = 145, Height = 36, ForeColor = Color.FromArgb(29, 30, 31), Text = "下一页", Font = new Font("微软雅黑", 14, FontStyle.Bold, GraphicsUnit.Point, 134) };
                t4Last.Click += (s1, e1) => { dUITabControl.LastPage(); };
                t4Next.Click += (s1, e1) => { dUITabControl.NextPage(); };
                var t4 = new DirectUI.Controls.DUITabControl.DUITabPage() {
                    Text = "4.模拟器查看",
                    DUIControls = {  
                             new DUIPictureBox(){Dock=DockStyle.Fill ,Image=quickStart005},
                             t4Last,
                             t4Next
                     }
                };
                var t5Last = new DUIButton() { X = 10, Y = 440, Width = 145, Height = 36, ForeColor = Color.FromArgb(29, 30, 31), Text = "上一页", Font = new Font("微软雅黑", 14, FontStyle.Bold, GraphicsUnit.Point, 134) };
                // The last page has a finish button where the earlier pages had next.
                var t5Finish = new DUIButton() { X = 645, Y = 440, Width = 145, Height = 36, ForeColor = Color.FromArgb(29, 30, 31), Text = "完成", Font = new Font("微软雅黑", 14, FontStyle.Bold, GraphicsUnit.Point, 134) };
                t5Last.Click += (s1, e1) => { dUITabControl.LastPage(); };
                t5Finish.Click += (s1, e1) => {
                    // The tab control is only hidden, so its pages stay built while the closing
                    // picture is shown.
                    dUITabControl.Visible = false;
                    dUIPictureBox.Image = quickStart007;
                    dUIButton.Text = "开始使用";
                    dUIPictureBox.Visible = true;
                    dUIButton.Visible = true;
                    // A second handler is added to the same button; the first is cut short by the
                    // started flag, so a click here only closes the form. A repeat Finish adds one
                    // more handler each time.
                    dUIButton.Click += (s2, e2) => {
                        Finish();
                    };
                };
                var t5 = new DirectUI.Controls.DUITabControl.DUITabPage() {
                    Text = "5.导出",
                    DUIControls = {  
                             new DUIPictureBox(){Dock=DockStyle.Fill ,Image=quickStart006},
                             t5Last,
                             t5Finish
                     }
                };
                // The pages are added in tutorial order, 1 to 5.
                dUITabControl.DUITabPages.Add(t1); dUITabControl.DUITabPages.Add(t2); dUITabControl.DUITabPages.Add(t3); dUITabControl.DUITabPages.Add(t4); dUITabControl.DUITabPages.Add(t5);
                // The tab control joins the child controls only here, so before the first click
                // OnResize sizes a control that is not yet shown.
                this.DUIControls.Add(dUITabControl);
            };
            #endregion

        }

        /// <summary>
        /// 完成，开始使用
        /// </summary>
        void Finish() {
            // Closes whichever form hosts this control, which ends the tutorial.
            this.FindForm().Close();
        }


        /// <summary>
        /// 重绘
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e) {
            base.OnPaint(e);
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(220, 224, 225))) {
                string message = "快速入门";
                SizeF size = e.Graphics.MeasureString(message, font);
                // The title is centred in the band: 65 / 2 is 32 in integer math, so for a text
                // height of 33 the top is 32 - 16.5 = 15.5.
                e.Graphics.DrawString(message, font, brush, new PointF(10, titleHeight / 2 - size.Height / 2));
            }
        }

        protected override void OnResize(EventArgs e) {
            base.OnResize(e);
            // The picture box fills the area under the title: a client height of 600 gives 600 -
            // 65 = 535.
            dUIPictureBox.X = 0;
            dUIPictureBox.Y = titleHeight;
            dUIPictureBox.Width = this.ClientSize.Width;
            dUIPictureBox.Height = this.ClientSize.Height - titleHeight;
            dUIButton.Width = 160;
            dUIButton.Height = 55;
            // This centres the button horizontally: a client width of 800 gives 400 - 80 = 320,
            // while Y stays fixed at 500.
            dUIButton.X = this.ClientSize.Width / 2 - dUIButton.Width / 2;
            dUIButton.Y = 500;

            // The tab control gets the same area as the picture box, so the two take the same
            // space as they are swapped.
            dUITabControl.X = 0;
            dUITabControl.Y = titleHeight;
            dUITabControl.Width = this.ClientSize.Width;
            dUITabControl.Height = this.ClientSize.Height - titleHeight;
        }



    }
}
