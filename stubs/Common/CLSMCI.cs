// Stand-in of the Common library's sound device (MCI): no sound device exists here, so it keeps
// the playing state and writes one line per call, naming the file, to standard output.
using System;
using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// 播放状态
    /// </summary>
    public enum State
    {
        Stopped,
        Playing,
        Paused
    }

    /// <summary>
    /// 声音播放器
    /// </summary>
    public class CLSMCI
    {
        private static readonly List<CLSMCI> players = new List<CLSMCI>();

        public CLSMCI()
        {
            lock (players)
            {
                players.Add(this);
            }
        }

        /// <summary>
        /// 获取或设置声音文件
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// 获取播放状态
        /// </summary>
        public State CurrentState { get; private set; }

        public void Play()
        {
            Set(State.Playing, "play");
        }

        public void Pause()
        {
            Set(State.Paused, "pause");
        }

        public void Stop()
        {
            Set(State.Stopped, "stop");
        }

        private void Set(State state, string command)
        {
            CurrentState = state;
            Console.WriteLine("CLSMCI " + command + ": " + FileName);
        }

        /// <summary>
        /// 停止所有播放器
        /// </summary>
        public static void CloseAll()
        {
            lock (players)
            {
                players.ForEach(p => p.CurrentState = State.Stopped);
                players.Clear();
            }
            Console.WriteLine("CLSMCI close all");
        }
    }
}
