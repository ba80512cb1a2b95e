/*
 * Represents one scene: a background image file, its materials, background music, an entry effect,
 * a frame rate, and a size set by EProject.Resolution. The image file uses the same two-folder
 * scheme as materials and audios. The name is stored, and ImagePath resolves it under the
 * temporary Sence folder. A static ESenceManagement shared by every scene tracks temporary files
 * for the copy methods. Thumbnail renders the scene image, plus each visible material whose first
 * key frame starts at time 0, into a new bitmap of the scene size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using ObjectPersistenceLib;


namespace GlobalPublic
{
    /// <summary>
    /// 代表一个场景。一个场景的播放时间，由其中的素材类型决定。
    /// </summary>
    [Serializable]
    public class ESence:ObjectPersistence<ESence>
    {
        /// <summary>
        /// 素材集合
        /// </summary>
        [Serializable]
        public class EMaterialCollection : ItemCollection<ESence, EMaterial>
        {

            public EMaterialCollection(ESence owner) : base(owner) { }

            public override int Add(EMaterial item)
            {
                // The new material takes the current count as ZIndex and this scene as Sence.
                // Thumbnail paints in list order, and ZIndex equals position, so materials with
                // higher ZIndex are drawn on top.
                item.ZIndex = owner.Materials.Count;
                item.Sence = owner;
                int index = base.Add(item);

                //项目被更改
                Global.OnProjectChanged();

                return index;
            }

            public override void Remove(EMaterial value)
            {
                // Remaining materials are renumbered from 0, and each changed ZIndex raises its
                // own notification.
                base.Remove(value);

                //重新编号
                for (int i = 0; i < base.Count; i++)
                {
                    base[i].ZIndex = i;
                }

                //项目被更改
                Global.OnProjectChanged();
            }

            public override void Clear()
            {
                base.Clear();

                //项目被更改
                Global.OnProjectChanged();
            }

            public override void Insert(int index, EMaterial value)
            {
                // Insert only places the item and renumbers; Sence is assigned by Add.
                base.Insert(index, value);

                //重新编号
                for (int i = 0; i < base.Count; i++)
                {
                    base[i].ZIndex = i;
                }

                //项目被更改
                Global.OnProjectChanged();
            }
        }

        /// <summary>
        /// 获取或设置Z序，Z越大越显得近，负数比0小
        /// </summary>
        int zIndex = 0;
        [Browsable(false)]
        public int ZIndex
        {
            get { return zIndex; }
            set
            {
                if (zIndex != value)
                {
                    zIndex = value;
                    //项目被更改
                    Global.OnProjectChanged();
                }

            }
        }

        /// <summary>
        /// ETweenFrame.TimePoint divides by this value, so 0 makes that conversion throw. The
        /// setter raises no change notification.
        /// </summary>
        int fPS = 25;
        /// <summary>
        /// 获取或设置每秒多少桢，数值越大越流畅，默认25（中）
        /// </summary>
        public int FPS
        {
            get
            {
                return fPS;
            }
            set
            {
                fPS = value;
            }
        }

        /// <summary>
        /// Static, so all scenes share one registry for their temporary image files.
        /// </summary>
        private static ESenceManagement senceManage = new ESenceManagement();


        /// <summary>
        /// 获取或设置场景内的素材集合
        /// </summary>
        EMaterialCollection materials;

        /// <summary>
        /// 获取或设置场景内的素材集合
        /// </summary>
        public EMaterialCollection Materials
        {
            get { return materials; }

            set
            {
                if (materials != value)
                {
                    materials = value;

                    //项目被更改
                    Global.OnProjectChanged();
                }
            }
        }


        string imageName = string.Empty;

        #region 获取项目图像路径
        /// <summary>
        /// 获取图像项目本地路径
        /// </summary>
        private string ImageProjectPath
        {
            get
            {
                if (string.IsNullOrEmpty(imageName))
                {
                    return "";
                }
                return Global.Project.SenceDirectory + @"\" + imageName;
            }
        }
        #endregion

        #region 获取临时文件图像路径
        /// <summary>
        /// 获取图像文件路径，绝对路径
        /// </summary>
        public string ImagePath
        {
            get
            {
                if (string.IsNullOrEmpty(imageName))
                {
                    return "";
                }


                // Reading this needs Global.Project and creates the temporary Sence folder if it
                // is missing.
                return Global.Project.SenceTempDirectory + @"\" + imageName;
            }
            set
            {

                // Only the file name of the path returned by ImageInfos.Add is kept, so ImagePath
                // reads back as that name under SenceTempDirectory. The notification fires on
                // every assignment.
                imageName = Path.GetFileName(senceManage.ImageInfos.Add(value));

                //项目被更改
                Global.OnProjectChanged();
            }
        }

        /// <summary>
        /// 获取图像
        /// </summary>
        [Browsable(false)]
        public Image Image
        {
            get
            {
                // Returns a new Image on each read, which the caller disposes.
                return Common.Tools.CloneImage(ImagePath);
            }
        }

        /// <summary>
        /// 获取缩略图
        /// </summary>
        [Browsable(false)]
        public Bitmap Thumbnail
        {
            get
            {
                // ImagePath and the material paths depend on Global.Project, so no thumbnail is
                // made without it.
                if (Global.Project == null)
                {
                    return null;
                }
                Bitmap thumbnail = null;
                try
                {
                    // The bitmap takes the scene size, and a Width or Height of 0 makes the Bitmap
                    // constructor throw, which the catch turns into null. The caller owns the
                    // returned bitmap and disposes it.
                    thumbnail = new Bitmap(this.Width, this.Height);
                    using (Graphics g = Graphics.FromImage(thumbnail))
                    {
                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
       
                            // Reading Image loads a copy of the file, so it is read once and
                            // released after the draw.
                            using (Image image = this.Image)
                            {
                                if (image != null)
                                {
                                    // Bounds starts at (0,0) with the scene size, so the
                                    // background is scaled to fill the whole scene whatever the
                                    // file's own size.
                                    g.DrawImage(image, this.Bounds);
                                }
                            }
                       

                        // A material is drawn only if it is visible, has key frames, and its first
                        // key frame starts at 0. It is placed at that key frame's bounds, or at
                        // the bounds of the tween's start frame when the key frame has a tween.
                        foreach (EMaterial material in this.Materials)
                        {
                            if (material.KeyFrames.Count > 0 &&
                                material.KeyFrames[0].StartTime == 0 &&
                                material.Visible)
                            {
                                using (Image materialImage = material.Image)
                                {
                                    if (material.KeyFrames[0].TweenAnimation == null)
                                    {
                                        g.DrawImage(materialImage, material.KeyFrames[0].Bounds);
                                    }
                                    else
                                    {
                                        g.DrawImage(materialImage, material.KeyFrames[0].TweenAnimation.StartTweenFrame.Bounds);
                                    }
                                }
                               
                            }
                        }
                    }
                    return thumbnail;
                }
                catch
                {
                    // Any exception during drawing discards the partial bitmap, and the property
                    // returns null instead of throwing.
                    if (thumbnail != null)
                    {
                        thumbnail.Dispose();
                    }
                    return null;
                }
            }

           
        }
        #endregion


        /// <summary>
        /// 获取或设置背景音乐
        /// </summary>
        BackgroundMusic backgroundMusic;
        /// <summary>
        /// 获取或设置背景音乐
        /// </summary>
        public BackgroundMusic BackgroundMusic
        {
            get { return backgroundMusic; }

            set
            {
                if (backgroundMusic != value)
                {
                    backgroundMusic = value;

                    //项目被更改
                    Global.OnProjectChanged();
                }

            }
        }


        /// <summary>
        /// 获取或设置进入场景时转场特效
        /// </summary>
        EChangeSenceEffect eChangeSenceEffect;
        /// <summary>
        /// 获取或设置进入场景时转场特效
        /// </summary>
        public EChangeSenceEffect EChangeSenceEffect
        {
            get { return eChangeSenceEffect; }

            set
            {
                if (eChangeSenceEffect != value)
                {
                    eChangeSenceEffect = value;

                    //项目被更改
                    Global.OnProjectChanged();
                }

            }
        }

        #region 求场景大小
        /// <summary>
        /// 获取宽度
        /// </summary>
        public int Width { get; set; }
        /// <summary>
        /// 获取高度
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// 获取场景大小
        /// </summary>
        [Browsable(false)]
        public Size Size
        {
            get
            {
                return new Size(Width, Height);
            }
        }

        /// <summary>
        /// 获取场景矩形大小
        /// </summary>
        [Browsable(false)]
        public Rectangle Bounds
        {
            get
            {
                return new Rectangle(new Point(0, 0), Size);
            }
        }
        #endregion

        public ESence()
        {
            // Only the material collection is created; BackgroundMusic and EChangeSenceEffect
            // start as null.
            materials = new EMaterialCollection(this);
        }

  

        /// <summary>
        /// 将图像文件添加到临时文件中
        /// </summary>
        public void ProjectMovetoTemp()
        {
            // A scene without a background image has no file to copy.
            if (!string.IsNullOrEmpty(imageName) && !File.Exists(ImagePath))
            {
                // The copied path is registered so TempMovetoProject later copies it back to the
                // saved project.
                File.Copy(ImageProjectPath, ImagePath, true);
                senceManage.ImageInfos.Add(ImagePath);
            }
        }

        /// <summary>
        /// 将图像文件添加到项目中
        /// </summary>
        public void TempMovetoProject()
        {
            if (File.Exists(ImagePath))
            {
                // Copied back only if the shared registry lists this exact temporary path. The
                // entry is then removed, so a later call copies nothing.
                if (senceManage.ImageInfos.OfType<EFileInfo>().Select(s => s.FilePath).Contains(ImagePath))
                {
                    File.Copy(ImagePath, ImageProjectPath, true);
                    senceManage.ImageInfos.Remove(ImagePath);
                }
            }
        }

        /// <summary>
        /// 从临时文件夹重新加载
        /// </summary>
        internal void LoadFromTemp()
        {
            // Called for every scene by EProject.ReloadManagement to register the temporary image
            // path again.
            senceManage.ImageInfos.Load(ImagePath);
        }
    }
}
