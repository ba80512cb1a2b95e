using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GlobalPublic;
using ModuleCreator;
using ModuleInterface;

namespace MMtools {
    /// <summary>
    /// 主窗体：菜单、插件菜单和当前场景
    /// </summary>
    public class FmMain : Form {
        private MenuStrip menuStrip = new MenuStrip();
        private PictureBox pbxSence = new PictureBox() { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom, BackColor = Color.DimGray };
        private List<ToolStripMenuItem> pluginItems = new List<ToolStripMenuItem>();
        private const string imageFilter = "图像文件(*.png;*.jpg;*.bmp)|*.png;*.jpg;*.jpeg;*.bmp";

        public FmMain() {
            ClientSize = new Size(800, 600);
            StartPosition = FormStartPosition.CenterScreen;
            #region 菜单
            menuStrip.Items.Add(NewMenu("menuFile", "文件",
                NewItem("新建项目", Keys.None, NewProject),
                NewItem("打开项目", Keys.None, OpenProject),
                NewItem("保存项目", Keys.Control | Keys.S, SaveProject),
                new ToolStripSeparator(),
                NewItem("退出", Keys.None, Close)));
            ToolStripMenuItem menuSence = NewMenu("menuSence", "场景",
                NewItem("新建场景", Keys.None, () => ChooseImage(path => SenceCreator.Instance.CreateSence(path))),
                NewItem("插入场景", Keys.None, () => ChooseImage(path => SenceCreator.Instance.InsertSence(path))),
                NewItem("删除场景", Keys.None, () => SenceCreator.Instance.DeleteSence()));
            menuSence.DropDownOpening += (s, e) => {
                foreach (ToolStripItem item in menuSence.DropDownItems) {
                    item.Enabled = Global.Project != null;
                }
                menuSence.DropDownItems[2].Enabled = Global.Project != null && Global.Project.CurrentSence != null;
            };
            menuStrip.Items.Add(menuSence);
            menuStrip.Items.Add(NewMenu("menuWindow", "窗口"));
            menuStrip.Items.Add(NewMenu("menuExport", "导出"));
            menuStrip.Items.Add(NewMenu("menuHelp", "帮助",
                NewItem("快速入门", Keys.None, () => { using (FmQuickStart quickStart = new FmQuickStart()) { quickStart.ShowDialog(this); } })));
            #endregion
            Controls.Add(pbxSence);
            Controls.Add(menuStrip);
            MainMenuStrip = menuStrip;
            MainCreator.Instance.ProjectStateChanged += RefreshView;
            SenceCreator.Instance.SenceCreated += (sence) => { RefreshView(); };
            SenceCreator.Instance.SenceInserted += (index, sence) => { RefreshView(); };
            SenceCreator.Instance.SenceDeleted += (sence) => { RefreshView(); };
            RefreshView();
        }

        #region 菜单
        private ToolStripMenuItem NewMenu(string name, string text, params ToolStripItem[] items) {
            ToolStripMenuItem menu = new ToolStripMenuItem(text) { Name = name };
            menu.DropDownItems.AddRange(items);
            return menu;
        }

        private ToolStripMenuItem NewItem(string text, Keys keys, Action click) {
            ToolStripMenuItem item = new ToolStripMenuItem(text) { ShortcutKeys = keys };
            item.Click += (s, e) => { click(); };
            return item;
        }

        /// <summary>
        /// 把插件加到菜单下，其子菜单插件加到它的下面
        /// </summary>
        private void AddPluginMenus(ToolStripMenuItem parent, List<IMenuPlugin> plugins) {
            foreach (IMenuPlugin plugin in plugins ?? new List<IMenuPlugin>()) {
                if (plugin.IsShowSeparator) {
                    parent.DropDownItems.Add(new ToolStripSeparator());
                }
                ToolStripMenuItem item = new ToolStripMenuItem(plugin.MenuText) { Name = plugin.MenuName, ShortcutKeys = plugin.MenuShortcutKeys };
                string name = plugin.MenuName;
                //每次从插件的Instance取得，关闭后重建的窗体也能响应
                item.Click += (s, e) => { Plugin(name).MenuClick(s); };
                plugin.MenuTag = item;
                pluginItems.Add(item);
                parent.DropDownItems.Add(item);
                parent.DropDownOpening += (s, e) => { RefreshPluginMenu(item); };
                AddPluginMenus(item, plugin.MenuSubitem);
            }
        }

        private IMenuPlugin Plugin(string menuName) {
            return MenuCreator.Plugins.First(p => p.MenuName == menuName);
        }

        /// <summary>
        /// 插件菜单的显示和可用状态取决于打开的项目，打开菜单或按快捷键时重新读取
        /// </summary>
        private void RefreshPluginMenu(ToolStripMenuItem item) {
            IMenuPlugin plugin = Plugin(item.Name);
            item.Visible = plugin.MenuVisible;
            item.Enabled = plugin.MenuEnable;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
            pluginItems.ForEach(RefreshPluginMenu);
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion

        #region 项目
        private void NewProject() {
            using (FmNewProject dialog = new FmNewProject()) {
                if (dialog.ShowDialog(this) == DialogResult.OK) {
                    MainCreator.Instance.NewProject(dialog.Project);
                }
            }
        }

        private void OpenProject() {
            using (OpenFileDialog dialog = new OpenFileDialog() { Filter = "项目文件(*.mmtool)|*.mmtool" }) {
                if (dialog.ShowDialog(this) == DialogResult.OK) {
                    MainCreator.Instance.OpenProject(dialog.FileName);
                }
            }
        }

        private void SaveProject() {
            if (Global.Project != null) {
                MainCreator.Instance.SaveProject();
            }
        }

        private void ChooseImage(Action<string> create) {
            using (OpenFileDialog dialog = new OpenFileDialog() { Filter = imageFilter }) {
                if (dialog.ShowDialog(this) == DialogResult.OK) {
                    create(dialog.FileName);
                }
            }
        }

        /// <summary>
        /// 标题显示项目名称，未保存时加*；显示当前场景
        /// </summary>
        private void RefreshView() {
            Text = Global.Project == null ? "MMtools" : "MMtools - " + Global.Project.ProjectName + (MainCreator.Instance.IsChanged ? " *" : "");
            pbxSence.Image = Global.Project == null || Global.Project.CurrentSence == null ? null : Global.Project.CurrentSence.Thumbnail;
        }
        #endregion

        #region 窗体
        /// <summary>
        /// 加载插件，并提示恢复临时文件夹中的项目
        /// </summary>
        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
            foreach (ToolStripMenuItem menu in menuStrip.Items) {
                AddPluginMenus(menu, MenuCreator.GetMenusByParentName(menu.Name));
            }
            MenuCreator.NoticePlugins.ForEach(plugin => { plugin.RegisterEvents(); plugin.Loaded(); });
            EProject project = EProject.LoadFromTemp();
            if (project != null && MessageBox.Show(this, "临时文件夹中有未关闭的项目“" + project.ProjectName + "”，是否恢复？", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
                MainCreator.Instance.RecoverProject(project);
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e) {
            base.OnFormClosing(e);
            MenuCreator.NoticePlugins.ForEach(plugin => plugin.MainClosing(e));
            MainCreator.Instance.CloseProject();
        }
        #endregion
    }
}
