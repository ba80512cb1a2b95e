/*
 * Holds a project's descriptive fields, output resolution, scene list and background music. It
 * also holds the paths of two folder trees: a temporary tree under the configured TempProjectPath,
 * and a saved tree under ProjectLocation\ProjectName. Each tree has Sence, Material and Audio
 * subfolders, created when their path property is read. ProjectMovetoTemp walks scenes, then their
 * materials, then their audios, copying files into the temporary tree and finally the .mmtool
 * file; TempMovetoProject walks the same order back. The move, save and clear methods take their
 * paths from Global.Project rather than from this instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObjectPersistenceLib;
using CustomEntity;
using System.IO;

namespace GlobalPublic
{
    /// <summary>
    /// 释放时，请一定要向硬盘保存配置信息
    /// </summary>
    [Serializable]
    public class EProject:ObjectPersistence<EProject>
    {
        /// <summary>
        /// The descriptive fields are plain values. Their setters skip equal values but, unlike
        /// Resolution and the scene and music properties, do not call Global.OnProjectChanged.
        /// </summary>
        string worksName, keywords;//作品名称,关键字
         decimal currentCount, totalCount;
        string  worksDescribe, author;
        DateTime creationDate;//作者,创作日期,
        string maker;
        DateTime makeDate;//制作者,制作日期
        string  publisher;
        DateTime  publishDate;//发布者,发布日期
        string copyright, language;
        bool isEncryption;
        bool isOriginalComic;


        /// <summary>
        /// 获取或设置作品名称。
        /// </summary>
        public string WorksName { get { return worksName; } set { if (worksName != value) { worksName = value; } } }

        /// <summary>
        /// 获取或设置关键字
        /// </summary>
        public string Keywords { get { return keywords; } set { if (keywords != value) { keywords = value; } } }
        /// <summary>
        /// 获取或设置当前集数
        /// </summary>
        public decimal CurrentCount { get { return currentCount; } set { if (currentCount != value) { currentCount = value;} } }
        /// <summary>
        /// 获取或设置总集数
        /// </summary>
        public decimal TotalCount { get { return totalCount; } set { if (totalCount != value) { totalCount = value;} } }
        /// <summary>
        /// 获取或设置作品描述或提要
        /// </summary>
        public string WorksDescribe { get { return worksDescribe; } set { if (worksDescribe != value) { worksDescribe = value; } } }
        /// <summary>
        /// 获取或设置作者
        /// </summary>
        public string Author { get { return author; } set { if (author != value) { author = value; } } }
        /// <summary>
        /// 获取或设置创作日期
        /// </summary>
        public DateTime CreationDate { get { return creationDate; } set { if (creationDate != value) { creationDate = value; } } }
        /// <summary>
        /// 获取或设置制作者
        /// </summary>
        public string Maker { get { return maker; } set { if (maker != value) { maker = value; } } }
        /// <summary>
        /// 获取或设置制作日期
        /// </summary>
        public DateTime MakeDate { get { return makeDate; } set { if (makeDate != value) { makeDate = value; } } }
        /// <summary>
        /// 获取或设置出版者
        /// </summary>
        public string Publisher { get { return publisher; } set { if (publisher != value) { publisher = value; } } }
        /// <summary>
        /// 获取或设置发布日期
        /// </summary>
        public DateTime PublishDate { get { return publishDate; } set { if (publishDate != value) { publishDate = value; } } }
        /// <summary>
        /// 获取或设置版权
        /// </summary>
        public string Copyright { get { return copyright; } set { if (copyright != value) { copyright = value; } } }
        /// <summary>
        /// 获取或设置语言
        /// </summary>
        public string Language { get { return language; } set { if (language != value) { language = value; } } }

        /// <summary>
        /// Default resolution. The setter copies its Width and Height into every scene in Sences,
        /// which is where each ESence gets its size.
        /// </summary>
        CustomEntity.Resolution resolution = new Resolution(480, 640);
        /// <summary>
        /// 获取或设置分辨率
        /// </summary>
        public Resolution Resolution { get { return resolution; } set { if (resolution != value) { resolution = value; foreach (ESence sence in Sences)
            {
                // Each scene's size follows the resolution, and ESence.Thumbnail uses that size
                // for its bitmap.
                sence .Width =resolution.Width;
                sence .Height =resolution.Height;
            }
            //项目被更改
            Global.OnProjectChanged();
        } } }


        /// <summary>
        /// 获取或设置是否使用加密技术
        /// </summary>
        public bool IsEncryption{get { return isEncryption; } set { if (isEncryption != value) { isEncryption = value; } }}
        /// <summary>
        /// 使用原创素材
        /// </summary>
        public bool IsOriginalComic { get { return isOriginalComic; } set { if (isOriginalComic != value) { isOriginalComic = value; } } }
        #region 属性


        #region 获取作品路径


        /// <summary>
        /// 获取项目的绝对临时文件夹
        /// </summary>
        public string ProjectTempPath
        {
            get
            {
                // The configuration is loaded from XML on every read, and the folder is created if
                // missing, so reading any temporary path property below writes to disk.
                string path = MMtoolsConfig.LoadFromXML().TempProjectPath;
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                return path;
            }

        }
        /// <summary>
        /// 获取保存临时文件绝对路径
        /// </summary>
        public string ProjectFileTempPath { get
        { return ProjectTempPath + @"\" + WorksName + ".mmtool"; }
        }
        /// <summary>
        /// 项目名称 ，修改这个属性应该修改项目名称
        /// </summary>
        public string ProjectName { get; set; }

        /// <summary>
        /// 项目位置
        /// </summary>
        public string ProjectLocation { get; set; }

        /// <summary>
        /// 获取项目路径，如果不存在路径则返回空
        /// </summary>
        public string ProjectPath
        {
            get
            {
                // Both parts are required. If either is missing the result is empty, and the
                // saved-tree paths built on it start with a backslash, such as \Sence or
                // \Demo.mmtool.
                if (string.IsNullOrEmpty(ProjectLocation) || string.IsNullOrEmpty(ProjectName))
                {
                    return string.Empty;
                }
                return ProjectLocation + @"\" + ProjectName;
            }
        }
        /// <summary>
        /// 保存文件绝对路径
        /// </summary>
        public string ProjectFilePath { get { return ProjectPath + @"\" + WorksName + ".mmtool"; } }
       #endregion

        #region 获取场景路径

        /// <summary>
        /// 获取场景临时绝对路径
        /// </summary>
        public string SenceTempDirectory
        {
            get
            {
                string path = ProjectTempPath + @"\Sence";

                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                return path;
            }
        }

        /// <summary>
        /// 获取场景绝对路径
        /// </summary>
        public string SenceDirectory
        {
            get
            {
                // Reading SenceDirectory, MaterialDirectory or AudioDirectory creates the folder
                // in the saved tree too, so just resolving a path creates directories.
                string path = ProjectPath + @"\Sence";

                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                return path;
            }
        }
        #endregion 

        #region 获取素材路径

        /// <summary>
        /// 获取素材临时绝对路径
        /// </summary>
        public string MaterialTempDirectory
        {
            get
            {
                string path = ProjectTempPath + @"\Material";

                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                return path;
            }

        }

        /// <summary>
        /// 获取素材绝对路径
        /// </summary>
        public string MaterialDirectory
        {
            get
            {
                string path = ProjectPath + @"\Material";

                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                return path;
            }
        }
        #endregion 

        #region 获取音频路径

        /// <summary>
        /// 获取音频临时绝对路径
        /// </summary>
        public string AudioTempDirectory
        {
            get
            {
                string path = ProjectTempPath + @"\Audio";

                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                return path;
            }

        }

        /// <summary>
        /// 获取音频绝对路径
        /// </summary>
        public string AudioDirectory
        {
            get
            {
                string path = ProjectPath + @"\Audio";
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                return path;
            }
        }
        #endregion 
        #endregion

        /// <summary>
        /// 场景集合
        /// </summary> 
        [Serializable]
        public class ESenceCollection : ItemCollection<EProject, ESence>
        {

            public ESenceCollection(EProject owner) : base(owner) { }

            public override int Add(ESence item)
            {
                // Scenes get the current count as ZIndex. No owner is set, because ESence holds no
                // project reference.
                item.ZIndex = base.Count;
                int index = base.Add(item);
                //项目被更改
                Global.OnProjectChanged();


                return index;
            }

       
            public override void Remove(ESence value)
            {
                // Remaining scenes are renumbered from 0, so ZIndex keeps matching list position.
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

            public override void Insert(int index, ESence value)
            {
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
        /// 场景的集合
        /// </summary>
        ESenceCollection sences;
        /// <summary>
        /// 场景的集合，保存名称编号和转场效果，bgm
        /// </summary>
        public ESenceCollection Sences
        {
            get { return sences; }

            // Replacing the whole collection raises one notification. The Resolution setter and
            // the walks below then use the new collection.
            set
            {
                if (sences != value)
                {
                    sences = value;

                    //项目被更改
                    Global.OnProjectChanged();
                }

            }
        }
         

        #region 属性值
 
        /// <summary>
        /// 获取或设置当前场景
        /// </summary>
        ESence currentSence;
        /// <summary>
        /// 获取或设置当前场景
        /// </summary>
        public ESence CurrentSence
        {
            get { return currentSence; }

            set
            {
                if (currentSence != value)
                {
                    currentSence = value;

                    //项目被更改
                    Global.OnProjectChanged();
                }

            }
        }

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
        #endregion

        /// <summary>
        /// Only the scene collection is created; CurrentSence and BackgroundMusic stay null until
        /// assigned.
        /// </summary>
        public EProject()
        {
            sences = new ESenceCollection(this);
        }

        /// <summary>
        /// 将所有内容复制到临时项目中
        /// </summary>
        public void ProjectMovetoTemp()
        {
            // Order is the scene image, then each material image, then that material's audio
            // files. Elements whose temporary copy already exists are skipped by their own
            // methods.
            foreach (ESence sence in Sences)
            {
                sence.ProjectMovetoTemp();
                foreach (EMaterial material in sence.Materials)
                {
                    material.ProjectMovetoTemp();
                    foreach (EAudio audio in material.Audios)
                    {
                        audio.ProjectMovetoTemp();
                    }
                }
            }

            // The saved .mmtool file is copied only if it exists, so a project never saved leaves
            // no project file in the temporary folder. Reading ProjectFileTempPath has already
            // created that folder.
            if (File.Exists(Global.Project.ProjectFilePath))
            {
                File.Copy(Global.Project.ProjectFilePath, Global.Project.ProjectFileTempPath, true);
            }
        }

        /// <summary>
        /// 将所有内容从临时项目中复制到正式项目中
        /// </summary>
        public void TempMovetoProject()
        {
            // Each element copies back only the files its shared registry lists, then drops them
            // from the registry.
            foreach (ESence sence in Sences)
            {
                sence.TempMovetoProject();
                foreach (EMaterial material in sence.Materials)
                {
                    material.TempMovetoProject();
                    foreach (EAudio audio in material.Audios)
                    {
                        audio.TempMovetoProject();
                    }
                }
            }

            if (File.Exists(Global.Project.ProjectFileTempPath))
            {
                // Unlike the subfolder properties, ProjectFilePath does not create its folder, so
                // the folder is made here before the copy.
                string dir = Path.GetDirectoryName(Global.Project.ProjectFilePath);
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                File.Copy(Global.Project.ProjectFileTempPath, Global.Project.ProjectFilePath, true);
            }
        }

        /// <summary>
        /// 重新加载每个管理器信息
        /// </summary>
        public void ReloadManagement()
        {
            // Calls LoadFromTemp on every scene, material and audio, so the three static
            // registries again hold their temporary paths.
            foreach (ESence sence in Sences)
            {
                sence.LoadFromTemp();
                foreach (EMaterial material in sence.Materials)
                {
                    material.LoadFromTemp();
                    foreach (EAudio audio in material.Audios)
                    {
                        audio.LoadFromTemp();
                    }
                }
            }
          
        }

        /// <summary>
        /// 从临时项目中获取信息
        /// </summary>
        /// <returns></returns>
        public static EProject LoadFromTemp()
        {
            string path = MMtoolsConfig.LoadFromXML().TempProjectPath;
            // Only files whose extension is exactly .mmtool, compared case-sensitively, are
            // considered. If several exist, the first one in Directory.GetFiles order is used.
            string filename = Directory.Exists(path) ? Directory.GetFiles(path).FirstOrDefault(d => Path.GetExtension(d) == ".mmtool") : null;
            if (string.IsNullOrEmpty(filename))
            {
                // Returns null when no temporary project exists, also when the folder is not
                // created yet.
                return null;
            }
            else
            {
                return EProject.LoadFromBinary(filename);
            }
      
        }

        /// <summary>
        /// 将配置信息保存到默认的临时路径下
        /// </summary>
        public void SaveAsTemp()
        {
            // Writes to Global.Project's temporary .mmtool path, the same path that
            // ProjectMovetoTemp, TempMovetoProject and the static LoadFromTemp use.
            this.SaveAsBinary(Global.Project.ProjectFileTempPath);
        }

        /// <summary>
        /// 将每个素材信息属性，保存到正式项目的路径下，并清空临时文件夹
        /// </summary>
        public void SaveAsProject()
        {
            // The temporary tree is deleted right after saving, so files that exist only there are
            // lost unless TempMovetoProject ran first.
            this.SaveAsBinary(Global.Project.ProjectFilePath);
            ClearTemp();
        }

        /// <summary>
        /// 清空临时文件
        /// </summary>
        public static void ClearTemp()
        {
            // Deletes the whole temporary folder, including the .mmtool file that LoadFromTemp
            // looks for. The static registries in ESence, EMaterial and EAudio are left as they
            // are.
            Common.Tools.DeleteFolder(Global.Project.ProjectTempPath);
        }
    }
}
