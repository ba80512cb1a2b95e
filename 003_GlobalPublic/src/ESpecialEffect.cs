using System;

namespace GlobalPublic
{
    /// <summary>
    /// 代表进入场景的特效
    /// </summary> 
    [Serializable]
    public class ESpecialEffect
    {
        /// <summary>
        /// 获取或设置文字，显示的文字
        /// </summary>
        public string Text { get; set; }
    }
}
