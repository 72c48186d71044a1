using System;
using BRAROTIA.Common;
using BRAROTIA.Connection;

namespace BRAROTIA.BraveNor
{
    public delegate void DefaultEvent(object sender);

    public delegate void LicenseErrorEvent(object sender, object licenseErrorObject, ref bool handled);

    public delegate void BeforeClipboardEvent(object sender, ClipboardContext clipboardContext, ref bool handled);

    public delegate void IOEvent(object sender, IOContext ioContext);

    public delegate void IOItemEvent(object sender, IOItemContext ioItemContext);

    public delegate void AfterSessionEvent(object sender, BRAROTIASession session);

    public delegate void AfterInvitationEvent(InvitationContext invitationContext);

    /// <summary>
    /// Connected objects that list the sessions.
    /// </summary>
    public interface IConnectedUsers
    {
        void UserConnected(BRAROTIASession session);
        void UserDisconnect(BRAROTIASession session);
        void UpdateUser(BRAROTIASession session);
    }

    /// <summary>
    /// Connected objects that show the transfers.
    /// </summary>
    public interface IIOProgress
    {
        void UpdateIO(IOProgressContext progressContext);
        void UpdateIO(BRAROTIASession session);
        void UpdateIO(IO io);
        void AddIO(IO io);
        void RemoveIO(IO io);
    }

    /// <summary>
    /// Asks the desktop user to grant a session's request for rights.
    /// </summary>
    public interface IPermissionRequest
    {
        void ShowDialog(BRAROTIASession session, string screenName, ClientAccessPermissions permissions);
    }

    /// <summary>
    /// Asks the desktop user to accept a transfer; the answer is AcceptIO or CancelIO.
    /// </summary>
    public interface IIORequest
    {
        void ShowDialog(IO io);
    }

    /// <summary>
    /// Tells the desktop user that a transfer has finished.
    /// </summary>
    public interface IIODone
    {
        void ShowDialog(IO io);
    }

    /// <summary>
    /// Asks the desktop user whether a session may log in; true lets it in.
    /// </summary>
    public interface IConfirmAuthentication
    {
        bool ShowDialog(BRAROTIASession session);
    }

    public interface IHScopeBase
    {
        void Close();
    }

    /// <summary>
    /// The base of the servers: permission rules shared with the dialogs.
    /// </summary>
    public abstract class BraveNorBase : MWMBase
    {
        /// <summary>
        /// The part of permission that the ceiling allows.
        /// </summary>
        public static ClientAccessPermissions GetPermissionsHigh(ClientAccessPermissions permission, ClientAccessPermissions high)
        {
            return permission & high;
        }

        /// <summary>
        /// True when every right in flag is in set.
        /// </summary>
        public static bool ComparePermissions(ClientAccessPermissions flag, ClientAccessPermissions set)
        {
            return (flag & set) == flag;
        }

        /// <summary>
        /// Replaces the routes with the web client's embedded files and its generated
        /// /scripts/defaults.js.
        /// </summary>
        public static void RegisterWebClient(RouteCollection routes, Func<ConnectionContext, bool> sendDefaults)
        {
            routes.Clear();
            routes.RegisterRoute("/Index.html", "Resources.Index.html");
            routes.RegisterRoute("/content/setting.png", "Resources.setting.png");
            routes.RegisterRoute("/scripts/WebMachine.js", "Resources.WebMachine.js");
            routes.RegisterRoute("/content/BRAROTIA_RT.css", "Resources.BRAROTIA_RT.css");
            routes.RegisterRoute("/content/loadingframe.gif", "Resources.loadingframe.gif");
            routes.RegisterRoute("/scripts/keylayouts.js", "Resources.keylayouts.js");
            routes.RegisterRoute("/scripts/defaults.js", null, sendDefaults);
            routes.RegisterRoute("/content/BudyIcon.png", "Resources.BudyIcon.png");
            routes.RegisterRoute("/content/braveNor.png", "Resources.braveNor.png");
            routes.RegisterRoute("/content/braveNor_small.png", "Resources.braveNor_small.png");
            routes.RegisterRoute("/content/siteicon.ico", "Resources.siteicon.ico");
        }
    }
}
