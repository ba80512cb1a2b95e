// Stand-in replacement of the DirectUI library, written for this project (not the original library).
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DirectUI.Core;

namespace DirectUI.Collection
{
    /// <summary>
    /// 加锁的列表，枚举时用快照（工作线程添加、界面线程绘制）
    /// </summary>
    public class SyncList<T> : IEnumerable<T>
    {
        private readonly List<T> items = new List<T>();
        private readonly object sync = new object();

        public int Count { get { lock (sync) { return items.Count; } } }
        public T this[int index] { get { lock (sync) { return items[index]; } } }
        public T[] ToArray() { lock (sync) { return items.ToArray(); } }

        public void Add(T item)
        {
            lock (sync)
            {
                items.Add(item);
            }
            OnAdded(item);
        }

        public void Clear()
        {
            T[] old;
            lock (sync)
            {
                old = items.ToArray();
                items.Clear();
            }
            OnCleared(old);
        }

        protected virtual void OnAdded(T item) { }
        protected virtual void OnCleared(T[] old) { }

        public IEnumerator<T> GetEnumerator() { return ((IEnumerable<T>)ToArray()).GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>
    /// 子控件集合：记录所属容器或宿主，负责 Dock=Fill 布局
    /// </summary>
    public class DUIControlCollection : SyncList<DUIControl>
    {
        private Rectangle fillArea;

        internal DUIControlCollection(DUIControl owner, Control host)
        {
            Owner = owner;
            Host = host;
        }

        internal DUIControl Owner { get; set; }
        internal Control Host { get; set; }

        /// <summary>
        /// Fill 子控件的填充区域
        /// </summary>
        internal Rectangle FillArea
        {
            get { return fillArea; }
            set
            {
                fillArea = value;
                foreach (DUIControl c in this)
                {
                    LayoutChild(c);
                }
            }
        }

        internal Control ResolveHost()
        {
            return Host ?? Owner?.ResolveHost();
        }

        internal void LayoutChild(DUIControl c)
        {
            if (c.Dock == DockStyle.Fill)
            {
                c.Bounds = fillArea;
            }
        }

        protected override void OnAdded(DUIControl item)
        {
            item.OwnerCollection = this;
            LayoutChild(item);
            item.Invalidate();
        }

        protected override void OnCleared(DUIControl[] old)
        {
            foreach (DUIControl c in old)
            {
                c.OwnerCollection = null;
            }
            DUIContainerHelper.InvalidateHost(ResolveHost());
        }
    }
}
