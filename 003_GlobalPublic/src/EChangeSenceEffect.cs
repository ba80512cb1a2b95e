using System;

namespace GlobalPublic
{
    /// <summary>
    /// 代表进入场景的转场效果
    /// </summary>
    [Serializable]
    public class EChangeSenceEffect
    {
        /// <summary>
        /// 获取或设置文字，显示的文字
        /// </summary>
        public string Text { get; set; }
    }
}
