/*
 * Represents one element of a scene: an image file, a visibility flag, its audio clips and its key
 * frames. Only the image file name is stored. ImagePath resolves it under the temporary material
 * folder and ImageProjectPath under the saved project's material folder. The copy methods move the
 * file between those folders, and a static EMaterialManagement shared by every material tracks the
 * temporary files. The two nested collections set this material as the owner of each added or
 * inserted item and keep each item's ZIndex equal to its list position. Changes go through
 * Global.OnProjectChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Imaging;
using ObjectPersistenceLib;


namespace GlobalPublic
{
    /// <summary>
    /// 素材
    /// 代表一个素材，组成场景的一个单位，包含关键帧信息。
    /// 可以是音频，或图像
    /// 是连续的每个关键帧决定时间状态
    /// </summary>
    [Serializable]
    public class EMaterial:ObjectPersistence<EMaterial>
    {
        /// <summary>
        /// 获取或设置Z序，Z越大越显得近，负数比0小
        /// </summary>
        int zIndex = 0;
        /// <summary>
        /// Set by ESence.EMaterialCollection, which gives a new material the current count and
        /// renumbers on Remove or Insert. ESence.Thumbnail draws materials in collection order.
        /// </summary>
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
        /// 获取或设置这个精灵所在的场景
        /// </summary>
        public ESence Sence { get; set; }

        /// <summary>
        /// A hidden material is skipped when ESence.Thumbnail draws the scene.
        /// </summary>
        bool visible = true;
        /// <summary>
        /// 表示显示隐藏状态
        /// </summary> 
        public bool Visible
        {
            get { return visible; }
            set
            {
                if (visible != value)
                {
                    visible = value;
                    //项目被更改
                    Global.OnProjectChanged();
                }

            }
        }

        private string imageName = string.Empty;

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
                return Global.Project.MaterialDirectory + @"\" + imageName;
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
                return Global.Project.MaterialTempDirectory + @"\" + imageName;
            }
            // Only the file name of the path returned by ImageInfos.Add is kept, so ImagePath
            // reads back as that name under MaterialTempDirectory. The notification is raised even
            // when the same path is assigned again.
            set
            {
                //标记当前文件已被打开
                imageName = Path.GetFileName(materialManage.ImageInfos.Add(value));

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
                // Each read returns a separate Image from Common.Tools.CloneImage, which the
                // caller disposes. The key frame collection and ESence.Thumbnail both do this with
                // using blocks.
                return Common.Tools.CloneImage(ImagePath);
            }
        }
        #endregion

        /// <summary>
        /// Static, so all materials share one registry, and ClearTemp on any material empties it
        /// for every material.
        /// </summary>
        private static EMaterialManagement materialManage = new EMaterialManagement();

        /// <summary>
        /// 代表着素材中，所有的音频。
        /// </summary> 
        [Serializable]
        public class EAudioCollection : ItemCollection<EMaterial, EAudio>
        {

            public EAudioCollection(EMaterial owner) : base(owner) { }

            public override int Add(EAudio item)
            {
                // The new audio takes the current count as its ZIndex: with three audios numbered
                // 0 to 2, it becomes 3. An item already in the list is not added again, and -1 is
                // returned.
                item.ZIndex = owner.Audios.Count;
                item.Material = owner;
                int index = base.Add(item);


                //项目被更改
                Global.OnProjectChanged();

                return index;
            }

            public override void Remove(EAudio value)
            {
                // After a removal, the remaining items are renumbered from 0, so [0,1,2] minus the
                // middle item becomes [0,1]. Each changed ZIndex raises its own notification
                // before the final one.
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

            public override void Insert(int index, EAudio value)
            {
                // The owner is set before base.Insert. The loop afterward renumbers from 0, so the
                // inserted item's ZIndex matches its index.
                value.Material = owner;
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
        /// 关键帧集合
        /// </summary> 
        [Serializable]
        public class EKeyFrameCollection : ItemCollection<EMaterial, EKeyFrame>
        {

            public EKeyFrameCollection(EMaterial owner) : base(owner) { }

 
            public override int Add(EKeyFrame item)
            {
                // A new key frame's Width and Height come from the material's image, so that image
                // must be readable when the key frame is added.
                item.ZIndex = owner.KeyFrames.Count;
                item.Material = owner;
                // Each read of Image loads a new copy of the file, so it is read once for width and
                // height and released.
                using (Image image = item.Material.Image)
                {
                    item.Width = image.Width;
                    item.Height = image.Height;
                }
                int index = base.Add(item);


                //项目被更改
                Global.OnProjectChanged();

                return index;
            }

            public override void Remove(EKeyFrame value)
            {
                base.Remove(value);

                //重新编号
                for (int i = 0; i < base.Count; i++)
                {
                    base[i].ZIndex = i;
                }

                //项目被更改
                Global.OnProjectChanged();
            }

            public override void Insert(int index, EKeyFrame value)
            {
                // Insert does not read the image, so an inserted key frame keeps the Width and
                // Height it already has.
                value.Material = owner;
                base.Insert(index, value);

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
        }


        /// <summary>
        /// 获取音频集合.
        /// </summary>
        EAudioCollection audios;
        /// <summary>
        /// 获取音频集合.
        /// </summary>
        public EAudioCollection Audios
        {
            get { return audios; }
        }

        /// <summary>
        /// 获取关键帧集合.
        /// </summary>
        EKeyFrameCollection keyFrames;
        /// <summary>
        /// 获取关键帧集合.
        /// </summary>
        public EKeyFrameCollection KeyFrames
        {
            get { return keyFrames; }
        }

        /// <summary>
        /// Both collections are created here with this material as owner, so a newly constructed
        /// material has non-null Audios and KeyFrames.
        /// </summary>
        public EMaterial()
        {
            audios = new EAudioCollection(this);
            keyFrames = new EKeyFrameCollection(this);
        }


        /// <summary>
        /// 将图像文件添加到临时文件中
        /// </summary>
        public void ProjectMovetoTemp()
        {
            // The saved file is copied into the temporary folder only when no temporary copy
            // exists. It is then recorded in the shared registry so TempMovetoProject will copy it
            // back.
            if (!File.Exists(ImagePath))
            {
                File.Copy(ImageProjectPath, ImagePath, true);
                materialManage.ImageInfos.Add(ImagePath);
            }
        }

        /// <summary>
        /// 将图像文件添加到项目中
        /// </summary>
        public void TempMovetoProject()
        {
            if (File.Exists(ImagePath))
            {
                // Only a file the shared registry lists under this exact path is copied back. Its
                // entry is then removed, so it is not copied twice.
                if (materialManage.ImageInfos.OfType<EFileInfo>().Select(s => s.FilePath).Contains(ImagePath))
                {
                    File.Copy(ImagePath, ImageProjectPath, true);
                    materialManage.ImageInfos.Remove(ImagePath);
                }
            }
        }
   
        /// <summary>
        /// 清空临时集合
        /// </summary>
        internal void ClearTemp()
        {
            // Empties the static registry shared by every material, not just this material's
            // entry.
            materialManage.ImageInfos.Clear();
        }

        /// <summary>
        /// 从临时文件夹重新加载
        /// </summary>
        internal void LoadFromTemp()
        {
            // Registers this material's temporary path in the shared registry again.
            // EProject.ReloadManagement calls this for every material.
            materialManage.ImageInfos.Load(ImagePath);
        }
    }
}
