using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using GlobalPublic;
using JSonEntity;
using MMPackageGenerateModule;
using ModuleCreator;
using Newtonsoft.Json;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The export plug-in: a project written as a .macf zip with bin.json and its media.
    /// </summary>
    public class PackageTests
    {
        [Fact]
        public void ExportWritesBinJsonWithRelativeNamesAndTheMedia()
        {
            string folder = TestHelper.NewFolder();
            EProject project = TestHelper.NewProject();
            ESence first = SenceCreator.Instance.CreateSence(TestHelper.NewImage(folder, "bg1.jpg", Color.Red));
            SenceCreator.Instance.CreateSence(TestHelper.NewImage(folder, "bg2.png", Color.Blue));
            EMaterial sprite = TestHelper.AddSprite(first, TestHelper.NewImage(folder, "a.png", Color.Green), new[] { 0, 1, 2, 255 }, new[] { 400, 3, 4, 255 });
            EAudio audio = new EAudio() { StartTime = 80 };
            audio.AudioPath = TestHelper.NewFile(folder, "sound.wav");
            sprite.Audios.Add(audio);
            project.BackgroundMusic = new BackgroundMusic() { AudioPath = TestHelper.NewFile(folder, "music.mp3") };
            MainCreator.Instance.SaveProject();

            string package = Path.Combine(folder, "out.macf");
            File.WriteAllText(package, "an older package");
            FmPackageCreatingprogress.Instance.ExportPackageWithoutProgress(package);

            using (ZipArchive zip = ZipFile.OpenRead(package))
            {
                Assert.Equal(new[] { "76810240/Audio_0_0_0.wav", "76810240/BackgroundMusic.mp3", "76810240/Frame_0_0.png", "76810240/Sence_0.jpg", "76810240/Sence_1.png", "bin.json" },
                    zip.Entries.Select(e => e.FullName.Replace('\\', '/')).OrderBy(n => n));
                Assert.Equal("sound.wav", new StreamReader(zip.GetEntry("76810240/Audio_0_0_0.wav").Open()).ReadToEnd());
                JSonFile file = JsonConvert.DeserializeObject<JSonFile>(new StreamReader(zip.GetEntry("bin.json").Open()).ReadToEnd());
                Assert.Equal(new[] { "Sence_0.jpg", "Sence_1.png" }, file.MSence.Select(s => s.BackPic));
                JSonFrame frame = file.MSence[0].MFrame.Single();
                Assert.Equal("Frame_0_0.png", frame.Pic);
                Assert.Equal(new[] { 0, 10 }, frame.Animate.Select(a => a.Stime));
                Assert.Equal("Audio_0_0_0.wav", frame.Audios.Single().AudioPath);
                Assert.Equal("作品", file.Fileheader.Name);
                Assert.Equal("作者", file.Fileheader.Author);
                Assert.Equal(2, file.Fileheader.SenceCount);
                Assert.Equal(640u, file.Fileheader.ScreenSize.Height);
                Assert.Equal("BackgroundMusic.mp3", file.Fileheader.Sound.FileName);
            }
        }

        [Fact]
        public void ExportOfAProjectWithNoScenesWritesAnEmptyPackage()
        {
            TestHelper.NewProject();
            string package = Path.Combine(TestHelper.NewFolder(), "empty.macf");
            FmPackageCreatingprogress.Instance.ExportPackageWithoutProgress(package);

            using (ZipArchive zip = ZipFile.OpenRead(package))
            {
                JSonFile file = JsonConvert.DeserializeObject<JSonFile>(new StreamReader(zip.GetEntry("bin.json").Open()).ReadToEnd());
                Assert.Empty(file.MSence);
                Assert.Equal(0, file.Fileheader.SenceCount);
            }
        }
    }
}
