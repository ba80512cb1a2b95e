using System.Collections.Generic;
using System.Windows.Forms;

namespace ModuleInterface
{
    /// <summary>
    /// 菜单插件，主窗体把它加到名为MenuParentName的菜单下
    /// </summary>
    public interface IMenuPlugin
    {
        /// <summary>
        /// 获取菜单中的次序
        /// </summary>
        int ZIndex { get; }
        string MenuName { get; }
        string MenuText { get; }
        Keys MenuShortcutKeys { get; }
        /// <summary>
        /// 获取父菜单的名称
        /// </summary>
        string MenuParentName { get; }
        List<ToolStripItem> ToolStripItems { get; }
        /// <summary>
        /// 获取是否在菜单项前显示分隔线
        /// </summary>
        bool IsShowSeparator { get; }
        List<IMenuPlugin> MenuSubitem { get; }
        void MenuClick(object sender);
        bool MenuVisible { get; }
        bool MenuEnable { get; }
        object MenuTag { get; set; }
    }

    /// <summary>
    /// 接收主窗体通知的插件
    /// </summary>
    public interface INoticePlugin
    {
        /// <summary>
        /// 插件加载后
        /// </summary>
        void Loaded();
        /// <summary>
        /// 项目新建或打开后
        /// </summary>
        void Initialize();
        /// <summary>
        /// 注册事件
        /// </summary>
        void RegisterEvents();
        void TriggerModuleEvent();
        /// <summary>
        /// 主窗体关闭时
        /// </summary>
        void MainClosing(FormClosingEventArgs e);
    }

    /// <summary>
    /// 资源包生成插件
    /// </summary>
    public interface IPackageGeneratePlugin
    {
        void ExportPackage(string exportPath);
        void ExportPackageWithoutProgress(string exportPath);
    }
}
