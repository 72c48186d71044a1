// Stand-in for the user32 key-layout calls (001_BRAROTIA/src/BraveNor/Native/InputHandler.cs),
// built off Windows. It answers from one fixed layout.
using System;

namespace BRAROTIA.BraveNor
{
    public static class InputHandler
    {
        public const int WM_INPUTLANGCHANGEREQUEST = 0x0050;
        public const int HKL_PREV = 0;

        public static uint ScanCodeToVKey(int scanCode)
        {
            return 0;
        }

        public static uint VKeyToScancode(int virtualKey)
        {
            return 0;
        }

        public static string GetKeyCurrentKeyboardId()
        {
            return "1033";
        }

        public static string CodeToString(int scanCode, ControlKeys controlKeys)
        {
            return "";
        }

        public static int GetKeyboardLayoutList(int nBuff, IntPtr[] lpList)
        {
            if (lpList != null && lpList.Length > 0)
                lpList[0] = (IntPtr)1033;
            return 1;
        }

        public static bool PostMessage(IntPtr hWnd, int msg, int wParam, int lParam)
        {
            return true;
        }

        public static IntPtr GetForegroundWindow()
        {
            return IntPtr.Zero;
        }

        public static IntPtr ActivateKeyboardLayout(IntPtr hkl, IntPtr flags)
        {
            return hkl;
        }
    }
}
