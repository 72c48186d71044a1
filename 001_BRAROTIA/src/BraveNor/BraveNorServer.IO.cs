using System;

namespace BRAROTIA.BraveNor
{
    /// <summary>
    /// File transfer.
    /// </summary>
    public partial class BraveNorServer
    {
        public int AvailableTransfers
        {
            get { return 0; }
        }

        private void DoIO(BRAROTIASession session, IOCommand command)
        {
            throw new NotImplementedException();
        }

        public void AcceptIO(IO io)
        {
            throw new NotImplementedException();
        }

        public void CancelIO(IO io)
        {
            throw new NotImplementedException();
        }

        public void CleanupIO()
        {
            throw new NotImplementedException();
        }
    }
}
