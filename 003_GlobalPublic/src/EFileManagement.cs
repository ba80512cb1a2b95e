using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace GlobalPublic
{
    /// <summary>
    /// 代表临时文件夹中一类文件的集合，记录被打开或更改过的文件
    /// </summary>
    public class EFileInfoCollection : IEnumerable<EFileInfo>
    {
        List<EFileInfo> infos = new List<EFileInfo>();

        /// <summary>
        /// 获取这类文件的临时文件夹
        /// </summary>
        Func<string> tempDirectory;

        public EFileInfoCollection(Func<string> tempDirectory)
        {
            this.tempDirectory = tempDirectory;
        }

        /// <summary>
        /// 把外部文件复制到临时文件夹并记录，返回临时路径；已在临时文件夹中的文件只记录
        /// </summary>
        public string Add(string path)
        {
            string directory = tempDirectory();
            string tempPath = directory + @"\" + Path.GetFileName(path);
            if (Path.GetFullPath(path) != Path.GetFullPath(tempPath))
            {
                //重名时换一个名称，以免覆盖其他文件
                for (int i = 1; File.Exists(tempPath); i++)
                {
                    tempPath = directory + @"\" + Path.GetFileNameWithoutExtension(path) + "(" + i + ")" + Path.GetExtension(path);
                }
                File.Copy(path, tempPath);
            }
            Load(tempPath);
            return tempPath;
        }

        /// <summary>
        /// 记录临时文件夹中的文件
        /// </summary>
        public void Load(string path)
        {
            Remove(path);
            infos.Add(new EFileInfo() { FilePath = path });
        }

        /// <summary>
        /// 移除文件记录
        /// </summary>
        public void Remove(string path)
        {
            infos.RemoveAll(f => f.FilePath == path);
        }

        /// <summary>
        /// 清空记录
        /// </summary>
        public void Clear()
        {
            infos.Clear();
        }

        public IEnumerator<EFileInfo> GetEnumerator()
        {
            return infos.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// 场景图像文件管理
    /// </summary>
    public class ESenceManagement
    {
        EFileInfoCollection imageInfos = new EFileInfoCollection(() => Global.Project.SenceTempDirectory);
        /// <summary>
        /// 获取场景图像集合
        /// </summary>
        public EFileInfoCollection ImageInfos
        {
            get { return imageInfos; }
        }
    }

    /// <summary>
    /// 素材图像文件管理
    /// </summary>
    public class EMaterialManagement
    {
        EFileInfoCollection imageInfos = new EFileInfoCollection(() => Global.Project.MaterialTempDirectory);
        /// <summary>
        /// 获取素材图像集合
        /// </summary>
        public EFileInfoCollection ImageInfos
        {
            get { return imageInfos; }
        }
    }

    /// <summary>
    /// 音频文件管理
    /// </summary>
    public class EAudioManagement
    {
        EFileInfoCollection audioInfos = new EFileInfoCollection(() => Global.Project.AudioTempDirectory);
        /// <summary>
        /// 获取音频集合
        /// </summary>
        public EFileInfoCollection AudioInfos
        {
            get { return audioInfos; }
        }
    }
}
