/*
 * Wraps a List<T> so that each member runs under one shared lock object, and ToList returns a copy
 * that callers can enumerate without holding the lock. The explicit IThreadSafeObject Lock and
 * Unlock enter and exit the same monitor, so a caller can group several calls into one atomic
 * step. Because Monitor is reentrant, those calls do not block the thread that holds the lock.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace BRAROTIA.Common
{
    public class ThreadSafeList<T>:IThreadSafeObject
    {
        private object _lockObject = new object();
        private List<T> _internalList = new List<T>();
        public ThreadSafeList()
        {
        }
        protected List<T> InternalList
        {
            get { return _internalList; }
            set { _internalList = value; }
        }
        public void Add(T value)
        {
            lock (LockObject)
                InternalList.Add(value);
        }
        public void Insert(int index, T value)
        {
            lock (LockObject)
                InternalList.Insert(index, value);
        }
        public void Clear()
        {
            lock (LockObject)
                InternalList.Clear();
        }

        public void RemoveAt(int index)
        {
            lock (LockObject)
                InternalList.RemoveAt(index);
        }

        public void Remove(T value)
        {
            lock (LockObject)
                InternalList.Remove(value);
        }
        public List<T> ToList()
        {
            List<T> returnValue;
            // The copy is made under the lock, so later changes to the list do not affect the
            // returned list.
            lock (LockObject)
                returnValue = InternalList.ToList();
            return returnValue;
        }


        public int Count
        {
            get
            {
                int returnValue;
                lock (LockObject)
                    returnValue = InternalList.Count;
                return returnValue;
            }
        }

        /// <summary>
        /// Replace this only while no thread holds the lock, because Unlock exits whatever object
        /// the field holds at the moment it runs.
        /// </summary>
        public object LockObject
        {
            get { return _lockObject; }
            set { _lockObject = value; }
        }
        #region IThreadSafeObject interface
        void IThreadSafeObject.Lock()
        {
            Monitor.Enter(_lockObject);
        }

        void IThreadSafeObject.Unlock()
        {
            Monitor.Exit(_lockObject);
        }
        #endregion

    }
}
