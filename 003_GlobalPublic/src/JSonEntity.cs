using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GlobalPublic;
using ObjectPersistenceLib;

namespace JSonEntity
{
    /// <summary>
    /// 资源包的文件，保存为bin.json
    /// </summary>
    [Serializable]
    public class JSonFile : ObjectPersistence<JSonFile>
    {
        List<JSonSence> mSence = new List<JSonSence>();
        /// <summary>
        /// 获取场景集合
        /// </summary>
        public List<JSonSence> MSence
        {
            get { return mSence; }
        }

        /// <summary>
        /// 获取或设置文件头
        /// </summary>
        public JSonFileHeader Fileheader { get; set; }
    }

    /// <summary>
    /// 资源包的文件头
    /// </summary>
    [Serializable]
    public class JSonFileHeader
    {
        public string Name { get; set; }
        public string Author { get; set; }
        public string Maker { get; set; }
        public string Publisher { get; set; }
        public string CopyrightData { get; set; }
        public string Description { get; set; }
        public string KeyWord { get; set; }
        public string Language { get; set; }
        public string Chapter { get; set; }
        public string ChapterCount { get; set; }
        public string CreatData { get; set; }
        public string MakedData { get; set; }
        public string PublishData { get; set; }
        public byte IsLocked { get; set; }
        public byte MainVersion { get; set; }
        public byte ScenVersion { get; set; }
        public int MarkLength { get; set; }
        public int SenceCount { get; set; }
        public BaseSize ScreenSize { get; set; }
        /// <summary>
        /// 获取或设置背景音乐
        /// </summary>
        public JSonSound Sound { get; set; }
        /// <summary>
        /// 1为自动，0为点击
        /// </summary>
        public string ReservedF0 { get; set; }
        public string ReservedF1 { get; set; }
        public string ReservedF2 { get; set; }
        public string ReservedF3 { get; set; }
    }

    /// <summary>
    /// 屏幕大小
    /// </summary>
    [Serializable]
    public class BaseSize
    {
        public uint Width { get; set; }
        public uint Height { get; set; }
    }

    /// <summary>
    /// 背景音乐
    /// </summary>
    [Serializable]
    public class JSonSound
    {
        public string FileName { get; set; }
        public bool IsLoop { get; set; }
    }

    /// <summary>
    /// 场景
    /// </summary>
    [Serializable]
    public class JSonSence
    {
        /// <summary>
        /// 获取或设置背景图路径
        /// </summary>
        public string BackPic { get; set; }

        List<JSonFrame> mFrame = new List<JSonFrame>();
        /// <summary>
        /// 获取精灵集合，按Z序排列
        /// </summary>
        public List<JSonFrame> MFrame
        {
            get { return mFrame; }
        }

        /// <summary>
        /// 由场景生成，路径为完整路径
        /// </summary>
        public static JSonSence LoadFromESence(ESence sence)
        {
            JSonSence jsonSence = new JSonSence() { BackPic = FullPath(sence.ImagePath) };
            foreach (EMaterial material in sence.Materials.OfType<EMaterial>().Where(m => m.Visible).OrderBy(m => m.ZIndex))
            {
                JSonFrame frame = new JSonFrame() { Pic = FullPath(material.ImagePath) };
                foreach (EAudio audio in material.Audios)
                {
                    frame.Audios.Add(new JSonAudio() { AudioPath = FullPath(audio.AudioPath), Stime = audio.StartTime, Id = audio.ZIndex });
                }
                foreach (EKeyFrame keyFrame in material.KeyFrames)
                {
                    //有Tween动画时，从动画的开始帧取位置
                    ETweenFrame tweenFrame = keyFrame.TweenAnimation == null ? keyFrame : keyFrame.TweenAnimation.StartTweenFrame;
                    frame.Animate.Add(new JSonAnimate()
                    {
                        Id = keyFrame.ZIndex,
                        Stime = keyFrame.StartTime / 40,
                        X = tweenFrame.X,
                        Y = tweenFrame.Y,
                        W = tweenFrame.Width,
                        H = tweenFrame.Height,
                        Opacity = tweenFrame.Opacity
                    });
                }
                jsonSence.MFrame.Add(frame);
            }
            return jsonSence;
        }

        private static string FullPath(string path)
        {
            return string.IsNullOrEmpty(path) ? path : Path.GetFullPath(path);
        }
    }

    /// <summary>
    /// 精灵
    /// </summary>
    [Serializable]
    public class JSonFrame
    {
        /// <summary>
        /// 获取或设置精灵图像路径
        /// </summary>
        public string Pic { get; set; }

        List<JSonAudio> audios = new List<JSonAudio>();
        /// <summary>
        /// 获取音频集合
        /// </summary>
        public List<JSonAudio> Audios
        {
            get { return audios; }
        }

        List<JSonAnimate> animate = new List<JSonAnimate>();
        /// <summary>
        /// 获取关键帧集合
        /// </summary>
        public List<JSonAnimate> Animate
        {
            get { return animate; }
        }
    }

    /// <summary>
    /// 音频
    /// </summary>
    [Serializable]
    public class JSonAudio
    {
        public string AudioPath { get; set; }
        /// <summary>
        /// 开始时间，单位为毫秒
        /// </summary>
        public int Stime { get; set; }
        public int Id { get; set; }
    }

    /// <summary>
    /// 关键帧
    /// </summary>
    [Serializable]
    public class JSonAnimate
    {
        public int Id { get; set; }
        /// <summary>
        /// 开始时间，单位为40毫秒
        /// </summary>
        public int Stime { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        public int W { get; set; }
        public int H { get; set; }
        /// <summary>
        /// 不透明度，0到255
        /// </summary>
        public int Opacity { get; set; }
    }
}
