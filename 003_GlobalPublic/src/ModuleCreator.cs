using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GlobalPublic;
using ModuleInterface;

namespace ModuleCreator
{
    /// <summary>
    /// 菜单插件的加载器，从程序旁的*Module.dll中加载插件
    /// </summary>
    public static class MenuCreator
    {
        /// <summary>
        /// 每个插件类型的静态Instance属性
        /// </summary>
        static List<PropertyInfo> instanceProperties;

        /// <summary>
        /// 获取所有插件，每次从其静态Instance取得，所以关闭后重建的窗体也能取到
        /// </summary>
        public static List<IMenuPlugin> Plugins
        {
            get
            {
                if (instanceProperties == null)
                {
                    instanceProperties = Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*Module.dll")
                        .SelectMany(file => Assembly.LoadFrom(file).GetExportedTypes())
                        .Where(type => typeof(IMenuPlugin).IsAssignableFrom(type) && !type.IsAbstract)
                        .Select(type => type.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static))
                        .Where(property => property != null)
                        .ToList();
                }
                return instanceProperties.Select(property => property.GetValue(null, null)).OfType<IMenuPlugin>().ToList();
            }
        }

        /// <summary>
        /// 获取接收通知的插件
        /// </summary>
        public static List<INoticePlugin> NoticePlugins
        {
            get { return Plugins.OfType<INoticePlugin>().ToList(); }
        }

        /// <summary>
        /// 获取父菜单名称为parentName的插件，按ZIndex排序
        /// </summary>
        public static List<IMenuPlugin> GetMenusByParentName(string parentName)
        {
            return Plugins.Where(plugin => plugin.MenuParentName == parentName).OrderBy(plugin => plugin.ZIndex).ToList();
        }
    }

    /// <summary>
    /// 场景的新建、插入和删除
    /// </summary>
    public class SenceCreator
    {
        private static readonly SenceCreator instance = new SenceCreator();
        public static SenceCreator Instance
        {
            get { return instance; }
        }

        #region 事件
        public event Action<ESence> SenceCreated;
        public event Action<int, ESence> SenceInserted;
        public event Action<ESence> SenceDeleted;
        #endregion

        /// <summary>
        /// 以背景图新建场景，加到最后并设为当前场景
        /// </summary>
        public ESence CreateSence(string imagePath)
        {
            ESence sence = NewSence(imagePath);
            Global.Project.Sences.Add(sence);
            Global.Project.CurrentSence = sence;
            if (SenceCreated != null) SenceCreated(sence);
            return sence;
        }

        /// <summary>
        /// 以背景图新建场景，插入到当前场景之前并设为当前场景
        /// </summary>
        public ESence InsertSence(string imagePath)
        {
            ESence sence = NewSence(imagePath);
            int index = Math.Max(0, Global.Project.Sences.IndexOf(Global.Project.CurrentSence));
            Global.Project.Sences.Insert(index, sence);
            Global.Project.CurrentSence = sence;
            if (SenceInserted != null) SenceInserted(index, sence);
            return sence;
        }

        /// <summary>
        /// 删除当前场景，其后的场景成为当前场景
        /// </summary>
        public void DeleteSence()
        {
            ESence sence = Global.Project.CurrentSence;
            if (sence == null) return;
            int index = Global.Project.Sences.IndexOf(sence);
            Global.Project.Sences.Remove(sence);
            int count = Global.Project.Sences.Count;
            Global.Project.CurrentSence = count == 0 ? null : Global.Project.Sences[Math.Min(index, count - 1)];
            if (SenceDeleted != null) SenceDeleted(sence);
        }

        /// <summary>
        /// 场景大小与项目分辨率相同
        /// </summary>
        private ESence NewSence(string imagePath)
        {
            ESence sence = new ESence() { Width = Global.Project.Resolution.Width, Height = Global.Project.Resolution.Height };
            sence.ImagePath = imagePath;
            return sence;
        }
    }

    /// <summary>
    /// 项目的新建、打开、保存和关闭
    /// </summary>
    public class MainCreator
    {
        private static readonly MainCreator instance = new MainCreator();
        public static MainCreator Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// 项目被打开或保存状态改变时发生
        /// </summary>
        public event Action ProjectStateChanged;

        bool isChanged;
        /// <summary>
        /// 获取项目是否有未保存的更改
        /// </summary>
        public bool IsChanged
        {
            get { return isChanged; }
            private set
            {
                if (isChanged != value)
                {
                    isChanged = value;
                    if (ProjectStateChanged != null) ProjectStateChanged();
                }
            }
        }

        private MainCreator()
        {
            Global.ProjectChanged += () => { IsChanged = true; };
        }

        /// <summary>
        /// 把新建的项目设为当前项目，清空临时文件夹
        /// </summary>
        public void NewProject(EProject project)
        {
            Global.Project = project;
            EProject.ClearTemp();
            Loaded(true);
        }

        /// <summary>
        /// 打开项目文件，把项目的文件复制到清空后的临时文件夹中
        /// </summary>
        public void OpenProject(string path)
        {
            Global.Project = EProject.LoadFromBinary(path);
            EProject.ClearTemp();
            Global.Project.ProjectMovetoTemp();
            Loaded(false);
        }

        /// <summary>
        /// 恢复临时文件夹中的项目
        /// </summary>
        public void RecoverProject(EProject project)
        {
            Global.Project = project;
            project.ReloadManagement();
            Loaded(true);
        }

        /// <summary>
        /// 保存项目：先保存到临时文件夹，再复制到项目文件夹
        /// </summary>
        public void SaveProject()
        {
            Global.Project.SaveAsTemp();
            Global.Project.TempMovetoProject();
            IsChanged = false;
        }

        /// <summary>
        /// 关闭项目，清空临时文件夹
        /// </summary>
        public void CloseProject()
        {
            if (Global.Project != null)
            {
                EProject.ClearTemp();
            }
        }

        private void Loaded(bool changed)
        {
            MenuCreator.NoticePlugins.ForEach(plugin => plugin.Initialize());
            isChanged = changed;
            if (ProjectStateChanged != null) ProjectStateChanged();
        }
    }
}
