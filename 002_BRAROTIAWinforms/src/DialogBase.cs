using BRAROTIA.BraveNor;
using BRAROTIA.Common;
using System.Windows.Forms;

namespace BRAROTIA.Winforms
{
    /// <summary>
    /// Base for dialogs that register with a server so it can call back into them.
    /// </summary>
    public class DialogBase : MWMBase
    {
        private BraveNorServer _server;

        /// <summary>
        /// Made on the thread that creates the dialog, the UI thread. The server calls dialogs on
        /// its own threads; they show their forms through this control's Invoke.
        /// </summary>
        protected Control UIControl { get; } = new Control();

        public DialogBase()
        {
            UIControl.CreateControl();
        }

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
