using System.Management.Instrumentation;
using System.Security.AccessControl;

namespace BRAROTIA.BraveNor
{
    /// <summary>
    /// Holds the Screen that a context works on.
    /// </summary>
    public sealed class ScreenContext : MWMContextBase
    {
        #region Properties

        public Screen Screen { get; set; }

        #endregion
    }
}
