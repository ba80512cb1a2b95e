/*
 * Keeps one identifier string. GetNewGUID replaces it with new System.Guid text and saves the
 * object with SaveAsRegistry.
 */
using System;
using ObjectPersistenceLib;

namespace GlobalPublic
{
    /// <summary>
    /// 代表一个全局的机器或实例想要的唯一标志。
    /// </summary>
    public class GlobalGUID:ObjectPersistence<GlobalGUID>
    {
        public void GetNewGUID()
        {
            GUID = System.Guid.NewGuid().ToString();
            base.SaveAsRegistry();
        }


        /// <summary>
        /// 获取或设置一个全局的唯一标志值。
        /// </summary>
        public string GUID { get; set; }
    }
}
