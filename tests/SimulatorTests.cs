using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DirectUI.Core;
using GlobalPublic;
using JSonEntity;
using MMSimulatorModule;
using ModuleCreator;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The simulator plug-in: the scene's JSON form and the frames the phone screen builds from it.
    /// </summary>
    public class SimulatorTests
    {
        /// <summary>
        /// A scene with a sprite moving from (0,100) at 0 ms to (100,200) at 400 ms, a sprite shown
        /// only between 120 ms and 240 ms whose first key has a tween, a hidden sprite and a sound.
        /// </summary>
        private static ESence NewScene(string folder)
        {
            TestHelper.NewProject();
            ESence sence = SenceCreator.Instance.CreateSence(TestHelper.NewImage(folder, "bg.png", Color.White, 480, 640));
            EMaterial moving = TestHelper.AddSprite(sence, TestHelper.NewImage(folder, "a.png", Color.Red), new[] { 0, 0, 100, 255 }, new[] { 400, 100, 200, 55 });
            EAudio audio = new EAudio() { StartTime = 80 };
            audio.AudioPath = TestHelper.NewFile(folder, "sound.wav");
            moving.Audios.Add(audio);
            EMaterial hidden = TestHelper.AddSprite(sence, TestHelper.NewImage(folder, "h.png", Color.Green), new[] { 0, 5, 5, 255 });
            hidden.Visible = false;
            EMaterial shown = TestHelper.AddSprite(sence, TestHelper.NewImage(folder, "b.png", Color.Blue), new[] { 120, 300, 300, 255 }, new[] { 240, 300, 0, 255 });
            EKeyFrame key = (EKeyFrame)shown.KeyFrames[0];
            key.TweenAnimation = new ETweenAnimation() { KeyFrame = key, StartTweenFrame = new ETweenFrame() { X = 200, Y = 400, Width = 10, Height = 10, Opacity = 255 } };
            return sence;
        }

        [Fact]
        public void SceneBecomesJsonInZOrderWithTweenStartsAndFullPaths()
        {
            string folder = TestHelper.NewFolder();
            JSonSence json = JSonSence.LoadFromESence(NewScene(folder));
            Assert.True(Path.IsPathRooted(json.BackPic) && File.Exists(json.BackPic));
            Assert.Equal(2, json.MFrame.Count);
            Assert.EndsWith("a.png", json.MFrame[0].Pic);
            Assert.Equal(new[] { 0, 10 }, json.MFrame[0].Animate.Select(a => a.Stime));
            Assert.Equal(80, json.MFrame[0].Audios.Single().Stime);
            Assert.True(File.Exists(json.MFrame[0].Audios.Single().AudioPath));
            JSonAnimate tweened = json.MFrame[1].Animate[0];
            Assert.Equal(new[] { 200, 400, 10, 10 }, new[] { tweened.X, tweened.Y, tweened.W, tweened.H });
            Assert.Equal(300, json.MFrame[1].Animate[1].X);
        }

        [Fact]
        public void ScreenBuildsInterpolatedFramesAndPlaysTheSounds()
        {
            string folder = TestHelper.NewFolder();
            ESence sence = NewScene(folder);
            Global.Project.BackgroundMusic = new BackgroundMusic() { AudioPath = TestHelper.NewFile(folder, "music.mp3") };
            StringWriter output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(TextWriter.Synchronized(output));
            try
            {
                MobileScreen screen = new MobileScreen();
                screen.LoadFromESence(sence);
                // 400 ms at 25 frames a second: 10 frames of 40 ms, one entry per visible sprite.
                Assert.True(SpinWait.SpinUntil(() => screen.Frames.Count == 10 && ((PPCFrame)screen.Frames[9]).Materials.Count == 2, 10000));
                PPCMaterial[] moving = screen.Frames.OfType<PPCFrame>().Select(f => f.Materials[0]).ToArray();
                // X and Y are the sprite's centre.
                Assert.Equal(new RectangleF(-24, 68, 48, 64), moving[0].Bounds);
                Assert.Equal(new RectangleF(26, 118, 48, 64), moving[5].Bounds);
                Assert.Equal(155f, moving[5].Opacity);
                Assert.Equal(100f, moving[9].X);
                PPCMaterial[] shown = screen.Frames.OfType<PPCFrame>().Select(f => f.Materials[1]).ToArray();
                Assert.Null(shown[2]);
                Assert.Equal(new RectangleF(195, 395, 10, 10), shown[3].Bounds);
                Assert.Equal(400 - 400 / 3.0, shown[4].Y, 3);
                Assert.Equal(0f, shown[6].Y);
                Assert.Null(shown[7]);
                Assert.True(SpinWait.SpinUntil(() => output.ToString().Contains("play: " + Path.GetFullPath(Global.Project.AudioTempDirectory)), 10000));
                Assert.Contains("play: " + Global.Project.BackgroundMusic.AudioPath, output.ToString());

                // A sprite picture gone from the temp folder fails the load: it is logged and no
                // half-built scene plays.
                File.Delete(((EMaterial)sence.Materials[0]).ImagePath);
                screen.Stop();
                screen.LoadFromESence(sence);
                Assert.True(SpinWait.SpinUntil(() => output.ToString().Contains("模拟器加载场景出错") && screen.Frames.Count == 0, 10000));
            }
            finally
            {
                Console.SetOut(console);
            }
        }
    
        [Fact]
        public void ReopenedWindowCountsNewScenesAndClosesForANewProject()
        {
            string folder = TestHelper.NewFolder();
            TestHelper.NewProject();
            SenceCreator.Instance.CreateSence(TestHelper.NewImage(folder, "a.png", Color.Red));
            FmMobileSimlutar closed = FmMobileSimlutar.Instance;
            closed.RegisterEvents();
            closed.MenuClick(null);
            closed.Close();
            closed.MenuClick(null);
            FmMobileSimlutar window = FmMobileSimlutar.Instance;
            Assert.NotSame(closed, window);
            BottomControlPanel panel = (BottomControlPanel)TestHelper.Field(window, "bottomControlPanel");
            Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return panel.Text == "1/1"; }, 10000));
            SenceCreator.Instance.CreateSence(TestHelper.NewImage(folder, "b.png", Color.Blue));
            Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return panel.Text == "1/2"; }, 10000));
            TestHelper.NewProject();
            Assert.False(window.Visible);
        }

        [Fact]
        public void PickingASceneFromTheMenuPlaysIt()
        {
            string folder = TestHelper.NewFolder();
            TestHelper.NewProject();
            ESence first = SenceCreator.Instance.CreateSence(TestHelper.NewImage(folder, "a.png", Color.Red));
            // A sprite centred at (0,100) covers x -24..24 of the scene.
            TestHelper.AddSprite(first, TestHelper.NewImage(folder, "s.png", Color.Lime), new[] { 0, 0, 100, 255 });
            SenceCreator.Instance.CreateSence(TestHelper.NewImage(folder, "b.png", Color.Blue));
            using (Form form = new Form())
            {
                MobileScreen screen = new MobileScreen() { Dock = DockStyle.Fill };
                form.Controls.Add(screen);
                form.Show();
                screen.GetMenu();
                DUIScrollableControl menu = (DUIScrollableControl)TestHelper.Field(screen, "menuDisplay");
                Assert.True(SpinWait.SpinUntil(() => menu.DUIControls.Count == 2 && !(bool)TestHelper.Field(screen, "isLoading"), 10000));
                Bitmap thumbnail = (Bitmap)((MenuSence)menu.DUIControls[0]).Image;
                Assert.Equal(Color.Lime.ToArgb(), thumbnail.GetPixel(5, 100).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), thumbnail.GetPixel(40, 100).ToArgb());
                // The second 50-pixel tile starts at x 60: hovering thickens its border, a press
                // released off it picks nothing, a release over it picks its scene.
                MenuSence tile = (MenuSence)menu.DUIControls[1];
                TestHelper.Mouse(screen, "OnMouseMove", 80, 20);
                Assert.Equal(5, tile.Border.BorderWidth);
                TestHelper.Mouse(screen, "OnMouseDown", 80, 20);
                TestHelper.Mouse(screen, "OnMouseUp", 80, 200);
                Assert.Equal(1, tile.Border.BorderWidth);
                Assert.True(menu.Visible);
                TestHelper.Mouse(screen, "OnMouseDown", 80, 20);
                TestHelper.Mouse(screen, "OnMouseUp", 80, 20);
                Assert.False(menu.Visible);
                Assert.Equal(1, screen.SenceIndex);
                Assert.True(SpinWait.SpinUntil(() => screen.Frames.Count == 1, 10000));
            }
        }
    }
}
