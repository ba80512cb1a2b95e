// Stand-in replacement of the ObjectPersistenceLib library, written for this project from its callers.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Xml.Serialization;
using Microsoft.Win32;
using Newtonsoft.Json;

namespace ObjectPersistenceLib
{
    /// <summary>
    /// 对象持久化：二进制文件、XML配置、注册表、JSON，以及与窗体控件的绑定
    /// </summary>
    [Serializable]
    public class ObjectPersistence<T> where T : ObjectPersistence<T>, new()
    {
        #region 二进制
        /// <summary>
        /// 以二进制格式保存到文件
        /// </summary>
        public void SaveAsBinary(string path)
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(dir);
            using (FileStream fs = File.Create(path))
            {
                new BinaryFormatter().Serialize(fs, this);
            }
        }

        /// <summary>
        /// 从二进制文件加载
        /// </summary>
        public static T LoadFromBinary(string path)
        {
            using (FileStream fs = File.OpenRead(path))
            {
                return (T)new BinaryFormatter().Deserialize(fs);
            }
        }
        #endregion

        #region XML配置
        /// <summary>
        /// 配置文件路径，以类型命名，保存在用户的应用数据文件夹下
        /// </summary>
        private static string XmlPath
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), typeof(T).FullName + ".xml");
            }
        }

        /// <summary>
        /// 加载保存的配置，没有保存过时返回新的默认值
        /// </summary>
        public static T LoadFromXML()
        {
            if (!File.Exists(XmlPath))
            {
                return new T();
            }
            using (FileStream fs = File.OpenRead(XmlPath))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(fs);
            }
        }

        /// <summary>
        /// 保存配置
        /// </summary>
        public void SaveAsXML()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(XmlPath));
            using (FileStream fs = File.Create(XmlPath))
            {
                new XmlSerializer(typeof(T)).Serialize(fs, this);
            }
        }
        #endregion

        #region 注册表
        /// <summary>
        /// 把公共属性的值保存到以类型命名的注册表项下
        /// </summary>
        public void SaveAsRegistry()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\" + typeof(T).Name))
            {
                foreach (PropertyInfo property in typeof(T).GetProperties().Where(p => p.CanRead && p.GetIndexParameters().Length == 0))
                {
                    object value = property.GetValue(this, null);
                    if (value != null)
                    {
                        key.SetValue(property.Name, value.ToString());
                    }
                }
            }
        }
        #endregion

        #region JSON
        /// <summary>
        /// 以JSON格式保存到文件
        /// </summary>
        public void SaveAsJson(string path)
        {
            File.WriteAllText(path, JsonConvert.SerializeObject(this, Formatting.Indented));
        }
        #endregion

        #region 控件绑定
        /// <summary>
        /// 把带绑定特性的属性值写入窗体中同名的控件
        /// </summary>
        public void ObjectToControls(Control container)
        {
            Bind(container, (property, control, controlProperty) => controlProperty.SetValue(control, property.GetValue(this, null), null));
        }

        /// <summary>
        /// 把窗体中控件的值读回带绑定特性的属性
        /// </summary>
        public void ControlsToObject(Control container)
        {
            Bind(container, (property, control, controlProperty) => property.SetValue(this, controlProperty.GetValue(control, null), null));
        }

        private void Bind(Control container, Action<PropertyInfo, Control, PropertyInfo> copy)
        {
            foreach (PropertyInfo property in typeof(T).GetProperties())
            {
                var attribute = (Control2PropertyAttibutes)Attribute.GetCustomAttribute(property, typeof(Control2PropertyAttibutes));
                if (attribute == null)
                {
                    continue;
                }
                Control control = container.Controls.Find(attribute.ControlName, true).FirstOrDefault(c => attribute.ControlType.IsInstanceOfType(c));
                if (control != null)
                {
                    copy(property, control, attribute.ControlType.GetProperty(attribute.PropertyName));
                }
            }
        }
        #endregion
    }
}
