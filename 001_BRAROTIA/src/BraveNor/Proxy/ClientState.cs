/*
 * Wraps a SortedDictionary so that every read and write runs under one monitor lock, giving lookup
 * by key plus access by position in key order. InvitationCollection applies it to string-keyed
 * invitations. Each member takes the lock with Monitor.Enter(obj, ref locked) and releases it in
 * finally. The same lock object is exposed through LockObject and the explicit IThreadSafeObject
 * Lock/Unlock pair. A caller can therefore hold it across several calls, such as Count followed by
 * an index loop, or ContainsKey followed by this[key], so the dictionary cannot change between
 * them.
 */
using System.Collections.Generic;
using BRAROTIA.Common;

namespace BRAROTIA.BraveNor.Proxy
{
    /// <summary>
    /// T is limited to reference types, so a missing key read through this[TKey] yields null rather
    /// than a value type's default.
    /// </summary>
    public class ThreadSafeSortedList<TKey, T> : IThreadSafeObject
        where T : class
    {
        #region fields
        /// <summary>
        /// Every public member and the Lock/Unlock pair synchronize on this object.
        /// </summary>
        private object _lockObject = new object();
        private SortedDictionary<TKey, T> _dictionary = new SortedDictionary<TKey, T>();
        public ThreadSafeSortedList()
        {
        }

        #endregion
        #region properties
        /// <summary>
        /// Neither accessor takes the lock, so a derived class that uses the dictionary through
        /// this property must hold LockObject itself to stay in step with the public members.
        /// </summary>
        protected SortedDictionary<TKey, T> Dictionary
        {
            get
            {
                return _dictionary;
            }
            set
            {
                _dictionary = value;
            }
        }
        #endregion
        #region methods
        public bool ContainsKey(TKey value)
        {
            // locked records whether Monitor.Enter actually acquired the lock, so the finally
            // block calls Exit only for a lock that was taken.
            bool locked = false;
            bool result;
            try
            {
                System.Threading.Monitor.Enter(_lockObject, ref locked);
                result = (Dictionary.ContainsKey(value));
            }
            finally
            {
                if (locked) System.Threading.Monitor.Exit(_lockObject);
            }
            return result;
        }


        public int Count
        {
            get
            {
                bool locked = false;
                try
                {
                    System.Threading.Monitor.Enter(_lockObject, ref locked);
                    // The count is read while the lock is held; the finally block still runs after
                    // the return and releases the lock.
                    return Dictionary.Count;
                }
                finally
                {
                    if (locked) System.Threading.Monitor.Exit(_lockObject);
                }
            }
        }

        public TKey GetKey(int index)
        {
            // ElementAt walks the keys in sort order, so the cost grows with the index.
            bool locked = false;
            try
            {
                System.Threading.Monitor.Enter(_lockObject, ref locked);
                // Position follows key sort order. An index outside 0..Count-1 makes ElementAt
                // throw, and the finally block still releases the lock.
                return System.Linq.Enumerable.ElementAt(Dictionary.Keys, index);
            }
            finally
            {
                if (locked) System.Threading.Monitor.Exit(_lockObject);
            }
        }

        public T this[int index]
        {
            get
            {
                bool locked = false;
                T result;
                try
                {
                    System.Threading.Monitor.Enter(_lockObject, ref locked);
                    // Values come out in key order, so this[i] matches GetKey(i) while nothing
                    // changes in between; with keys "b" then "a" added, index 0 gives the value
                    // for "a".
                    result = System.Linq.Enumerable.ElementAt(Dictionary.Values, index);
                }
                finally
                {
                    if (locked) System.Threading.Monitor.Exit(_lockObject);
                }
                return result;
            }
        }

        public T this[TKey id]
        {
            get
            {
                bool locked = false;
                T result;
                try
                {
                    System.Threading.Monitor.Enter(_lockObject, ref locked);
                    // Unlike SortedDictionary's own indexer, a missing id returns null instead of
                    // throwing.
                    result = Dictionary.ContainsKey(id) ? Dictionary[id] : default(T);
                }
                finally
                {
                    if (locked) System.Threading.Monitor.Exit(_lockObject);
                }
                return result;
            }
            set
            {
                bool locked = false;
                try
                {
                    System.Threading.Monitor.Enter(_lockObject, ref locked);
                    // Assignment adds a new entry or overwrites an existing one, so unlike Add it
                    // never throws on a duplicate key.
                    Dictionary[id] = value;
                }
                finally
                {
                    if (locked) System.Threading.Monitor.Exit(_lockObject);
                }
            }
        }

        public void Clear()
        {
            bool locked = false;
            try
            {
                System.Threading.Monitor.Enter(_lockObject, ref locked);
                Dictionary.Clear();
            }
            finally
            {
                if (locked) System.Threading.Monitor.Exit(_lockObject);
            }
        }

        public void Add(TKey key, T value)
        {
            bool locked = false;
            try
            {
                System.Threading.Monitor.Enter(_lockObject, ref locked);
                // SortedDictionary.Add throws ArgumentException when the key already exists; the
                // indexer setter replaces instead.
                Dictionary.Add(key, value);
            }
            finally
            {
                if (locked) System.Threading.Monitor.Exit(_lockObject);
            }
        }

        public void Remove(TKey key)
        {
            bool locked = false;
            try
            {
                System.Threading.Monitor.Enter(_lockObject, ref locked);
                // Removing an absent key does nothing, and the bool from Remove is discarded, so
                // callers cannot tell the two cases apart.
                Dictionary.Remove(key);
            }
            finally
            {
                if (locked) System.Threading.Monitor.Exit(_lockObject);
            }
        }

        #endregion
        #region interface properties
        public object LockObject
        {
            get
            {
                return _lockObject;
            }
            set
            {
                _lockObject = value;
            }
        }
        #endregion
        #region interface methods
        /// <summary>
        /// Every Lock must be matched by Unlock on the same thread. Monitor locks are reentrant, so
        /// the thread holding the lock can still call the other members.
        /// </summary>
        void IThreadSafeObject.Lock()
        {
            System.Threading.Monitor.Enter(_lockObject);
        }

        void IThreadSafeObject.Unlock()
        {
            System.Threading.Monitor.Exit(_lockObject);
        }
        #endregion
    }

    /// <summary>
    /// Invitations are ordered by the default string comparer that SortedDictionary uses.
    /// </summary>
    public class InvitationCollection : ThreadSafeSortedList<string, Invitation>
    {
    }
}
