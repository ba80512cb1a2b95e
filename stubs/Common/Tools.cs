// Stand-in replacement of the Common library, written for this project from its callers.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;

namespace Common
{
    /// <summary>
    /// 公共工具方法
    /// </summary>
    public static class Tools
    {
        #region 图像
        /// <summary>
        /// 从文件复制一张图像，不锁定文件；路径为空或文件不存在时返回null
        /// </summary>
        public static Image CloneImage(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return null;
            }
            using (MemoryStream ms = new MemoryStream(File.ReadAllBytes(path)))
            using (Image image = Image.FromStream(ms))
            {
                return new Bitmap(image);
            }
        }

        /// <summary>
        /// 复制一张图像
        /// </summary>
        public static Image CloneImage(Image image)
        {
            return new Bitmap(image);
        }

        /// <summary>
        /// 以指定的不透明度(0到1)把图像绘制到矩形中
        /// </summary>
        public static void DrawImage(Graphics g, Image image, RectangleF rect, float opacity)
        {
            using (ImageAttributes attributes = new ImageAttributes())
            {
                attributes.SetColorMatrix(new ColorMatrix() { Matrix33 = opacity });
                g.DrawImage(image, Rectangle.Round(rect), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
            }
        }
        #endregion

        #region 文件
        /// <summary>
        /// 获取文件的MD5值，文件不存在时返回空串
        /// </summary>
        public static string GetFileMd5(string path)
        {
            if (!File.Exists(path))
            {
                return "";
            }
            using (MD5 md5 = MD5.Create())
            using (FileStream fs = File.OpenRead(path))
            {
                return BitConverter.ToString(md5.ComputeHash(fs)).Replace("-", "").ToLower();
            }
        }

        /// <summary>
        /// 删除文件夹及其内容
        /// </summary>
        public static void DeleteFolder(string path)
        {
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }
        }

        /// <summary>
        /// 把文件夹的内容压缩成zip文件，已有的文件被替换
        /// </summary>
        public static void dlZipDir(string folder, string zipFile)
        {
            if (File.Exists(zipFile))
            {
                File.Delete(zipFile);
            }
            ZipFile.CreateFromDirectory(Path.GetFullPath(folder), Path.GetFullPath(zipFile));
        }
        #endregion

        /// <summary>
        /// 深度复制一个可序列化的对象
        /// </summary>
        public static T DeepClone<T>(T obj)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(ms, obj);
                ms.Position = 0;
                return (T)formatter.Deserialize(ms);
            }
        }
    }
}
