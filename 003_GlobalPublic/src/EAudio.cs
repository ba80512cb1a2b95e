/*
 * Describes one audio clip attached to a material: its position in the material's audio list, its
 * start time, and a file kept under two folder roots. Only the file name is stored. AudioPath
 * resolves that name under the project's temporary audio folder, and AudioProjectPath resolves it
 * under the saved project's audio folder. ProjectMovetoTemp and TempMovetoProject copy the file
 * between the two. A static EAudioManagement records which temporary files take part in those
 * copies. The ZIndex, AudioPath and StartTime setters call Global.OnProjectChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.ComponentModel;
using ObjectPersistenceLib;

namespace GlobalPublic
{
    /// <summary>
    /// 代表音频信息的类
    /// </summary>
    [Serializable]
    public class EAudio:ObjectPersistence<EAudio>
    {
        /// <summary>
        /// 获取或设置Z序，Z越大越显得近，负数比0小
        /// </summary>
        int zIndex = 0;
        /// <summary>
        /// Assigned by the owning material's audio collection: Add gives the current count, and
        /// Remove or Insert renumber the items from 0.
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
        /// 获取这个音频所在的素材
        /// </summary>
        public EMaterial Material { get; set; }

        string audioTempPath = "";

        string audioName = string.Empty;

        //获取音频项目本地路径
        [Browsable(false)]
        private string AudioProjectPath
        {
            get
            {
                if (string.IsNullOrEmpty(audioName))
                {
                    return "";
                }
                return Global.Project.AudioDirectory + @"\" + audioName;
            }
        }
        #region 音频路径
        /// <summary>
        /// 获取或设置音频路径（绝对）
        /// </summary>
        public string AudioPath
        {
            get
            {
                if (string.IsNullOrEmpty(audioName))
                {
                    return "";
                }
                // Reading this needs Global.Project and creates the temporary audio folder if it
                // is missing.
                return Global.Project.AudioTempDirectory + @"\" + audioName;
            }
            set
            {
                // Only the file name of the path returned by AudioInfos.Add is kept, so AudioPath
                // reads back as that name under the temporary folder, not as the value assigned.
                // Unlike the other setters, this one raises the change notification on every
                // assignment.
                audioName = Path.GetFileName(audioManage.AudioInfos.Add(value));

                //项目被更改
                Global.OnProjectChanged();
            }
        }
        #endregion

        /// <summary>
        /// Static, so every EAudio instance shares one registry.
        /// </summary>
        private static EAudioManagement audioManage = new EAudioManagement();

        int startTime;
        /// <summary>
        /// 获取或设置开始与精灵的时间，以播放开始后计算，单位为毫秒
        /// </summary> 
        public int StartTime
        {
            get { return startTime; }
            set
            {
                if (startTime != value)
                {
                    startTime = value;
                    //项目被更改
                    Global.OnProjectChanged();
                }

            }
        }

        /// <summary>
        /// 将音频添加到临时文件中
        /// </summary> 
        public void ProjectMovetoTemp()
        {
            // An existing temporary copy is left alone and not registered again. Otherwise the
            // saved file is copied in and registered, so that TempMovetoProject later copies it
            // back.
            if (!File.Exists(AudioPath))
            {
                File.Copy(AudioProjectPath, AudioPath, true);
                audioManage.AudioInfos.Add(AudioPath);
            }
        }

        /// <summary>
        /// 将音频添加到正式项目中
        /// </summary>
        public void TempMovetoProject()
        {
            if (File.Exists(AudioPath))
            {
                // Only a path listed in the shared registry is copied back. Its entry is then
                // removed, so a second call copies nothing.
                if (audioManage.AudioInfos.OfType<EFileInfo>().Select(s => s.FilePath).Contains(AudioPath))
                {
                    File.Copy(AudioPath, AudioProjectPath, true);
                    audioManage.AudioInfos.Remove(AudioPath);
                }
            }
        }

        /// <summary>
        /// 清空临时集合
        /// </summary>
        internal void ClearTemp()
        {
            audioManage.AudioInfos.Clear();
        }

        /// <summary>
        /// 从临时文件夹重新加载
        /// </summary>
        internal void LoadFromTemp()
        {
            audioManage.AudioInfos.Load(AudioPath);
        }
    }
}
