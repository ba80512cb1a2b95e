/*
 * Pairs a file path with the value Common.Tools.GetFileMd5 returns for it. FileMD5 has no setter;
 * it is recomputed whenever FilePath is assigned, even when the path is unchanged.
 */
namespace GlobalPublic
{
    /// <summary>
    /// 代表文件的信息
    /// </summary>
    public class EFileInfo
    {
        string filePath = "";
        string fileMD5 = "";
        /// <summary>
        /// 获取或设置文件路径
        /// </summary>
        public string FilePath
        {
            get
            {
                return filePath;
            }
            set
            {
                filePath = value;
                fileMD5 =Common.Tools.GetFileMd5(value);
            }
        }

        /// <summary>
        /// 获取文件的流的哈希值
        /// </summary>
        public string FileMD5
        {
            get
            {
                return fileMD5;
            }
        }
    }
}
