/*
 * Shows a borderless, draggable, phone-shaped window that previews the project's scenes, and plugs
 * it into the host's menu and notice system. One window is reached through Instance, and closing
 * it clears that reference. The menu handler and scene-event handlers go through Instance, so they
 * build a fresh window on next use. The window hosts a MobileScreen and a BottomControlPanel: the
 * panel's buttons drive the screen's playback and scene index, and index changes on the screen
 * update the panel's counter. Its size comes from the project resolution at two-thirds scale, and
 * landscape layouts reuse the portrait frame drawing by rotating it 90 degrees.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GlobalPublic;
using ModuleInterface;
using System.Drawing;
using System.ComponentModel;
using ModuleCreator;
using Common;
using System.Reflection;
using System.Drawing.Drawing2D;
namespace MMSimulatorModule
{
    public class FmMobileSimlutar : Form, IMenuPlugin, INoticePlugin
    {
        #region 属性
        private static FmMobileSimlutar instance;

        #endregion
        #region 变量
        private Point mouseOff;//鼠标移动位置变量  
        private int shadowWidth;//阴影宽度  
        private int shadowRadius;//阴影R角半径  
        private object menuTag;
        #endregion

        #region 静态对象
        private static readonly object syncRoot = new object();
         /// <summary>
         /// Double-checked locking: the unlocked null test skips the lock once a window exists. The
         /// second test inside the lock stops two threads that both saw null from each creating a
         /// window.
         /// </summary>
         public static FmMobileSimlutar Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                            instance = new FmMobileSimlutar();
                    }
                }
                return instance;
            }
        }

        #endregion

        #region 重写事件
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Clearing the reference before closing makes the next Instance access construct a new
            // form, since a closed modeless form is disposed and cannot be shown again.
            instance = null;
            base.OnClosing(e);
        }
        #endregion

        private IContainer components;

        /// <summary>
        /// Frame pieces, each read from an embedded resource: four 45x45 corners, 1-pixel-wide
        /// padding strips repeated across the top and bottom bands, the top and bottom centre
        /// ornaments, and the close icon.
        /// </summary>
        private Image imagebottom = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("MMSimulatorModule.Image.bottom.png"));
        private Image imagebottomPadding = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("MMSimulatorModule.Image.bottomPadding.png"));
        private Image imageleftbottom = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("MMSimulatorModule.Image.leftbottom.png"));
        private Image imagelefttop = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("MMSimulatorModule.Image.lefttop.png"));
        private Image imagerightbottom = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("MMSimulatorModule.Image.rightbottom.png"));
        private Image imagerighttop = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("MMSimulatorModule.Image.righttop.png"));
        private Image imagetop = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("MMSimulatorModule.Image.top.png"));
        private Image imagetopPadding = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("MMSimulatorModule.Image.topPadding.png"));
        private Image imageclose = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("MMSimulatorModule.Image.close.png"));
        private CLSMCI player = new CLSMCI();
       
        /// <summary>
        /// Both children are added to Controls in the constructor and are positioned only by
        /// OnResize.
        /// </summary>
        private MobileScreen mobileScreen = new MobileScreen() { BackColor = Color.Black };
        private BottomControlPanel bottomControlPanel = new BottomControlPanel();

        /// <summary>
        /// Index 0 of each pair is the shadow tone and index 1 the transparent end of the gradient;
        /// DrawShadow rewrites index 0 before drawing.
        /// </summary>
        public Color[] ShadowColors = new Color[] { Color.FromArgb(60, Color.Black), Color.Transparent };//渐变颜色  
        public Color[] CornerColors = new Color[] { Color.FromArgb(155, Color.Black), Color.Transparent };//R角渐变 


        #region 构造函数
        /// <summary>
        /// Private so that only Instance can create the window.
        /// </summary>
        private FmMobileSimlutar()
        {
            InitializeComponent();
          
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.DoubleBuffered = true;
            #region 模拟器控件初始化
            this.Controls.Add(mobileScreen);
            this.Controls.Add(bottomControlPanel);
            // The counter reads index + "/" + scene count, e.g. "2/5" when index 2 is selected in
            // a five-scene project. Refresh calls Play, the arrows step SenceIndex by one in
            // either direction, and menu calls GetMenu on the screen.
            mobileScreen.SelectIndexChanged += (index) => { bottomControlPanel.Text = index + "/" + Global.Project.Sences.Count; };
            bottomControlPanel.RefreshClick += () => { mobileScreen.Play(); };
            bottomControlPanel.ForwardClick += () => { mobileScreen.SenceIndex++; };
            bottomControlPanel.BackClick += () => { mobileScreen.SenceIndex--; };
            bottomControlPanel.MenuClick += () => { mobileScreen.GetMenu(); };
            #endregion
            
        }

        /// <summary>
        /// Sizes the window from Global.Project.Resolution, so a project must be loaded before the
        /// window is shown. Each dimension is scaled to two thirds with integer division first. The
        /// long axis then gains 90 for the two 45-pixel frame bands, the short axis gains 4, and
        /// the 25-pixel control strip always adds to the height. Portrait 480x800 example: Width =
        /// 160*2 + 4 = 324, Height = 266*2 + 90 + 25 + 2*shadowWidth = 647 + 2*shadowWidth.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (Global.Project.Resolution.Width > Global.Project.Resolution.Height)
            {
                Width = Global.Project.Resolution.Width / 3 * 2 + shadowWidth * 2 + 90;
                Height = Global.Project.Resolution.Height / 3 * 2 + 4 + 25;

            }
            else
            {
                Width = Global.Project.Resolution.Width / 3 * 2 +  4;
                Height = Global.Project.Resolution.Height / 3 * 2 + shadowWidth * 2 + 90 + 25;
            }
            // Called explicitly so the children are laid out even when the computed size equals
            // the current one and no resize event fires.
            OnResize(EventArgs.Empty);
            mobileScreen.Load();
             
        }

        /// <summary>
        /// Lays out the children from the client size, treating a wider-than-tall client as
        /// landscape. In portrait the screen starts under the 45-pixel top band and loses 90 + 25 +
        /// 2*shadowWidth of height. In landscape it starts right of the 45-pixel left band and
        /// loses 90 + 2*shadowWidth of width and 29 of height. The panel always sits directly under
        /// the screen at the same width. For example, a portrait 324x647 client with shadowWidth 0
        /// gives a 320x532 screen at (2, 45) and the panel at y = 577, leaving 45 pixels for the
        /// bottom band.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (ClientSize.Width > ClientSize.Height)
            {
                mobileScreen.Location = new Point(45 + shadowWidth, shadowWidth + 2);
                mobileScreen.Width = ClientSize.Width - shadowWidth * 2 - 90; 
                mobileScreen.Height = ClientSize.Height - 4 - 25; 

                bottomControlPanel.Location = new Point(45 + shadowWidth,shadowWidth + 2 + ClientSize.Height - 4-25);
                bottomControlPanel.Width = ClientSize.Width - shadowWidth * 2 - 90;
                
            }
            else
            {
                mobileScreen.Location = new Point(shadowWidth + 2, 45 + shadowWidth);
                mobileScreen.Width = ClientSize.Width - 4; 
                mobileScreen.Height = ClientSize.Height - shadowWidth * 2 - 90 - 25; 

                bottomControlPanel.Location = new Point(shadowWidth + 2, 45 + shadowWidth + ClientSize.Height - shadowWidth * 2 - 90-25);
                bottomControlPanel.Width = ClientSize.Width - 4;
                
            }

        }

        /// <summary>
        /// Clips the window to a rounded rectangle and then draws the phone frame. The region is
        /// rebuilt on every paint from w x h with corner radius 20. It is made of four quarter pies
        /// and three rectangles that together cover the shape, so the form's corners outside it are
        /// neither drawn nor clickable.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            e.Graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
            int w, h, r;
            w = ClientSize.Width - shadowWidth * 2;//形体宽度 
            h = ClientSize.Height - shadowWidth * 2;//形体高度  
            r = 20;//R角半径
            //方法一：使用多矩形绘制实现圆角矩形 
            GraphicsPath path = new GraphicsPath();
            path.AddPie(new Rectangle(0, 0, r * 2, r * 2), 180, 90);
            path.AddRectangle(new Rectangle(r, 0, w - r * 2, r));
            path.AddPie(new Rectangle(w - r * 2, 0, r * 2, r * 2), 270, 90);
            path.AddRectangle(new Rectangle(0, r, w, h - r * 2));
            path.AddPie(new Rectangle(0, h - r * 2, r * 2, r * 2), 180, -90);
            path.AddRectangle(new Rectangle(r, h - r, w - r * 2, r));
            path.AddPie(new Rectangle(w - r * 2, h - r * 2, r * 2, r * 2), 0, 90);
            this.Region = new System.Drawing.Region(path);
            path.Dispose();

            // In landscape, w and h are swapped and the graphics are rotated 90 degrees clockwise,
            // then shifted right by the new h. A portrait point (x, y) therefore lands at (h - y,
            // x). The drawing code below is written once for portrait, and its top band with the
            // close icon ends up along the right edge.
            if (ClientSize.Width > ClientSize.Height)
            {
                w = ClientSize.Height - shadowWidth*2;
                h = ClientSize.Width - shadowWidth*2;
                e.Graphics.TranslateTransform(h, 0);
                e.Graphics.RotateTransform(90);

            }
            #region 绘制边框
            // 图片绘制到控件 相对位置
            e.Graphics.DrawImage(imagelefttop, new Rectangle(shadowWidth, shadowWidth, 45, 45));

            // Fills the top band between the two corner pieces with one 1-pixel column per pixel,
            // w - 90 draws in all; for w = 320 that is 230 columns.
            for (int i = 0; i < w - 45 * 2; i++)
            {
                e.Graphics.DrawImage(imagetopPadding, new Rectangle(45 + i + shadowWidth, shadowWidth, 1, 45));
            }


            e.Graphics.DrawImage(imagerighttop, new Rectangle(w - 45 + shadowWidth, shadowWidth, 45, 45));

            // The 20x20 close icon is centred in the top-right 45x45 corner, (45 - 20) / 2 = 12 in
            // from each side. OnMouseClick recomputes this box for hit-testing.
            Size closeSize = new Size(20, 20);
            e.Graphics.DrawImage(imageclose, new Rectangle(w - 45 + shadowWidth + (45 - closeSize.Width) / 2, shadowWidth + (45 - closeSize.Height) / 2, closeSize.Width, closeSize.Height));


            Size bottomSize = new Size(140, 25);

            // The 140x25 top ornament is centred across the width and sits (45 - 25) / 2 = 10
            // below the top of the 45-pixel band.
            e.Graphics.DrawImage(imagetop, new Rectangle(((w - bottomSize.Width) / 2) + shadowWidth, ((45 - bottomSize.Height) / 2) + shadowWidth, bottomSize.Width, bottomSize.Height));

            using (SolidBrush sb = new SolidBrush(Color.FromArgb(211, 199, 199)))
            {
                // The body between the two bands is filled with solid grey and is h - 90 tall.
                e.Graphics.FillRectangle(sb, new Rectangle(shadowWidth, 45 + shadowWidth, w, h - 90));
            }

            e.Graphics.DrawImage(imageleftbottom, new Rectangle(shadowWidth, h-45+shadowWidth, 45, 45));

            // Same 1-pixel column fill as the top band, along the bottom band.
            for (int i = 0; i < w - 45 * 2; i++)
            {
                e.Graphics.DrawImage(imagebottomPadding, new Rectangle(45 + i + shadowWidth, h-45+shadowWidth, 1, 45));
            }


            e.Graphics.DrawImage(imagerightbottom, new Rectangle(w - 45 + shadowWidth,h-45+shadowWidth, 45, 45));
            
            Size bottomImageSize = new Size(85, 16);

            // The 85x16 bottom ornament is centred in the bottom band, (45 - 16) / 2 = 14 below
            // the band's top with integer division.
            e.Graphics.DrawImage(imagebottom, new Rectangle(((w - bottomImageSize.Width) / 2)+shadowWidth, ((45 - bottomImageSize.Height) / 2)+h-45+shadowWidth, bottomImageSize.Width, bottomImageSize.Height));
            #endregion
           
        }
        /// <summary>
        /// Hit-tests the close icon before the base handler runs. In portrait the box is where
        /// OnPaint drew it, in the top-right corner. In landscape the paint rotation moves that
        /// corner to the bottom right, so the box is measured up from the bottom edge, with w and h
        /// taken unrotated from the client size.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
           
            int w, h;
            w = ClientSize.Width - shadowWidth * 2;
            h =  ClientSize.Height- shadowWidth * 2;
            if (ClientSize.Width > ClientSize.Height)
            {
                Size closeSize = new Size(20, 20);
                if (new Rectangle(w - 45 + shadowWidth + (45 - closeSize.Width) / 2, h-closeSize.Height - shadowWidth - (45 - closeSize.Height) / 2, closeSize.Width, closeSize.Height).Contains(e.Location))
                {
                    Close();
                }
            }
            else
            {
                Size closeSize = new Size(20, 20);
                if (new Rectangle(w - 45 + shadowWidth + (45 - closeSize.Width) / 2, shadowWidth + (45 - closeSize.Height) / 2, closeSize.Width, closeSize.Height).Contains(e.Location))
                {
                    Close();
                }
            }
            base.OnMouseClick(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                // Stores the press point negated so that adding it to the cursor's screen position
                // gives the form's new top-left. Pressing at (30, 10) and moving the cursor to
                // screen (500, 300) puts the form at (470, 290), keeping the grabbed point under
                // the cursor.
                mouseOff = new Point(-e.X, -e.Y); //得到变量的值  
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
       
            // Moves only while the left button is held, relying on mouseOff having been set by a
            // left-button press.
            if (e.Button == MouseButtons.Left)
            {
                Point mouseSet = Control.MousePosition;
                mouseSet.Offset(mouseOff.X, mouseOff.Y);  //设置移动后的位置  
                Location = mouseSet;
            }
        }

        /// <summary>
        /// Escape closes the window, but the key still goes on to the base processing and its
        /// result is returned.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                Close();
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion
        /// <summary>
        /// Paints a shadow inside the shadowWidth margin: edge gradients between the corners first,
        /// then a gradient at each corner. Corner darkness steps with shadowWidth, e.g. 10 gives
        /// alpha 155. Corner blocks are shadowWidth + shadowRadius square, and edge strips span the
        /// form between two corners. For example, shadowWidth 10 and shadowRadius 5 on a 300x500
        /// form give 15x15 corners, 10x470 side strips and 270x10 top and bottom strips.
        /// </summary>
        private void DrawShadow(Graphics g)
        {
            ShadowColors[0] = Color.FromArgb(60, Color.Black);//渐变颜色设置1 
            int cornerAlpha;
            if (shadowWidth <= 4)
                cornerAlpha = 180;
            else if (shadowWidth <= 15)
                cornerAlpha = 155;
            else if (shadowWidth <= 50)
                cornerAlpha = 140;
            else if (shadowWidth <= 100)
                cornerAlpha = 135;
            else
                cornerAlpha = 180;
            CornerColors[0] = Color.FromArgb(cornerAlpha, Color.Black);//渐变颜色设置2
            Size corSize = new Size(shadowWidth + shadowRadius, shadowWidth + shadowRadius);
            Size gradientSize_LR = new Size(shadowWidth, Size.Height - corSize.Height * 2);
            Size gradientSize_TB = new Size(Size.Width - corSize.Width * 2, shadowWidth);


            DrawLines(g, corSize, gradientSize_LR, gradientSize_TB);
            //绘制边线阴影 
            DrawCorners(g, corSize);//绘制圆角阴影
          
        }

        /// <summary>
        /// Fills each corner with a path gradient. The path is a 90-degree arc of a square twice
        /// the corner size. When shadowRadius is above 3, it is closed by the reversed arc of a
        /// smaller square centred inside, forming a quarter ring; otherwise it is closed by a
        /// straight line from start1 to start2. In the ColorBlend, position 0 is the path boundary
        /// and position 1 the brush centre, so CornerColors[0] sits at centerPoint and fades to
        /// transparent at the edge.
        /// </summary>
        private void DrawCorners(Graphics g, Size corSize)
        {
            Action<int> drawCorner = (n) =>
            {
                using (System.Drawing.Drawing2D.GraphicsPath p = new System.Drawing.Drawing2D.GraphicsPath())
                {
                    Size wholeCorSize = new Size(corSize.Width * 2, corSize.Height * 2);
                    Size roundCorSize = new Size(shadowRadius * 2, shadowRadius * 2);
                    Point rect_pos = new Point();
                    Point inrect_pos = new Point();
                    Point start1 = new Point();
                    Point start2 = new Point();
                    PointF centerPoint;
                    float startAngle;
                    // Codes 1, 3 and 7 select the top-left, top-right and bottom-left corners;
                    // every other value, including the 9 passed below, selects bottom-right.
                    switch (n)
                    {
                        case 1://左上角  180 到 270度
                            rect_pos = new Point(0, 0);
                            startAngle = 180;
                            centerPoint = new PointF(wholeCorSize.Width - roundCorSize.Width * 0.5f, wholeCorSize.Height - roundCorSize.Height * 0.5f);
                            start1 = new Point(corSize.Width, shadowWidth);
                            start2 = new Point(shadowWidth, corSize.Height);
                            break;
                        case 3://右上角  270 到 0度
                            rect_pos = new Point(Width - wholeCorSize.Width, 0);
                            startAngle = 270;
                            centerPoint = new PointF(rect_pos.X + roundCorSize.Width * 0.5f, wholeCorSize.Height - roundCorSize.Height * 0.5f);
                            start1 = new Point(Width - shadowWidth, corSize.Height);
                            start2 = new Point(Width - corSize.Width, shadowWidth);
                            break;
                        case 7://左下角   90 到 180度
                            rect_pos = new Point(0, Height - wholeCorSize.Height);
                            startAngle = 90;
                            centerPoint = new PointF(wholeCorSize.Width - roundCorSize.Width * 0.5f, rect_pos.Y + roundCorSize.Height * 0.5f);
                            start1 = new Point(shadowWidth, Height - corSize.Height);
                            start2 = new Point(corSize.Width, Height - shadowWidth);
                            break;
                        default://右下角   0 到 90度
                            rect_pos = new Point(Width - wholeCorSize.Width, Height - wholeCorSize.Height);
                            startAngle = 0;
                            centerPoint = new PointF(rect_pos.X + roundCorSize.Width * 0.5f, rect_pos.Y + roundCorSize.Height * 0.5f);
                            start1 = new Point(Width - corSize.Width, Height - shadowWidth);
                            start2 = new Point(Width - shadowWidth, Height - corSize.Height);
                            break;
                    }

                    Rectangle rect = new Rectangle(rect_pos, wholeCorSize);
                    // The inner square is centred in the outer one. For corSize 15 and
                    // shadowRadius 5, the outer square is 30 wide and the inner 10 wide, starting
                    // (30 - 10) / 2 = 10 in from the outer's corner.
                    inrect_pos = new Point(rect_pos.X + (wholeCorSize.Width - roundCorSize.Width) / 2, rect_pos.Y + (wholeCorSize.Height - roundCorSize.Height) / 2);
                    Rectangle inrect = new Rectangle(inrect_pos, roundCorSize);

                    p.AddArc(rect, startAngle, 90);
                    if (shadowRadius > 3)
                    {
                        p.AddArc(inrect, startAngle + 90, -90);
                    }
                    else
                    {
                        p.AddLine(start1, start2);
                    }

                    using (System.Drawing.Drawing2D.PathGradientBrush br = new System.Drawing.Drawing2D.PathGradientBrush(p))
                    {
                        Color[] colors = new Color[2];
                        float[] fs = new float[2];
                        System.Drawing.Drawing2D.ColorBlend cb = new System.Drawing.Drawing2D.ColorBlend();
                        colors[0] = CornerColors[1];
                        colors[1] = CornerColors[0];
                        fs[0] = 0;
                        fs[1] = 1;
                        cb.Colors = colors;
                        cb.Positions = fs;
                        br.InterpolationColors = cb;
                        br.CenterPoint = centerPoint;
                        g.FillPath(br, p);
                    }
                }
            };

            drawCorner(1);
            drawCorner(3);
            drawCorner(7);
            drawCorner(9);

        }
        /// <summary>
        /// Top and bottom strips run between the corner blocks along the outer shadowWidth rows,
        /// and the side strips run along the outer columns. Each linear gradient goes from
        /// transparent at the form's outer edge to the shadow tone on the side facing the window.
        /// That is why br3 and br4 list their colours in the opposite order to br1 and br2.
        /// </summary>
        private void DrawLines(Graphics g, Size corSize, Size gradientSize_LR, Size gradientSize_TB)
        {
            //上边线阴影区域 
            Rectangle rectBorder1 = new Rectangle(new Point(corSize.Width, 0), gradientSize_TB);

            //左边线阴影区域 
            Rectangle rectBorder2 = new Rectangle(new Point(0, corSize.Width), gradientSize_LR);
            //右边线阴影区域 
            Rectangle rectBorder3 = new Rectangle(new Point(Size.Width - shadowWidth,
                corSize.Width), gradientSize_LR);
            //下边线阴影区域 
            Rectangle rectBorder4 = new Rectangle(new Point(corSize.Width, Size.Height - shadowWidth), gradientSize_TB);
            using (
                System.Drawing.Drawing2D.LinearGradientBrush br1 = new System.Drawing.Drawing2D.LinearGradientBrush(rectBorder1, ShadowColors[1], ShadowColors[0],
                    System.Drawing.Drawing2D.LinearGradientMode.Vertical))
            {
                using (System.Drawing.Drawing2D.LinearGradientBrush br2 = new System.Drawing.Drawing2D.LinearGradientBrush(rectBorder2, ShadowColors[1], ShadowColors[0],
                    System.Drawing.Drawing2D.LinearGradientMode.Horizontal))
                {
                    using (System.Drawing.Drawing2D.LinearGradientBrush br3 = new System.Drawing.Drawing2D.LinearGradientBrush(rectBorder3, ShadowColors[0], ShadowColors[1],
                        System.Drawing.Drawing2D.LinearGradientMode.Horizontal))
                    {
                        using (System.Drawing.Drawing2D.LinearGradientBrush br4 = new System.Drawing.Drawing2D.LinearGradientBrush(rectBorder4, ShadowColors[0], ShadowColors[1],
                            System.Drawing.Drawing2D.LinearGradientMode.Vertical))
                        {

                            g.FillRectangle(br1, rectBorder1);
                            g.FillRectangle(br2, rectBorder2);
                            g.FillRectangle(br3, rectBorder3);
                            g.FillRectangle(br4, rectBorder4);


                        }
                    }

                }
            }
           


        }


        /// <summary>
        /// Plugin callback; this window has nothing to do here.
        /// </summary>
        public void Loaded()
        {
        }

        /// <summary>
        /// Clears the screen and closes the window if it is showing, which also clears Instance
        /// through OnClosing.
        /// </summary>
        public void Initialize()
        {
            mobileScreen.Clear();
            if (Visible) Close(); 
        }
      
        /// <summary>
        /// Scene count is refreshed on create, insert and delete so the counter's total stays
        /// current, on the window that Instance holds now, since a closed window is replaced.
        /// </summary>
        public void RegisterEvents()
        {
            // Each handler looks up Instance when the event fires, so a scene event arriving while
            // no window exists constructs a new window that is not shown.
            SenceCreator.Instance.SenceCreated += (sence) =>
            { Instance.mobileScreen.RefreshSenceCount(); };
            SenceCreator.Instance.SenceInserted += (index,sence) =>
            { Instance.mobileScreen.RefreshSenceCount(); };
            SenceCreator.Instance.SenceDeleted += (sence) =>
            { Instance.mobileScreen.RefreshSenceCount(); };
            
        }

        public void TriggerModuleEvent() { }

        /// <summary>
        /// Runs when the main window closes; it stops this object's own mobileScreen rather than
        /// going through Instance.
        /// </summary>
        public void MainClosing(FormClosingEventArgs e)
        {
            CLSMCI.CloseAll();
            mobileScreen.Stop(); 
        }

        #region IMenuPlugin 成员

        /// <summary>
        /// Menu placement: an entry named menuSimlutar under menuWindow, opened with F6, with no
        /// extra toolbar items and no separator.
        /// </summary>
        public int ZIndex
        {
            get { return 5; }
        }

        public string MenuName
        {
            get { return "menuSimlutar"; }
        }

        public string MenuText
        {
            get { return "模拟器"; }
        }

        public Keys MenuShortcutKeys
        {
            get { return Keys.F6; }
        }

        public string MenuParentName
        {
            get { return "menuWindow"; }
        }

        public List<ToolStripItem> ToolStripItems
        {
            get { return null; }
        }

        public bool IsShowSeparator
        {
            get { return false; }
        }

        /// <summary>
        /// Child entries are the plugins registered with this entry's own MenuName as their parent.
        /// </summary>
        public List<IMenuPlugin> MenuSubitem
        {
            get { return MenuCreator.GetMenusByParentName("menuSimlutar"); }
        }

        /// <summary>
        /// Goes through Instance rather than this, so the menu keeps working after the window that
        /// registered it has been closed and replaced.
        /// </summary>
        public void MenuClick(object sender)
        {
            Instance.BringToFront();
            Instance.Show(); 
        }

        public bool MenuVisible
        {
            get { return true; }
        }

        public bool MenuEnable
        {
            // Enabled only when a project is loaded and has at least one scene. OnLoad and the
            // scene counter both read Global.Project, so the menu opens the window only when they
            // have a project to read.
            get { return Global.Project != null && Global.Project.Sences.Count>0;  }
        }

        public object MenuTag
        {
            get
            {
                return menuTag;
            }
            set
            {
                menuTag = value;
            }
        }
        #endregion

        /// <summary>
        /// Releases the designer container and the nine frame images created by the field
        /// initialisers.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                foreach (Image image in new[] { imagebottom, imagebottomPadding, imageleftbottom, imagelefttop, imagerightbottom, imagerighttop, imagetop, imagetopPadding, imageclose })
                {
                    image.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup: a borderless 262x420 window centred on the screen; OnLoad replaces this
        /// size from the project resolution.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // FmMobileSimlutar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(262, 420);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FmMobileSimlutar";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);

        }
    }
}
