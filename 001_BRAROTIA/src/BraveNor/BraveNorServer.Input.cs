using System;

namespace BRAROTIA.BraveNor
{
    /// <summary>
    /// Remote input, rights and clipboard.
    /// </summary>
    public partial class BraveNorServer
    {
        private void DoMouse(BRAROTIASession session, MouseCommand command)
        {
            throw new NotImplementedException();
        }

        private void DoKeyboard(BRAROTIASession session, KeyboardCommand command)
        {
            throw new NotImplementedException();
        }

        private void DoAccess(BRAROTIASession session, PermissionCommand command)
        {
            throw new NotImplementedException();
        }

        private void DoRequestPermission(BRAROTIASession session, Command command)
        {
            throw new NotImplementedException();
        }

        private void DoClipboard(BRAROTIASession session, ClipboardCommand command)
        {
            throw new NotImplementedException();
        }

        private void SendKeyMapping(BRAROTIASession session)
        {
        }

        public void SetPermission(BRAROTIASession session, string screenName, ClientAccessPermissions permissions)
        {
            throw new NotImplementedException();
        }
    }
}
