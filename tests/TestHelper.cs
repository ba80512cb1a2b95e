using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GlobalPublic;
using ModuleCreator;

namespace Tests
{
    /// <summary>
    /// Shared set-up: files in fresh folders, and a new project opened through MainCreator.
    /// </summary>
    static class TestHelper
    {
        public static string NewFolder()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "test-" + Guid.NewGuid().ToString("N"))).FullName;
        }

        public static string NewImage(string folder, string name, Color color, int width = 48, int height = 64)
        {
            string path = Path.Combine(folder, name);
            using (Bitmap bitmap = new Bitmap(width, height))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(color);
                bitmap.Save(path, ImageFormat.Png);
            }
            return path;
        }

        public static string NewFile(string folder, string name)
        {
            string path = Path.Combine(folder, name);
            File.WriteAllText(path, name);
            return path;
        }

        /// <summary>
        /// A new 480*640 project in a fresh folder, opened as the program opens it.
        /// </summary>
        public static EProject NewProject()
        {
            EProject project = new EProject() { WorksName = "作品", ProjectName = "Comic", ProjectLocation = NewFolder(), Author = "作者" };
            MainCreator.Instance.NewProject(project);
            return project;
        }

        /// <summary>
        /// A sprite with its image and key frames (start time in ms, x, y, opacity) in the scene.
        /// </summary>
        public static EMaterial AddSprite(ESence sence, string image, params int[][] keys)
        {
            EMaterial material = new EMaterial();
            material.ImagePath = image;
            sence.Materials.Add(material);
            foreach (int[] key in keys)
            {
                material.KeyFrames.Add(new EKeyFrame() { StartTime = key[0], X = key[1], Y = key[2], Opacity = key[3] });
            }
            return material;
        }

        /// <summary>
        /// Calls a non-public method, as the framework would.
        /// </summary>
        public static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .First(m => m.Name == method && m.GetParameters().Length == args.Length).Invoke(target, args);
        }

        /// <summary>
        /// Sends a left-button mouse event to a control at a point.
        /// </summary>
        public static void Mouse(Control control, string method, int x, int y)
        {
            Call(control, method, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
        }

        public static object Field(object target, string name)
        {
            return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }
    }
}
