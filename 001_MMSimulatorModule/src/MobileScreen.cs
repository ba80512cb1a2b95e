/*
 * Plays a project's scenes as a timed frame animation on a phone-sized canvas, and can show a grid
 * of scene thumbnails instead. LoadFromESence builds frames on a worker thread. Each time slot
 * gets a PPCFrame sharing the scene background, and each sprite adds one material or null per
 * slot, interpolated between its keyframes; sound clips go into Audios. When loading ends, the
 * completion callback resets the frame index and starts playTimer if any frames exist. Each tick
 * starts the background music once, plays clips whose start time has come, repaints and advances
 * the index until the last frame, where playback stops. OnPaint draws a progress bar while
 * isLoading is set, the menu when it is visible, and otherwise the current frame scaled by
 * 320/480.
 */
using GlobalPublic;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using DirectUI.Core;

namespace MMSimulatorModule
{
    public class MobileScreen : DUINativeControl
    {
        #region 触发每页切换事件
        /// <summary>
        /// Carries a 1-based scene number, senceIndex + 1. The callers here post it through
        /// synchronizationContext, so handlers run on the thread that created the control.
        /// </summary>
        public event Action<int> SelectIndexChanged;
        /// <summary>
        /// 每页切换
        /// </summary>
        protected virtual void OnSelectIndexChanged(int index)
        {
            if (SelectIndexChanged != null)
            {
                SelectIndexChanged(index);
            }
        }
        #endregion
        #region 视频
        public class PPCFrameCollection : GlobalPublic.ItemCollection<MobileScreen, PPCFrame>
        {
            public PPCFrameCollection(MobileScreen owner)
                : base(owner)
            {
            }
        }
        public class PPCAudioCollection : GlobalPublic.ItemCollection<MobileScreen, PPCAudio>
        {
            public PPCAudioCollection(MobileScreen owner)
                : base(owner)
            {
            }
        }
        PPCFrameCollection frames;
        public PPCFrameCollection Frames
        {
            get { return frames; }
        }
        PPCAudioCollection audios;
        public PPCAudioCollection Audios
        {
            get { return audios; }
        }
        /// <summary>
        /// 帧数
        /// </summary>
        public int FPS
        {
            get
            {
                // Integer division: the default 40 ms interval reads back as 25. FPS 30 sets
                // Interval 33 and also reads back as 30.
                return 1000 / (int)playTimer.Interval;
            }
            set
            {
                // The value must be positive and at most 1000. Zero divides by zero, and above
                // 1000 the interval becomes 0, which System.Timers.Timer rejects.
                playTimer.Interval = 1000 / value;
            }
        }
        /// <summary>
        /// 声音查询计数器
        /// </summary>
        System.Timers.Timer playTimer = new System.Timers.Timer()
        {
            Interval = 40
        };
        /// <summary>
        /// 背景音乐已播放
        /// </summary>
        bool isMusicPlayed = false;
        /// <summary>
        /// 获取当前页
        /// </summary>
        private PPCFrame CurrentFrame
        {
            get
            {
                // Null when the index is past the list, for example before the first load or after
                // Clear or a failed load empties Frames; OnPaint then draws only nothing.
                if (frames.Count > playFrameIndex)
                {
                    return frames[playFrameIndex];
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// 当前播放开始帧
        /// </summary>
        int playFrameIndex = 0;
        /// <summary>
        /// 当前播放开始帧
        /// </summary>
        public int PlayFrameIndex
        {
            get
            {
                return playFrameIndex;
            }
            set
            {
                // Not range-checked; an index past the end makes CurrentFrame null rather than
                // throwing.
                playFrameIndex = value;
                Invalidate();
            }
        }
        /// <summary>
        /// 场景帧总数
        /// </summary>
        public int PlayFrameCount
        {
            get
            {
                return frames.Count;
            }
        }
        /// <summary>
        /// 背景音乐
        /// </summary>
        private PPCAudio BackgroundMusic
        {
            get;
            set;
        }
        /// <summary>
        /// 背景声音
        /// </summary>
        private PPCAudio GlobalMusic
        {
            get;
            set;
        }
        /// <summary>
        /// 当前播放场景下标
        /// </summary>
        int senceIndex = -1;
        /// <summary>
        /// 当前播放场景
        /// </summary>
        public int SenceIndex
        {
            get
            {
                return senceIndex;
            }
            set
            {
                // Values outside Global.Project.Sences are ignored. A change is also refused while
                // a scene is playing, so callers must Stop first.
                if (value >= 0 && value <= Global.Project.Sences.Count - 1)
                {
                    if (isPlaying) return;
                    senceIndex = value;
                    // Play only starts an asynchronous load, so the event is posted before the
                    // scene's frames exist.
                    this.Play(Global.Project.Sences[senceIndex]);
                    synchronizationContext.Post((obj) =>
                    {
                        OnSelectIndexChanged(senceIndex + 1);
                    }, null);
                }
            }
        }
        private ESence Sence
        {
            set
            {
                // Null is ignored. A scene not in the project gives IndexOf -1, which SenceIndex
                // rejects.
                if (value != null)
                {
                    SenceIndex = Global.Project.Sences.IndexOf(value);
                }
            }
        }
        #endregion
        /// <summary>
        /// 目录显示
        /// </summary>
        DUIScrollableControl menuDisplay = new DUIScrollableControl()
        {
            Visible = false,
            Dock = DockStyle.Fill,
            BackColor = Color.Black
        };
        /// <summary>
        /// Gap in pixels between menu tiles and at the edges. senceSize starts at 50x50 and is
        /// recomputed by Load.
        /// </summary>
        int space = 5;
        Size senceSize = new Size(50, 50);
        /// <summary>
        /// 加载文字
        /// </summary>
        private string loadingMsg = "";
        /// <summary>
        /// 唯一同步锁
        /// </summary>
        SynchronizationContext synchronizationContext;
        /// <summary>
        /// 线程加载锁
        /// </summary>
        bool isLoading;
        /// <summary>
        /// 线程运行锁
        /// </summary>
        bool isPlaying;
        /// <summary>
        /// 未加载的位图数量
        /// </summary>
        int currentLoadCount = 0;
        /// <summary>
        /// 总共需加载的位图数量
        /// </summary>
        int totalLoadCount = 0;
        public MobileScreen()
        {
            // Captured once, so the control must be built on a thread that has a context, such as
            // the WinForms UI thread. Otherwise every later Post call here has no target.
            synchronizationContext = SynchronizationContext.Current;
            menuDisplay.VerticalScroll.Thickness = 5;
            // The menu is a hidden child that fills the screen until GetMenu shows it.
            DUIControls.Add(menuDisplay);
            this.frames = new PPCFrameCollection(this);
            this.audios = new PPCAudioCollection(this);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.Opaque, false);
            // Elapsed fires on a thread-pool thread every Interval milliseconds, and this handler
            // alone advances playback.
            playTimer.Elapsed += (s, e) =>
                {
                    // isMusicPlayed makes the background music start only once per run; the
                    // parameterless Play resets it.
                    if (BackgroundMusic != null && !isMusicPlayed)
                    {
                        isMusicPlayed = true;
                        BackgroundMusic.Play();
                    }
                    #region 声音播放
                    // Elapsed time derived from the frame index, for example frame 50 at 40 ms
                    // gives 2000. Clips whose StartTime is at or below this and that are not yet
                    // played start now; PPCAudio.Play marks them so each starts once per load.
                    int playTime = (int)(PlayFrameIndex * playTimer.Interval);
                    var list = Audios.OfType<PPCAudio>().Where((a) =>
                    {
                        return a.StartTime <= playTime && !a.IsPlayed;
                    }).ToList();
                    list.ForEach((a) =>
                    {
                        a.Play();
                    });
                    #endregion
                    #region 帧循环
                    // On the last frame the timer stops instead of advancing, so that frame stays
                    // on screen. A one-frame scene stops on its first tick.
                    if (PlayFrameIndex < PlayFrameCount)
                    {
                        this.Invalidate();
                        if (PlayFrameIndex < PlayFrameCount - 1)
                        {
                            PlayFrameIndex++;
                        }
                        else
                        {
                            // Stop also stops every clip in Audios and clears isPlaying.
                            this.Stop();
                            if (BackgroundMusic != null)
                            {
                                BackgroundMusic.Stop();
                            }
                            isPlaying = false;
                        }
                    }
                    #endregion
                };
        }
        /// <summary>
        /// 加载
        /// </summary>
        public void Load()
        {
            // Assigning Sence selects the project's current scene through SenceIndex, which starts
            // loading it.
            Sence = Global.Project.CurrentSence;
            // Fits as many side-plus-space columns as the menu width allows, keeping the divisor
            // at least 1. With width 325 and 50-pixel tiles, 320 / 55 = 5 columns, so side = 320 /
            // 5 - 5 = 59.
            var tileSide = (menuDisplay.ClientSize.Width - space) / (((menuDisplay.ClientSize.Width - space) / (senceSize.Width + space) == 0) ? 1 : ((menuDisplay.ClientSize.Width - space) / (senceSize.Width + space))) - space;
            senceSize = new Size(tileSide, tileSide);
        }
        /// <summary>
        /// 播放
        /// </summary>
        public void Play()
        {
            // Ignored while playing; otherwise re-arms the background music and reloads the
            // selected scene. senceIndex starts at -1, so a scene must be chosen through
            // SenceIndex or Load first.
            if (isPlaying) return;
            isMusicPlayed = false;
            this.Play(Global.Project.Sences[senceIndex]);
            synchronizationContext.Post((obj) =>
            {
                OnSelectIndexChanged(senceIndex + 1);
            }, null);
        }
        /// <summary>
        /// 场景播放
        /// </summary>
        /// <param name="sence"></param>
        public void Play(ESence sence)
        {
            // A load already in progress wins; this call is dropped, not queued.
            if (isLoading) return;
            LoadFromESence(sence);
        }
        /// <summary>
        /// 暂停
        /// </summary>
        public void Pause()
        {
            // Unlike Stop, this leaves isPlaying true and keeps the frame index and each clip's
            // IsPlayed flag, so Play and SenceIndex changes stay refused after a pause.
            Audios.OfType<PPCAudio>().ToList().ForEach((a) =>
            {
                a.Pause();
            });
            playTimer.Stop();
            if (BackgroundMusic != null)
            {
                BackgroundMusic.Stop();
            }
        }
        /// <summary>
        /// 停止
        /// </summary>
        public void Stop()
        {
            Audios.OfType<PPCAudio>().ToList().ForEach((a) =>
            {
                a.Stop();
            });
            playTimer.Stop();
            if (BackgroundMusic != null)
            {
                BackgroundMusic.Stop();
            }
            isPlaying = false;
        }
        /// <summary>
        /// 加载场景 in
        /// </summary>
        /// <param name="sence"></param>
        public void LoadFromESence(ESence sence)
        {
            // Set on the calling thread before the worker starts. OnPaint shows the progress bar
            // at once, and Play and GetMenu refuse to start meanwhile.
            isLoading = true;
            totalLoadCount = 0;
            currentLoadCount = 0;
            loadingMsg = "初始化数据";
            this.Invalidate();
            Action load = () =>
            {
                // Set first because oneFrameLength below is computed from the new interval.
                FPS = sence.FPS;
                if (Global.Project.BackgroundMusic != null)
                {
                    // A fresh player is made on each load. If the project has no music, the
                    // previous BackgroundMusic object is kept.
                    BackgroundMusic = new PPCAudio()
                    {
                        AudioPath = Global.Project.BackgroundMusic.AudioPath
                    };
                }
                var jsonSence = JSonEntity.JSonSence.LoadFromESence(sence);
                // Keyframe times are compared as Stime * multiple against frame times in
                // milliseconds (i * oneFrameLength).
                const int multiple = 40;
                // The previous scene's frames and clips are discarded, not merged.
                Frames.Clear();
                audios.Clear();
                #region 底图
                synchronizationContext.Post((obj) =>
                {
                    this.Invalidate();
                }, null);
                // The background picture is shared by reference between all frames of the scene;
                // the file's own image is released once copied.
                Image bitmap;
                using (Image original = Image.FromFile(jsonSence.BackPic))
                {
                    bitmap = Common.Tools.CloneImage(original);
                }
                #endregion
                #region 底图
                // A scene with no sprites becomes one still frame and returns early. The
                // completion callback still starts the timer, which stops after one tick.
                if (jsonSence.MFrame.Count == 0)
                {
                    PPCFrame ppcframe = new PPCFrame()
                    {
                        BackgroundImage = bitmap
                    };
                    Frames.Add(ppcframe);
                    isLoading = false;
                    synchronizationContext.Post((obj) =>
                    {
                        this.Invalidate();
                    }, null);
                    return;
                }
                #endregion
                #region 帧数量
                // Scene length is its latest keyframe time; sprites without keyframes count as 0.
                // Max needs a non-empty MFrame, which the branch above guarantees.
                float maxLength = jsonSence.MFrame.OfType<JSonEntity.JSonFrame>().Max(f => f.Animate.Count == 0 ? 0 : f.Animate.OfType<JSonEntity.JSonAnimate>().Max(a => a.Stime * multiple));
                double oneFrameLength = 1000 / FPS;
                double currentLength = 0;
                // Frames needed to cover maxLength, rounded up and at least 1. At 40 ms per frame,
                // a last keyframe at Stime 10 (400 ms) gives 10 frames, and 410 ms would give 11.
                var totalFrameCount = Math.Max(1, (int)(maxLength / oneFrameLength) + (maxLength % oneFrameLength == 0 ? 0 : 1));
                // Progress total is one material slot per frame per sprite, and each slot filled
                // below adds one to currentLoadCount.
                totalLoadCount = totalFrameCount * jsonSence.MFrame.Count;
                synchronizationContext.Post((obj) =>
                {
                    this.Invalidate();
                }, null);
                #endregion
                #region 帧制作
                // Every frame references the same background bitmap instance.
                for (int i = 0; i < totalFrameCount; i++)
                {
                    PPCFrame ppcframe = new PPCFrame();
                    ppcframe.BackgroundImage = bitmap;
                    Frames.Add(ppcframe);
                }
                #region 精灵制作
                jsonSence.MFrame.OfType<JSonEntity.JSonFrame>().ToList().ForEach(frame =>
                {
                    #region 声音制作
                    // Clips from all sprites go into one list. StartTime takes Stime as it is,
                    // without the multiple, and ZIndex takes the clip's Id.
                    frame.Audios.OfType<JSonEntity.JSonAudio>().ToList().ForEach((a) =>
                    {
                        Audios.Add(new PPCAudio()
                        {
                            AudioPath = a.AudioPath,
                            StartTime = a.Stime,
                            ZIndex = a.Id
                        });
                    });
                    #endregion
                    currentLength = 0;
                    Image spriteImage;
                    // Each sprite's picture is loaded once and shared by all of its materials.
                    using (Image original = Image.FromFile(frame.Pic))
                    {
                        spriteImage = Common.Tools.CloneImage(original);
                    }
                    // The nearest-keyframe searches below go by this Id order, so they find the
                    // right neighbours only when Ids rise with Stime.
                    List<JSonEntity.JSonAnimate> list = frame.Animate.OfType<JSonEntity.JSonAnimate>().OrderBy(s => s.Id).ToList();
                    // Every frame gets exactly one entry per sprite, a material or null, so
                    // Materials index k refers to the same sprite in every frame.
                    for (int i = 0; i < totalFrameCount; i++)
                    {
                        currentLength = i * oneFrameLength;
                        if (list.Count >= 2)
                        {
                            // A frame that falls exactly on a keyframe uses that keyframe's
                            // values; with duplicate times, LastOrDefault takes the later entry in
                            // list order.
                            var anime = list.LastOrDefault(a => a.Stime * multiple == currentLength);
                            if (anime != null)
                            {
                                PPCMaterial material = new PPCMaterial();
                                material.X = anime.X;
                                material.Y = anime.Y;
                                material.Width = anime.W;
                                material.Height = anime.H;
                                material.Opacity = anime.Opacity;
                                material.Image = spriteImage;
                                this.Frames[i].Materials.Add(material);
                                this.currentLoadCount++;
                                synchronizationContext.Post((obj) =>
                                {
                                    this.Invalidate();
                                }, null);
                            }
                            else
                            {
                                JSonEntity.JSonAnimate fromAnime = list.LastOrDefault(a => a.Stime * multiple < currentLength);
                                // Before the sprite's first keyframe it is hidden by a null entry.
                                if (fromAnime == null)
                                {
                                    this.Frames[i].Materials.Add(null);
                                    this.currentLoadCount++;
                                    synchronizationContext.Post((obj) =>
                                    {
                                        this.Invalidate();
                                    }, null);
                                }
                                else
                                {
                                    JSonEntity.JSonAnimate toAnime = list.FirstOrDefault(a => a.Stime * multiple > currentLength);
                                    // After the last keyframe the sprite is hidden as well.
                                    if (toAnime == null)
                                    {
                                        this.Frames[i].Materials.Add(null);
                                        this.currentLoadCount++;
                                        synchronizationContext.Post((obj) =>
                                        {
                                            this.Invalidate();
                                        }, null);
                                    }
                                    else
                                    {
                                        PPCMaterial material = new PPCMaterial();
                                        // On the final frame the sprite snaps to the last keyframe
                                        // in list order. Frame times stop short of the scene end:
                                        // in the 400 ms example the last frame is at 360 ms, so
                                        // the end pose would otherwise never be shown.
                                        if (i == totalFrameCount - 1)
                                        {
                                            var lastAnime = list[list.Count - 1];
                                            material.X = lastAnime.X;
                                            material.Y = lastAnime.Y;
                                            material.Width = lastAnime.W;
                                            material.Height = lastAnime.H;
                                            material.Opacity = lastAnime.Opacity;
                                            material.Image = spriteImage;
                                            this.Frames[i].Materials.Add(material);
                                            this.currentLoadCount++;
                                            synchronizationContext.Post((obj) =>
                                            {
                                                this.Invalidate();
                                            }, null);
                                        }
                                        else
                                        {
                                            // Linear interpolation. Between keyframes at 0 and 400
                                            // ms, the frame at 160 ms gives proportion 0.4, so X
                                            // going from 10 to 60 becomes 30.
                                            double proportion = (currentLength - fromAnime.Stime * multiple) / (toAnime.Stime * multiple - fromAnime.Stime * multiple);
                                            material.X = (float)(fromAnime.X + proportion * (toAnime.X - fromAnime.X));
                                            material.Y = (float)(fromAnime.Y + proportion * (toAnime.Y - fromAnime.Y));
                                            material.Width = (float)(fromAnime.W + proportion * (toAnime.W - fromAnime.W));
                                            material.Height = (float)(fromAnime.H + proportion * (toAnime.H - fromAnime.H));
                                            material.Opacity = (float)(fromAnime.Opacity + proportion * (toAnime.Opacity - fromAnime.Opacity));
                                            material.Image = spriteImage;
                                            this.Frames[i].Materials.Add(material);
                                            this.currentLoadCount++;
                                            synchronizationContext.Post((obj) =>
                                            {
                                                this.Invalidate();
                                            }, null);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // With one keyframe, the sprite shows those values from that time to
                            // the end of the scene. With none, it is null in every frame.
                            var a = list.FirstOrDefault();
                            if (a != null && a.Stime * multiple <= currentLength)
                            {
                                PPCMaterial material = new PPCMaterial();
                                material.X = a.X;
                                material.Y = a.Y;
                                material.Width = a.W;
                                material.Height = a.H;
                                material.Opacity = a.Opacity;
                                material.Image = spriteImage;
                                this.Frames[i].Materials.Add(material);
                                this.currentLoadCount++;
                                synchronizationContext.Post((obj) =>
                                {
                                    this.Invalidate();
                                }, null);
                            }
                            else
                            {
                                this.Frames[i].Materials.Add(null);
                                this.currentLoadCount++;
                                synchronizationContext.Post((obj) =>
                                {
                                    this.Invalidate();
                                }, null);
                            }
                        }
                    }
                });
                #endregion
                #endregion
            };
            // The body runs on a thread-pool thread through the delegate's asynchronous
            // BeginInvoke, and this method returns at once.
            load.BeginInvoke((iar) =>
            {
                // Runs on the worker thread once the body finishes, even if the body threw. A
                // failed load, such as a missing picture, is logged and its partial frames are
                // dropped, so playback starts only after a complete load.
                isLoading = false;
                try
                {
                    load.EndInvoke(iar);
                }
                catch (Exception ex)
                {
                    Common.Log.ErrorMessage("模拟器加载场景出错：" + ex.Message);
                    Frames.Clear();
                    synchronizationContext.Post((obj) =>
                    {
                        this.Invalidate();
                    }, null);
                }
                #region 开启播放
                // Playback restarts from the first frame. If Frames is empty after a failed load,
                // the timer is not started.
                playFrameIndex = 0;
                if (Frames.Count > 0)
                {
                    playTimer.Start();
                    isPlaying = true;
                }
                #endregion 
            }, null);
        }
        /// <summary>
        /// 清除画板
        /// </summary>
        public void Clear()
        {
            // Only frames are dropped; the timer and clips keep their state. OnPaint then draws no
            // frame because CurrentFrame is null.
            Frames.Clear();
        }
        /// <summary>
        /// 刷新场景总数
        /// </summary>
        public void RefreshSenceCount()
        {
            // Re-raises SelectIndexChanged with the current 1-based number, on the captured
            // context.
            synchronizationContext.Post((obj) =>
            {
                OnSelectIndexChanged(senceIndex + 1);
            }, null);
        }
        #region 目录
        /// <summary>
        /// 调整位置
        /// </summary>
        private void ResetPosition()
        {
            // Column count, at least 1, taken from this control's width rather than the menu's.
            // With width 325 and 59-pixel tiles, 320 / 64 gives 5.
            var xcount = this.ClientRectangle.Width - space >= senceSize.Width + space ? (this.ClientRectangle.Width - space) / (senceSize.Width + space) : 1;
            int x = 0, y = 0;
            for (var i = 0; i < menuDisplay.DUIControls.Count; i++)
            {
                // Tiles fill left to right and wrap after xcount. Column 2 gets X = 2 * 59 + 5 * 3
                // = 133.
                menuDisplay.DUIControls[i].X = x * senceSize.Width + space * (x + 1);
                menuDisplay.DUIControls[i].Y = y * senceSize.Height + space * (y + 1);
                if (x < xcount - 1)
                {
                    x++;
                }
                else
                {
                    x = 0;
                    y++;
                }
            }
        }
        /// <summary>
        /// 获取目录
        /// </summary>
        public void GetMenu()
        {
            // Shares isLoading with scene loading, so the two exclude each other and the progress
            // bar counts menu tiles.
            if (isLoading) return;
            isLoading = true;
            menuDisplay.Visible = true;
            menuDisplay.DUIControls.Clear();
            totalLoadCount = Global.Project.Sences.Count;
            currentLoadCount = 0;
            // Tiles are created and added on a worker thread, one progress step per scene.
            new Action(() =>
            {
                foreach (var sence in Global.Project.Sences)
                {
                    var menuSence = new MenuSence()
                    {
                        Image = sence.Thumbnail,
                        Width = senceSize.Width,
                        Height = senceSize.Height,
                        Tag = sence
                    };
                    // A release inside the tile selects its scene through Sence, which loads it
                    // unless one is playing. The menu is hidden either way.
                    menuSence.MouseUp += (s, e) =>
                    {
                        if (menuSence.ClientRectangle.Contains(e.Location))
                        {
                            Sence = menuSence.Tag as ESence;
                            menuDisplay.Visible = false;
                            Invalidate();
                        }
                    };
                    menuDisplay.DUIControls.Add(menuSence);
                    currentLoadCount++;
                    synchronizationContext.Post((obj) =>
                    {
                        this.Invalidate();
                    }, null);
                }
                // Layout runs once, after all tiles are added.
                ResetPosition();
            }).BeginInvoke((iar) =>
            {
                isLoading = false;
                synchronizationContext.Post((obj) =>
                {
                    this.Invalidate();
                }, null);
                menuDisplay.Focus();
            }, null);
        }
        #endregion
        #region 手机屏幕的视图绘制
        /// <summary>
        /// 播放区域绘制
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (isLoading)
            {
                try
                {
                    var size = new Size(200, 6);
                    // The bar fill is currentLoadCount / totalLoadCount of 200 pixels, so 30 of
                    // 120 fills 50 pixels. Drawing errors are logged, not thrown.
                    e.Graphics.FillRectangle(Brushes.Orange, new Rectangle((this.ClientSize.Width - size.Width) / 2, (this.ClientSize.Height - size.Height) / 2, (int)((float)size.Width * currentLoadCount / totalLoadCount), size.Height));
                    e.Graphics.DrawRectangle(Pens.White, new Rectangle((this.ClientSize.Width - size.Width) / 2, (this.ClientSize.Height - size.Height) / 2, size.Width, size.Height));
                }
                catch (Exception ex)
                {
                    Common.Log.ErrorMessage("模拟器的OnPaint出错：" + ex.Message);
                }
            }
            else
            {
                if (menuDisplay.Visible)
                {
                    // With the menu showing, the base class paints the child tiles and no frame is
                    // drawn.
                    base.OnPaint(e);
                    return;
                }
                e.Graphics.ScaleTransform(320.0f / 480.0f, 320.0f / 480.0f);//保持xy两个方向相同的缩放率，480宽转320宽
                if (CurrentFrame != null)
                {
                    if (CurrentFrame.BackgroundImage != null)
                    {
                        e.Graphics.DrawImage(CurrentFrame.BackgroundImage, 0, 0);
                    }
                    CurrentFrame.Materials.ForEach((m) =>
                    {
                        if (m != null)
                        {
                            Common.Tools.DrawImage(e.Graphics, m.Image, m.Bounds, m.Opacity / 256f);//把透明度设置换算成256级别的
                        }
                    });
                }
            }
        }
        #endregion
    }
    /// <summary>
    /// Each clip owns its own Common.CLSMCI player, and AudioPath reads and writes that player's
    /// FileName.
    /// </summary>
    public class PPCAudio
    {
        /// <summary>
        /// 播放次序
        /// </summary>
        public int ZIndex { get; set; }
        /// <summary>
        /// 声音文件地址
        /// </summary>
        public string AudioPath
        {
            get
            {
                return player.FileName;
            }
            set
            {
                player.FileName = value;
            }
        }
        /// <summary>
        /// 开始时间
        /// </summary>
        public int StartTime { get; set; }
        /// <summary>
        /// Set only by Play or the IsPlayed setter. Pause and Stop leave it set, so the timer does
        /// not restart a clip within one load.
        /// </summary>
        private bool isPlayed = false;
        public bool IsPlayed
        {
            get
            {
                return isPlayed;
            }
            set
            {
                isPlayed = value;
            }
        }
        private Common.CLSMCI player = new Common.CLSMCI();
        /// <summary>
        /// 开始播放
        /// </summary>
        public void Play()
        {
            isPlayed = true;
            player.Play();
        }
        /// <summary>
        /// 暂停
        /// </summary>
        public void Pause()
        {
            player.Pause();
        }
        /// <summary>
        /// 停止
        /// </summary>
        public void Stop()
        {
            player.Stop();
        }
        /// <summary>
        /// 声音播放状态
        /// </summary>
        public Common.State State
        {
            get { return player.CurrentState; }
        }
    }
    /// <summary>
    /// One time slot of a scene: the shared background plus one material per sprite, null where the
    /// sprite is hidden.
    /// </summary>
    public class PPCFrame
    {
        /// <summary>
        /// 播放次序
        /// </summary>
        public int ZIndex { get; set; }
        List<PPCMaterial> materials = new List<PPCMaterial>();
        /// <summary>
        /// 素材集合
        /// </summary>
        public List<PPCMaterial> Materials
        {
            get { return materials; }
            // The setter replaces the whole list, and OnPaint then draws whatever list is current.
            set { materials = value; }
        }
        /// <summary>
        /// 底图
        /// </summary>
        public Image BackgroundImage { get; set; }
        public object Tag { get; set; }
    }
}
