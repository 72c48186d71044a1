using BRAROTIA.Common;
using System;
using System.Collections.Generic;

namespace BRAROTIA.BraveNor
{
    public class IOCollection : IParentSupport, IThreadSafeObject
    {
        #region Fields

        // ReSharper disable once InconsistentNaming
        private List<IO> _internalList = new List<IO>();

        private object _lockObject = new object();

        #endregion

        protected virtual List<IO> InternalList
        {
            get { return _internalList; }
            set { _internalList = value; }
        }

        #region Properties

        public IO this[string id]
        {
            get
            {
                lock(_lockObject)
                {

                int index = this.IndexById(id);
                if (index != -1)
                {
                    return this[index];
                }
                return null;
                }
            }
        }

        public IO this[int index]
        {
            get { return InternalList[index]; }
        }

        public long TotalBytes
        {
            get
            {

              lock (_lockObject)
              {
                long value = 0;
                foreach (IO item in InternalList)
                {
                  if (item.State == IOState.Started)
                  {
                    value += item.FileMetaData.Size;
                  }
                }
                return value;
              }
            }
        }

        public long CompletedBytes
        {
            get
            {
              lock (_lockObject)
              {
                long value = 0;
                foreach (IO item in InternalList)
                {
                  if (item.State == IOState.Started)
                  {
                    value += item.Position;
                  }
                }
                return value;
              }
            }
        }

        public int CompletedPercentage
        {
            get
            {
              lock (_lockObject)
              {
                double total = TotalBytes;
                double completed = CompletedBytes;

                return (int) (total == 0 ? 0 : Math.Round(completed*(100/total)));
              }
            }
        }

        public object Parent { get; set; }
        public object LockObject { get { return _lockObject; } set { _lockObject = value; } }
        void IThreadSafeObject.Lock()
        {
          System.Threading.Monitor.Enter(_lockObject);
        }

        void IThreadSafeObject.Unlock()
        {
          System.Threading.Monitor.Exit(_lockObject);
        }

        #endregion

        #region Methods

        internal void Add(IO value)
        {
            InternalList.Add(value);
        }

        internal void RemoveAt(int index)
        {
            lock (_lockObject)
            {
                InternalList.RemoveAt(index);
            }
        }

        public int Count
        {
            get
            {
                var value = 0;

                lock (_lockObject)
                {
                    value = InternalList.Count;
                }
                return value;
            }
        }

        internal void Remove(IO value)
        {
            lock (_lockObject)
            {
                   InternalList.Remove(value); 
            }
        }

        public int IndexById(string id)
        {
            lock (_lockObject)
            {
                for (int i = 0; i < InternalList.Count; i++)
                {
                    IO item = this[i];
                    if (item.Id == id)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        // this deletes all io objects from the list that have been finished (either completed or failed)
        // ONLY call this from within a locked context. 
        public void Cleanup()
        {
            IO[] enumArray;
    
            lock (_lockObject)
            {
                enumArray = new IO[InternalList.Count];
                InternalList.CopyTo(enumArray);
                InternalList.Clear();
                foreach (IO item in enumArray)
                {
                    if (item.State != IOState.Cancelled && item.State != IOState.Failed && item.State != IOState.Done)
                    {
                        InternalList.Add(item);
                    }
                }
            }
        }

        #endregion
    }
}
