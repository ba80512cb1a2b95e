using System;

namespace GlobalPublic
{
    /// <summary>
    /// 全局对象
    /// </summary>
    public static class Global
    {
        /// <summary>
        /// 获取或设置当前打开的项目
        /// </summary>
        public static EProject Project { get; set; }

        /// <summary>
        /// 项目被更改时发生
        /// </summary>
        public static event Action ProjectChanged;

        /// <summary>
        /// 通知项目被更改
        /// </summary>
        public static void OnProjectChanged()
        {
            var handler = ProjectChanged;
            if (handler != null)
            {
                handler();
            }
        }
    }
}
