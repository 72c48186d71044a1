using System;
using System.Linq;
using System.Windows.Forms;

namespace BRAROTIA.Winforms
{
    /// <summary>
    /// ListView that drops custom-draw notifications arriving outside WM_PAINT, which together with
    /// double buffering reduces flicker.
    /// </summary>
    public class HSListView : ListView
    {
        private const int NM_CUSTOMDRAW = -12;

        public HSListView() : base()
        {
            DoubleBuffered = true;
        }

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                // WM_PAINT: the flag marks the span of base painting, so custom-draw raised during
                // it gets through.
                case 0x000F:
                    isInWmPaintMsg = true;
                    base.WndProc(ref m);
                    isInWmPaintMsg = false;
                    break;

                // The message we want to filter out is coming as WM_REFLECT + WM_NOTIFY
                // and not just as WM_NOTIFY so we need to check this first:
                case 0x2000 + 0x004E:
                    NMHDR hdr = (NMHDR)m.GetLParam(typeof(NMHDR));

                    // Code is NM_CUSTOMDRAW. We need to check for this, because we don't want to
                    // filter out other stuff arriving at this event (for example,
                    // LVN_ENDLABELEDIT, when the user edits an item in the list, also comes
                    // as a WM_REFLECT+WM_NOTIFY message).
                    if (hdr.code == NM_CUSTOMDRAW)
                    {
                        // If it is _NOT_ a call from WM_PAINT, filter it out. If it is
                        // from WM_PAINT, we fall back to pass it to the base class WndProc.
                        if (!isInWmPaintMsg)
                            return;
                    }
                    // Non-custom-draw notifications, and custom-draw raised during painting, reach
                    // the base class.
                    base.WndProc(ref m);
                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }

        private bool isInWmPaintMsg { get; set; }

        /// <summary>
        /// Field order and types must match the native NMHDR layout for GetLParam to read code
        /// correctly.
        /// </summary>
        public struct NMHDR
        {
            public IntPtr hwndFrom;
            public IntPtr idFrom;
            public int code;
        }
    }
}
