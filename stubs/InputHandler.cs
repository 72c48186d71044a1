// Stand-in for the user32 calls (001_BRAROTIA/src/BraveNor/Native/InputHandler.cs), built off
// Windows. Mouse and keyboard go to the X server named by $DISPLAY through its XTest extension
// (libXtst); the layout calls answer from one fixed US layout.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace BRAROTIA.BraveNor
{
    public static class InputHandler
    {
        public const int WM_INPUTLANGCHANGEREQUEST = 0x0050;
        public const int HKL_PREV = 0;

        // Scan code (set 1), virtual key, text, text with Shift. Caps Lock shifts letters only.
        private static readonly object[,] UsLayout =
        {
            { 0x01, 0x1B, "", "" }, { 0x02, 0x31, "1", "!" }, { 0x03, 0x32, "2", "@" }, { 0x04, 0x33, "3", "#" },
            { 0x05, 0x34, "4", "$" }, { 0x06, 0x35, "5", "%" }, { 0x07, 0x36, "6", "^" }, { 0x08, 0x37, "7", "&" },
            { 0x09, 0x38, "8", "*" }, { 0x0A, 0x39, "9", "(" }, { 0x0B, 0x30, "0", ")" }, { 0x0C, 0xBD, "-", "_" },
            { 0x0D, 0xBB, "=", "+" }, { 0x0E, 0x08, "", "" }, { 0x0F, 0x09, "", "" }, { 0x10, 0x51, "q", "Q" },
            { 0x11, 0x57, "w", "W" }, { 0x12, 0x45, "e", "E" }, { 0x13, 0x52, "r", "R" }, { 0x14, 0x54, "t", "T" },
            { 0x15, 0x59, "y", "Y" }, { 0x16, 0x55, "u", "U" }, { 0x17, 0x49, "i", "I" }, { 0x18, 0x4F, "o", "O" },
            { 0x19, 0x50, "p", "P" }, { 0x1A, 0xDB, "[", "{" }, { 0x1B, 0xDD, "]", "}" }, { 0x1C, 0x0D, "", "" },
            { 0x1D, 0x11, "", "" }, { 0x1E, 0x41, "a", "A" }, { 0x1F, 0x53, "s", "S" }, { 0x20, 0x44, "d", "D" },
            { 0x21, 0x46, "f", "F" }, { 0x22, 0x47, "g", "G" }, { 0x23, 0x48, "h", "H" }, { 0x24, 0x4A, "j", "J" },
            { 0x25, 0x4B, "k", "K" }, { 0x26, 0x4C, "l", "L" }, { 0x27, 0xBA, ";", ":" }, { 0x28, 0xDE, "'", "\"" },
            { 0x29, 0xC0, "`", "~" }, { 0x2A, 0x10, "", "" }, { 0x2B, 0xDC, "\\", "|" }, { 0x2C, 0x5A, "z", "Z" },
            { 0x2D, 0x58, "x", "X" }, { 0x2E, 0x43, "c", "C" }, { 0x2F, 0x56, "v", "V" }, { 0x30, 0x42, "b", "B" },
            { 0x31, 0x4E, "n", "N" }, { 0x32, 0x4D, "m", "M" }, { 0x33, 0xBC, ",", "<" }, { 0x34, 0xBE, ".", ">" },
            { 0x35, 0xBF, "/", "?" }, { 0x36, 0x10, "", "" }, { 0x37, 0x6A, "*", "*" }, { 0x38, 0x12, "", "" },
            { 0x39, 0x20, " ", " " }, { 0x3A, 0x14, "", "" }, { 0x3B, 0x70, "", "" }, { 0x3C, 0x71, "", "" },
            { 0x3D, 0x72, "", "" }, { 0x3E, 0x73, "", "" }, { 0x3F, 0x74, "", "" }, { 0x40, 0x75, "", "" },
            { 0x41, 0x76, "", "" }, { 0x42, 0x77, "", "" }, { 0x43, 0x78, "", "" }, { 0x44, 0x79, "", "" },
            { 0x45, 0x90, "", "" }, { 0x46, 0x91, "", "" }, { 0x4A, 0x6D, "-", "-" }, { 0x4E, 0x6B, "+", "+" },
            { 0x57, 0x7A, "", "" }, { 0x58, 0x7B, "", "" }
        };

        // X keysyms of the keys that give no text, or that must stay on the keypad.
        private static readonly Dictionary<int, long> KeySyms = new Dictionary<int, long>
        {
            { 0x08, 0xFF08 }, { 0x09, 0xFF09 }, { 0x0D, 0xFF0D }, { 0x1B, 0xFF1B }, { 0x13, 0xFF13 }, { 0x14, 0xFFE5 },
            { 0x10, 0xFFE1 }, { 0x11, 0xFFE3 }, { 0x12, 0xFFE9 }, { 0xA0, 0xFFE1 }, { 0xA1, 0xFFE2 }, { 0xA2, 0xFFE3 },
            { 0xA3, 0xFFE4 }, { 0xA4, 0xFFE9 }, { 0xA5, 0xFFEA }, { 0x5B, 0xFFEB }, { 0x5C, 0xFFEC }, { 0x5D, 0xFF67 },
            { 0x21, 0xFF55 }, { 0x22, 0xFF56 }, { 0x23, 0xFF57 }, { 0x24, 0xFF50 }, { 0x25, 0xFF51 }, { 0x26, 0xFF52 },
            { 0x27, 0xFF53 }, { 0x28, 0xFF54 }, { 0x2D, 0xFF63 }, { 0x2E, 0xFFFF }, { 0x90, 0xFF7F }, { 0x91, 0xFF14 },
            { 0x6A, 0xFFAA }, { 0x6B, 0xFFAB }, { 0x6D, 0xFFAD }, { 0x6E, 0xFFAE }, { 0x6F, 0xFFAF }
        };

        private static readonly object XLock = new object();
        private static IntPtr _display;

        [DllImport("libX11.so.6")]
        private static extern IntPtr XOpenDisplay(string name);

        [DllImport("libX11.so.6")]
        private static extern int XSync(IntPtr display, bool discard);

        [DllImport("libX11.so.6")]
        private static extern byte XKeysymToKeycode(IntPtr display, UIntPtr keysym);

        [DllImport("libXtst.so.6")]
        private static extern int XTestFakeMotionEvent(IntPtr display, int screen, int x, int y, UIntPtr delay);

        [DllImport("libXtst.so.6")]
        private static extern int XTestFakeButtonEvent(IntPtr display, uint button, bool isPress, UIntPtr delay);

        [DllImport("libXtst.so.6")]
        private static extern int XTestFakeKeyEvent(IntPtr display, uint keycode, bool isPress, UIntPtr delay);

        /// <summary>
        /// Runs the call on the one connection to $DISPLAY, then waits until the server has it.
        /// </summary>
        private static void OnDisplay(Action<IntPtr> call)
        {
            lock (XLock)
            {
                if (_display == IntPtr.Zero)
                    _display = XOpenDisplay(null);
                if (_display == IntPtr.Zero)
                    throw new InvalidOperationException("Cannot open X display " + Environment.GetEnvironmentVariable("DISPLAY"));
                call(_display);
                XSync(_display, false);
            }
        }

        public static void MouseMove(int x, int y)
        {
            OnDisplay(d => XTestFakeMotionEvent(d, -1, x, y, UIntPtr.Zero));
        }

        public static void MouseButton(MouseButton button, bool down)
        {
            var number = button == BraveNor.MouseButton.Middle ? 2u : button == BraveNor.MouseButton.Right ? 3u : 1u;
            OnDisplay(d => XTestFakeButtonEvent(d, number, down, UIntPtr.Zero));
        }

        /// <summary>
        /// One wheel notch; up is away from the user.
        /// </summary>
        public static void MouseWheel(bool up)
        {
            OnDisplay(d =>
            {
                XTestFakeButtonEvent(d, up ? 4u : 5u, true, UIntPtr.Zero);
                XTestFakeButtonEvent(d, up ? 4u : 5u, false, UIntPtr.Zero);
            });
        }

        /// <summary>
        /// Presses or releases the key of a virtual-key code; a code with no key types the
        /// character instead, when the X keymap has it.
        /// </summary>
        public static void Key(int virtualKey, char? keyChar, bool down)
        {
            long keysym;
            if (!KeySyms.TryGetValue(virtualKey, out keysym))
            {
                var text = VKeyToText(virtualKey);
                if (virtualKey >= 0x70 && virtualKey <= 0x7B)
                    keysym = 0xFFBE + virtualKey - 0x70;
                else if (virtualKey >= 0x60 && virtualKey <= 0x69)
                    keysym = 0xFFB0 + virtualKey - 0x60;
                else if (text != "")
                    keysym = text[0];
                else if (keyChar.HasValue)
                    keysym = keyChar.Value < 0x100 ? keyChar.Value : 0x01000000 | keyChar.Value;
                else
                    return;
            }
            OnDisplay(d =>
            {
                var keycode = XKeysymToKeycode(d, (UIntPtr)(ulong)keysym);
                if (keycode != 0)
                    XTestFakeKeyEvent(d, keycode, down, UIntPtr.Zero);
            });
        }

        private static string VKeyToText(int virtualKey)
        {
            for (var i = 0; i < UsLayout.GetLength(0); i++)
                if ((int)UsLayout[i, 1] == virtualKey)
                    return (string)UsLayout[i, 2];
            return "";
        }

        public static uint ScanCodeToVKey(int scanCode)
        {
            for (var i = 0; i < UsLayout.GetLength(0); i++)
                if ((int)UsLayout[i, 0] == scanCode)
                    return (uint)(int)UsLayout[i, 1];
            return 0;
        }

        public static uint VKeyToScancode(int virtualKey)
        {
            for (var i = 0; i < UsLayout.GetLength(0); i++)
                if ((int)UsLayout[i, 1] == virtualKey)
                    return (uint)(int)UsLayout[i, 0];
            return 0;
        }

        public static string GetKeyCurrentKeyboardId()
        {
            return "1033";
        }

        /// <summary>
        /// The text the key gives with the modifier held, or "" when it gives none.
        /// </summary>
        public static string CodeToString(int scanCode, ControlKeys controlKeys)
        {
            for (var i = 0; i < UsLayout.GetLength(0); i++)
            {
                if ((int)UsLayout[i, 0] != scanCode)
                    continue;
                var text = (string)UsLayout[i, 2];
                if (controlKeys == ControlKeys.Shift)
                    return (string)UsLayout[i, 3];
                if (controlKeys == ControlKeys.Caps)
                    return text.ToUpperInvariant();
                return controlKeys == ControlKeys.AltGr ? "" : text;
            }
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
