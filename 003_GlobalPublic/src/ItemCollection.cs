/*
 * A list of T owned by a TOwner, implementing the non-generic IList over an internal List<T>. The
 * object-typed members cast with as and forward to virtual typed members. The project's
 * collections override those typed members to set ZIndex and owner and to raise change
 * notifications.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GlobalPublic
{
    /// <summary>
    /// 实体集合
    /// </summary>
    [Serializable]
    public class ItemCollection<TOwner, T> : IList
        where T : class
    {
        /// <summary>
        /// Set by the owning entity's constructor; derived collections read it to tag each added
        /// item.
        /// </summary>
        protected TOwner owner;

        public ItemCollection(TOwner owner)
        {
            this.owner = owner;
        }

        #region IList 成员

        public int Add(object value)
        {
            // A value that is not a T becomes null here, so the typed Add throws
            // ArgumentNullException.
            return Add(value as T);
        }
        public virtual int Add(T item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("Item Cannot Be Null");
            }
            // An item the list already contains, by its equality check, is not added and -1 is
            // returned; otherwise the new index is returned.
            if (!Contains(item))
            {
                return items.Add(item);
            }
            return -1;
        }

        public virtual void Clear()
        {
            items.Clear();
        }

        public bool Contains(object value)
        {
            return Contains(value as T);
        }

        public virtual bool Contains(T value)
        {
            return items.Contains(value);
        }

        public int IndexOf(object value)
        {
            return IndexOf(value as T);
        }

        public virtual int IndexOf(T value)
        {
            return items.IndexOf(value);
        }

        public void Insert(int index, object value)
        {
            Insert(index, value as T);
        }

        public virtual void Insert(int index, T value)
        {
            items.Insert(index, value);
        }

        public virtual bool IsFixedSize
        {
            get { return false; }
        }

        public virtual bool IsReadOnly
        {
            get { return false; }
        }

        public void Remove(object value)
        {
            Remove(value as T);
        }

        public virtual void Remove(T value)
        {
            items.Remove(value);
        }

        public virtual void RemoveAt(int index)
        {
            items.RemoveAt(index);
        }

        object IList.this[int index]
        {
            get
            {
                return this[index];
            }
            set
            {
                // Non-generic assignment accepts only a T; null or any other type throws
                // ArgumentException.
                if (value is T)
                {
                    this[index] = (T)value;
                }
                else
                {
                    throw new ArgumentException("Value Cannot Convert To Item");
                }
            }
        }
        /// <summary>
        /// 获取或设置指定索引处的条目项。
        /// </summary>
        public virtual T this[int index]
        {
            get
            {
                return items[index] as T;
            }
            set
            {
                // Setting by index bypasses the overridden Add and Insert, so no ZIndex, owner or
                // notification is applied.
                items[index] = value;
            }
        }
        #endregion

        #region ICollection 成员

        public void CopyTo(Array array, int index)
        {
            // Copies through a new T array, so the target array must accept T elements.
            items.Cast<T>().ToArray().CopyTo(array, index);
        }

        /// <summary>
        /// 获取集合中包含的元素数。
        /// </summary>
        public virtual int Count
        {
            get { return items.Count; }
        }

        public virtual bool IsSynchronized
        {
            // No lock is taken around the list operations.
            get { return false; }
        }


        public virtual object SyncRoot
        {
            get { return this; }
        }

        #endregion

        #region IEnumerable 成员

        public virtual IEnumerator<T> GetEnumerator()
        {
            // Count is read once. Items added during a foreach are not visited, and removing items
            // during one pushes a later index past the end, which throws.
            for (int i = 0, count = Count; i < count; i++)
            {
                yield return items[i] as T;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Declared as IList but created as List&lt;T&gt;, so only T values or null can be stored.
        /// </summary>
        protected IList items = new List<T>();
    }
}
