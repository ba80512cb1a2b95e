/*
 * Holds a background music path and a loop flag. Both setters store the value and call
 * Global.OnProjectChanged only when the new value differs, so assigning the current value raises
 * no change notification.
 */
using System;

namespace GlobalPublic
{
    /// <summary>
    /// 代表背景音乐的信息
    /// </summary>
    [Serializable]
    public class BackgroundMusic
    {
        string audioPath = "";
        /// <summary>
        /// 获取背景音乐路径
        /// </summary>
        public string AudioPath
        {
            get { return audioPath; }
            set
            {
                if (audioPath != value)
                {
                    audioPath = value;
                    //项目被更改
                    Global.OnProjectChanged();
                }

            }
        }

        /// <summary>
        /// Looping is on for a newly created instance.
        /// </summary>
        bool isLoop = true;
        /// <summary>
        /// 获取是否循环.
        /// </summary>
        public bool IsLoop
        {
            get { return isLoop; }
            set
            {
                if (isLoop != value)
                {
                    isLoop = value;
                    //项目被更改
                    Global.OnProjectChanged();
                }

            }
        }
    }
}
