using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GlobalPublic;
using ModuleCreator;
using Microsoft.Win32;
using MMtools;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The program's own jobs: new project dialog, scenes, save and open, temp-folder recovery, plug-in menus.
    /// </summary>
    public class ProjectTests
    {
        [Fact]
        public void NewProjectDialogMakesTheProjectAndRemembersItsInputs()
        {
            using (FmNewProject dialog = new FmNewProject())
            {
                dialog.Show();
                dialog.Controls.Find("tbxProjectName", true)[0].Text = "Comic";
                dialog.Controls.Find("tbxAuthor", true)[0].Text = "张三";
                ((ComboBox)dialog.Controls.Find("cbbResolution", true)[0]).SelectedItem = "480*800";
                ((RadioButton)dialog.Controls.Find("rbtnOriginalComic", true)[0]).Checked = true;
                dialog.AcceptButton.PerformClick();
                Assert.Equal(DialogResult.OK, dialog.DialogResult);
                Assert.Equal("Comic", dialog.Project.ProjectName);
                Assert.Equal("张三", dialog.Project.Author);
                Assert.Equal(800, dialog.Project.Resolution.Height);
                Assert.True(dialog.Project.IsOriginalComic);
            }
            using (FmNewProject next = new FmNewProject())
            {
                Assert.Equal("张三", next.Controls.Find("tbxAuthor", true)[0].Text);
                Assert.Equal("480*800", ((ComboBox)next.Controls.Find("cbbResolution", true)[0]).SelectedItem);
                Assert.True(((RadioButton)next.Controls.Find("rbtnOriginalComic", true)[0]).Checked);
            }
        }

        [Fact]
        public void ScenesAreCreatedInsertedAndDeletedAroundTheCurrentOne()
        {
            EProject project = TestHelper.NewProject();
            string folder = TestHelper.NewFolder();
            string events = "";
            SenceCreator.Instance.SenceInserted += (index, s) => { events += "inserted " + index + ";"; };
            ESence first = SenceCreator.Instance.CreateSence(TestHelper.NewImage(folder, "a.png", Color.Red));
            ESence second = SenceCreator.Instance.CreateSence(TestHelper.NewImage(folder, "b.png", Color.Blue));
            Assert.Same(second, project.CurrentSence);
            Assert.Equal(new Size(480, 640), second.Size);

            ESence inserted = SenceCreator.Instance.InsertSence(Path.Combine(folder, "a.png"));
            Assert.Equal(new[] { first, inserted, second }, project.Sences.OfType<ESence>());
            Assert.Equal("inserted 1;", events);
            Assert.Equal(1, inserted.ZIndex);
            // The same outside file twice keeps both copies apart in the temp folder.
            Assert.NotEqual(first.ImagePath, inserted.ImagePath);
            Assert.True(File.Exists(inserted.ImagePath));

            SenceCreator.Instance.DeleteSence();
            Assert.Same(second, project.CurrentSence);
            SenceCreator.Instance.DeleteSence();
            Assert.Same(first, project.CurrentSence);
            Assert.Equal(0, first.ZIndex);
        }

        [Fact]
        public void SavedProjectOpensWithItsScenes()
        {
            EProject project = TestHelper.NewProject();
            string folder = TestHelper.NewFolder();
            SenceCreator.Instance.CreateSence(TestHelper.NewImage(folder, "a.png", Color.Red));
            SenceCreator.Instance.CreateSence(TestHelper.NewImage(folder, "b.png", Color.Blue));
            // A scene with no background picture has no file to copy, and opens all the same.
            project.Sences.Add(new ESence());
            Assert.True(MainCreator.Instance.IsChanged);
            MainCreator.Instance.SaveProject();
            Assert.False(MainCreator.Instance.IsChanged);
            Assert.True(File.Exists(Path.Combine(project.ProjectLocation, "Comic", "作品.mmtool")));
            Assert.True(File.Exists(Path.Combine(project.ProjectLocation, "Comic", "Sence", "b.png")));

            MainCreator.Instance.CloseProject();
            MainCreator.Instance.OpenProject(Path.Combine(project.ProjectLocation, "Comic", "作品.mmtool"));
            Assert.NotSame(project, Global.Project);
            Assert.Equal(3, Global.Project.Sences.Count);
            Assert.Equal(480, Global.Project.Resolution.Width);
            ESence opened = (ESence)Global.Project.Sences[1];
            Assert.Equal(Color.Blue.ToArgb(), ((Bitmap)opened.Image).GetPixel(1, 1).ToArgb());
        }

        [Fact]
        public void ProjectLeftInTheTempFolderIsRecovered()
        {
            EProject project = TestHelper.NewProject();
            SenceCreator.Instance.CreateSence(TestHelper.NewImage(TestHelper.NewFolder(), "a.png", Color.Red));
            project.SaveAsTemp();

            EProject recovered = EProject.LoadFromTemp();
            MainCreator.Instance.RecoverProject(recovered);
            Assert.True(MainCreator.Instance.IsChanged);
            MainCreator.Instance.SaveProject();
            // The recovered scene file is still known as changed, so the save copies it.
            Assert.True(File.Exists(Path.Combine(project.ProjectLocation, "Comic", "Sence", "a.png")));
        }

        [Fact]
        public void MainWindowHangsThePlugInsUnderTheirMenus()
        {
            Common.Tools.DeleteFolder(MMtoolsConfig.LoadFromXML().TempProjectPath);
            Global.Project = null;
            using (FmMain main = new FmMain())
            {
                main.Show();
                MenuStrip menu = main.MainMenuStrip;
                ToolStripMenuItem simulator = (ToolStripMenuItem)((ToolStripMenuItem)menu.Items["menuWindow"]).DropDownItems["menuSimlutar"];
                Assert.Equal(Keys.F6, simulator.ShortcutKeys);
                Assert.Equal("资源包(S)", ((ToolStripMenuItem)menu.Items["menuExport"]).DropDownItems["menuPackageGenerate"].Text);

                TestHelper.Call(main, "ProcessCmdKey", new Message(), Keys.A);
                Assert.False(simulator.Enabled);
                TestHelper.NewProject();
                Assert.Equal("MMtools - Comic *", main.Text);
                SenceCreator.Instance.CreateSence(TestHelper.NewImage(TestHelper.NewFolder(), "a.png", Color.Red));
                TestHelper.Call(main, "ProcessCmdKey", new Message(), Keys.A);
                Assert.True(simulator.Enabled);
                main.Close();
            }
        }

        [Fact]
        public void NewGuidIsStoredInTheRegistry()
        {
            GlobalGUID guid = new GlobalGUID();
            guid.GetNewGUID();
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\GlobalGUID"))
            {
                Assert.Equal(guid.GUID, key.GetValue("GUID"));
            }
        }
    }
}
