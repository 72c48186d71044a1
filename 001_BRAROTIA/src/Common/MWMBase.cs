/*
 * Gives components a two-way registration scheme: ConnectTo adds this object to another
 * IConnectable's connected list, and DisconnectFrom removes it. GetConnectedObjects filters this
 * object's own list by type. ConnectTo and DisconnectFrom skip targets that do not implement
 * IConnectable without reporting it.
 */
using System.Collections.Generic;
using System.Linq;

namespace BRAROTIA.Common
{
    [System.ComponentModel.DesignTimeVisible(false)]
    public abstract class MWMBase : System.ComponentModel.Component, IConnectable
    {
        private List<object> _connectedObjects = new List<object>();
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// OfType skips nulls and items of other types, and ToList builds a new list, so changing
        /// the result leaves ConnectedObjects untouched.
        /// </summary>
        protected List<T> GetConnectedObjects<T>()
        {
            return ConnectedObjects.OfType<T>().ToList<T>();
        }

        #region IConnectable

        protected virtual List<object> ConnectedObjects
        {
            get { return _connectedObjects; }
            set { _connectedObjects = value; }
        }
            
        void IConnectable.Add(object value)
        {
            ConnectedObjects.Add(value);
        }

        void IConnectable.Remove(object value)
        {
            // List.Remove drops only the first matching entry, so an object added twice stays
            // connected once.
            ConnectedObjects.Remove(value);
        }

        protected void ConnectTo(object anObject)
        {
            if(anObject is IConnectable) ((IConnectable)anObject).Add(this);
        }

        protected void DisconnectFrom(object anObject)
        {
            if (anObject is IConnectable) ((IConnectable)anObject).Remove(this);
        }
        #endregion
    }
}
