/*
 * TCP connection component that keeps separate HTTP handlers for incoming and outgoing content,
 * with the reader set to parse responses. Connect calls the DoConnect hook only when the base
 * reports no connection, and returns true either way. DoConnect is an empty virtual method here.
 */
namespace BRAROTIA.Connection
{
    using System.ComponentModel;

    [DesignTimeVisible(true)]
    public class TcpClient : ConnectionBase
    {
        private HttpContent _readerHttpHandler = new HttpContent();
        private HttpContent _writerHttpHandler = new HttpContent();

        public TcpClient()
        {
            this.ReaderHttpHandler.IsResponse = true;
        }

        protected virtual ConnectionContext ConnectionContext { get; set; }

        /// <summary>
        /// Hidden from the designer and its serialization, so these handlers are set in code only.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public virtual HttpContent ReaderHttpHandler
        {
            get
            {
                return this._readerHttpHandler;
            }
            set
            {
                this._readerHttpHandler = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public virtual HttpContent WriterHttpHandler
        {
            get
            {
                return this._writerHttpHandler;
            }
            set
            {
                this._writerHttpHandler = value;
            }
        }

        protected override bool Disconnect()
        {
            return base.Disconnect();
        }

        protected virtual void DoConnect()
        {
        }

        protected override bool Connect()
        {
            if (!base.Connected)
            {
                this.DoConnect();
            }
            return true;
        }
    }
}
