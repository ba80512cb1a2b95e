using System;
using System.IO;
using ObjectPersistenceLib;

namespace GlobalPublic
{
    /// <summary>
    /// 程序的配置信息
    /// </summary>
    [Serializable]
    public class MMtoolsConfig : ObjectPersistence<MMtoolsConfig>
    {
        /// <summary>
        /// 获取或设置临时项目文件夹，默认在系统临时文件夹下
        /// </summary>
        public string TempProjectPath { get; set; } = Path.Combine(Path.GetTempPath(), "MMtools");
    }
}
