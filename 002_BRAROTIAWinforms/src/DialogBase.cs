using BRAROTIA.BraveNor;
using BRAROTIA.Common;

namespace BRAROTIA.Winforms
{
    /// <summary>
    /// Base for dialogs that register with a server so it can call back into them.
    /// </summary>
    public class DialogBase : MWMBase
    {
        private BraveNorServer _server;

        public BraveNorServer Server
        {
            get { 
                return this._server; 
            }
            set
            {
                // The old server is released before the new one is attached; assigning null only
                // unregisters.
                if (this._server != null) (this._server as IConnectable).Remove(this);
                (value as IConnectable)?.Add(this);
                this._server = value; 
            }
        }
    }
}
