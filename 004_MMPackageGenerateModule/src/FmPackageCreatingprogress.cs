/*
 * Shows a borderless progress dialog while the open project is packed into a .macf zip archive,
 * and plugs that export into the menu under menuExport. MenuClick saves the project, asks for a
 * target file and calls ExportPackage, which stores the path in packagePath and shows the shared
 * instance as a modal dialog. OnLoad then runs ExportPackageWithoutProgress on a background
 * thread. That method clears the outFile temp folder, copies scene, frame, audio and music files
 * into a subfolder under bare new names, and writes bin.json. It then zips the folder and finally
 * opens Explorer on the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using GlobalPublic;
using JSonEntity;
using DirectUI.Core;
using DirectUI.Controls;
using System.IO;
using ModuleInterface;
using Common;
using ModuleCreator;

namespace MMPackageGenerateModule
{
    /// <summary>
    /// 压缩包进度
    /// </summary>
    public partial class FmPackageCreatingprogress : DUIForm, IMenuPlugin, IPackageGeneratePlugin
    {
        private static readonly object syncRoot = new object();
        /// <summary>
        /// Lazily created shared form, built under syncRoot with a second null check so that two
        /// threads racing on first access still create only one form; volatile keeps other threads
        /// from reading a half-built reference.
        /// </summary>
        private static volatile FmPackageCreatingprogress instance;
        public static FmPackageCreatingprogress Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                            instance = new FmPackageCreatingprogress();
                    }
                }

                return instance;
            }
        }

        private string packagePath = "";
        /// <summary>
        /// 输出文件路径
        /// </summary>
        public string OutFilePath
        {
            // Creates the folder on every read, so callers always get a path that exists, even
            // just after the export deletes it.
            get
            {
                string outpath = Global.Project.ProjectTempPath + "\\outFile";
                if (!Directory.Exists(outpath))
                {
                    Directory.CreateDirectory(outpath);
                }
                return outpath;
            }
        }
        /// <summary>
        /// 上传临时路径
        /// </summary>
        public string UploadTempPath
        {
            get
            {
                // Reuses OutFilePath, so the upload temp folder and the output folder are the same
                // directory.
                string path = OutFilePath;
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                return path;
            }
        }
        /// <summary>
        /// 上传原始图片目录
        /// </summary>
        public string UploadOrgpicPath
        {
            get
            {
                // Media copied for the package lands in this subfolder; its existence check
                // recreates it after the export wipes OutFilePath.
                string path = UploadTempPath + "\\76810240";
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                return path;
            }
        }

        DUIProgressBar pb = new DUIProgressBar();
        DUILabel label = new DUILabel();
        MMtoolsConfig config = GlobalPublic.MMtoolsConfig.LoadFromXML();

        public FmPackageCreatingprogress()
        {
            InitializeComponent();

            // The bar and label share X = 10, and OnResize keeps the bar 10 pixels from each edge
            // of the form.
            pb.X = 10;
            pb.Y = 10;
            this.DUIControls.Add(pb);

            label.X = 10;
            label.Y = 30;
            this.DUIControls.Add(label);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            pb.Width = this.Width - 20;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The export runs off the UI thread so the dialog can paint while files are copied;
            // the form is closed through Invoke because only the UI thread may close it.
            // packagePath must already be set by ExportPackage before the form loads.
            Thread thread = new Thread(() =>
            {
                ExportPackageWithoutProgress(packagePath);
                //打开文件夹
                System.Diagnostics.Process.Start("Explorer.exe", "/select," + packagePath);

                this.Invoke(new MethodInvoker(() =>
                {
                    this.Close();
                }));
            });
            thread.IsBackground = true;
            thread.Start();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // The border is drawn around the client area, so the form needs no frame, as its
            // border style is None.
            e.Graphics.DrawRectangle(System.Drawing.Pens.Black,
                new System.Drawing.Rectangle(0, 0, ClientSize.Width - 1, ClientSize.Height - 1));
        }

        public int ZIndex
        {
            get { return 1; }
        }

        public string MenuName
        {
            get { return "menuPackageGenerate"; }
        }

        public string MenuText
        {
            get { return "资源包(S)"; }
        }

        public Keys MenuShortcutKeys
        {
            // The menu shortcut is Ctrl+Shift+Alt+S.
            get { return Keys.S | Keys.Shift | Keys.Control | Keys.Alt; }
        }

        public string MenuParentName
        {
            get { return "menuExport"; }
        }

        public List<ToolStripItem> ToolStripItems
        {
            get { return null; }
        }

        public bool IsShowSeparator
        {
            get { return false; }
        }

        public List<IMenuPlugin> MenuSubitem
        {
            // Child menu items are the plugins registered with this menu's MenuName as their
            // parent.
            get { return MenuCreator.GetMenusByParentName("menuPackageGenerate"); }
        }

        public void MenuClick(object sender)
        {
            // The project is saved first so the package reflects the latest edits; the file name
            // defaults to the work's name.
            MainCreator.Instance.SaveProject();

            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "macf文件(*.macf)|*.macf";
            dlg.FileName = Global.Project.WorksName;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                ExportPackage(dlg.FileName);
            }
        }

        public bool MenuVisible
        {
            get { return true; }
        }

        public bool MenuEnable
        {
			get
			{
                // The menu is enabled only while a project is loaded, since the export reads
                // Global.Project throughout.
                return Global.Project != null;
			}
        }
		
		private object menuTag;
		public object MenuTag
        {
            get { return menuTag; }
            set { menuTag = value; }
        }

        public void ExportPackage(string exportPath)
        {
            packagePath = exportPath;

            // Showing the dialog triggers OnLoad, which starts the real export with the
            // packagePath stored just above.
            instance.ShowDialog();
        }

        public void ExportPackageWithoutProgress(string exportPath)
        {
            JSonFile jsonfile = new JSonFile();

            label.Text = "正在删除临时文件夹";
            pb.IsUnknowValue = true;
            pb.Value = 0;
            // Reading OutFilePath creates the folder if needed, so this delete does not fail on a
            // first run, and the package starts from an empty folder.
            Directory.Delete(OutFilePath, true);

            label.Text = "获取所有的场景";
            List<JSonSence> sences = Global.Project.Sences.OfType<ESence>().Select(s => JSonSence.LoadFromESence(s)).ToList();

            #region 获取总量
            // Counts frames across all scenes to set the bar's maximum; for example, scenes of 3
            // and 2 frames give 5.
            int count = 0;
            foreach (var sence in sences)
            {
                foreach (JSonFrame frame in sence.MFrame)
                {
                    count++;
                }
            }
            pb.Maximum = count;
            pb.IsUnknowValue = false;
            #endregion

            for (int i = 0; i < sences.Count; i++)
            {
                // Paths are rewritten on what DeepClone returns, not on the entry in sences, which
                // is read again below for ReservedF0.
                JSonSence sence = Common.Tools.DeepClone(sences[i]);

                #region 处理背景
                if (File.Exists(sence.BackPic))
                {
                    // Only files that exist are copied; each is renamed by its scene index, giving
                    // Sence_0.png for scene 0, and the scene then stores the bare name instead of
                    // a full path.
                    string picname = "Sence_" + i + Path.GetExtension(sence.BackPic);
                    File.Copy(sence.BackPic, UploadOrgpicPath + "\\" + picname);
                    sence.BackPic = picname;
                }

                #endregion

                #region 遍历场景下的每一帧
                for (int f = 0; f < sence.MFrame.Count; f++)
                {
                    // Post-increment shows the count before this frame, so with 5 frames the label
                    // runs 0/5 to 4/5.
                    label.Text = "正在解析" + (pb.Value++) + "/" + pb.Maximum;

                    #region 处理画面
                    JSonFrame frame = sence.MFrame[f];
                    if (File.Exists(frame.Pic))
                    {
                        // Names join scene and frame indexes, so frame 2 of scene 1 becomes
                        // Frame_1_2 plus its extension, keeping names unique across the package.
                        string picname = "Frame_" + i+"_"+f + Path.GetExtension(frame.Pic);
                        File.Copy(frame.Pic,UploadOrgpicPath + "\\" + picname);
                        frame.Pic = picname;
                    }
                    #endregion


                    #region 处理音频
                    frame.Audios.OfType<JSonAudio>().ToList().ForEach(a =>
                    {
                        if (File.Exists(a.AudioPath))
                        {
                            // Audio names add the audio's Id to the scene and frame indexes, so
                            // several clips on one frame get distinct names.
                            string audioname = "Audio_" + i + "_" + f + "_" + a.Id + Path.GetExtension(a.AudioPath);
                            File.Copy(a.AudioPath, UploadOrgpicPath + "\\" + audioname);
                            a.AudioPath = audioname;
                        }
                    });
                    #endregion

                }
                #endregion

                jsonfile.MSence.Add(sence);
            }


            #region 设置文件头
            label.Text = "正在解析头文件";
            pb.IsUnknowValue = true;
            pb.Value = 0;

            // Each date field joins year, month and day with no padding, so one-digit months and
            // days add only one digit. ReservedF0 is "0" only when every scene has a frame with
            // more than two Animate entries, or when there are no scenes; otherwise it is "1".
            jsonfile.Fileheader = new JSonFileHeader()
            {
                Author = Global.Project.Author,
                Chapter = Global.Project.CurrentCount.ToString(),
                ChapterCount = Global.Project.TotalCount.ToString(),
                CopyrightData = Global.Project.Copyright,
                CreatData = Global.Project.CreationDate.Year.ToString() + Global.Project.CreationDate.Month.ToString() + Global.Project.CreationDate.Day.ToString(),
                Description = Global.Project.WorksDescribe,
                IsLocked = Global.Project.IsEncryption ? (byte)1 : (byte)0,
                KeyWord = Global.Project.Keywords,
                Language = Global.Project.Language,
                MainVersion = 1,
                MakedData = Global.Project.MakeDate.Year.ToString() + Global.Project.MakeDate.Month.ToString() + Global.Project.MakeDate.Day.ToString(),
                Maker = Global.Project.Maker,
                MarkLength = 0,
                Name = Global.Project.WorksName,
                PublishData = Global.Project.PublishDate.Year.ToString() + Global.Project.PublishDate.Month.ToString() + Global.Project.PublishDate.Day.ToString(),
                Publisher = Global.Project.Publisher,
                ReservedF0 = sences.Select(s => s.MFrame.OfType<JSonFrame>().ToList().Exists(f => f.Animate.Count > 2)).Aggregate(true, (s1, s2) => s1 ? s2 : false) ? "0" : "1",//1为自动，0为点击
                ScenVersion = 1,
                ScreenSize = new BaseSize() { Width = (uint)Global.Project.Resolution.Width, Height = (uint)Global.Project.Resolution.Height },
                SenceCount = Global.Project.Sences.Count,
                ReservedF1 = "",
                ReservedF2 = "",
                ReservedF3 = ""
            };

            #region 处理背景音乐
            if (Global.Project.BackgroundMusic != null)
            {
                jsonfile.Fileheader.Sound = new JSonSound()
                {
                    FileName = Global.Project.BackgroundMusic.AudioPath,
                    IsLoop = Global.Project.BackgroundMusic.IsLoop
                };
            }

            // A music path that does not exist is left as it was; an existing file is copied as
            // BackgroundMusic plus its extension.
            if (jsonfile.Fileheader.Sound != null && File.Exists(jsonfile.Fileheader.Sound.FileName))
            {
                string musicname = "BackgroundMusic" + Path.GetExtension(jsonfile.Fileheader.Sound.FileName);
                File.Copy(jsonfile.Fileheader.Sound.FileName, UploadOrgpicPath + "\\" + musicname);
                jsonfile.Fileheader.Sound.FileName = musicname;
            }
            #endregion

            #endregion

            label.Text = "正在输出压缩包";
            pb.IsUnknowValue = true;
            pb.Value = 0;
            // bin.json is written into the same folder that is zipped next, so the archive holds
            // the JSON description beside the copied media.
            jsonfile.SaveAsJson(UploadTempPath + "\\bin.json");

            //构建压缩包
            Common.Tools.dlZipDir(OutFilePath, exportPath);
        }
    }
}
