using System;
using System.Collections.Generic;
using BRAROTIA.BraveNor;

namespace BRAROTIA.BraveNor
{
    /// <summary>
    /// Caches the character map of the current keyboard layout and rebuilds it when the layout id
    /// changes.
    /// </summary>
    public class KeyMapping
    {
        public string KeyId { get; private set; }

        private List<KeyCodeMap> _mappings = new List<KeyCodeMap>();

        public List<KeyCodeMap> Mappings
        {
            get { return _mappings; }
            set { _mappings = value; }
        }
        public char ActiveKeyboardName { get; set; }

        /// <summary>
        /// Tries scan codes 0 to 255 and keeps only keys with a plain character. AltGr output goes
        /// into ExtraKeys.
        /// </summary>
        private void UpdateMapping()
        {
            Mappings.Clear();

            for (int i = 0; i < 256; i++)
            {
                KeyCodeMap userKey = new KeyCodeMap();

                userKey.BrarotiaKeyCode = (BRAROTIAKeyCode)InputHandler.ScanCodeToVKey(i);
                userKey.KeyScanCode = i;
                userKey.KeyChar = InputHandler.CodeToString(i, ControlKeys.None);
                userKey.KeyCharCaps = InputHandler.CodeToString(i, ControlKeys.Caps);
                userKey.KeyCharShift = InputHandler.CodeToString(i, ControlKeys.Shift);
                userKey.ExtraKeys.Add(InputHandler.CodeToString(i, ControlKeys.AltGr));

                // Caps and Shift variants are blanked when they add nothing. For example, a key
                // giving "a" with Shift "A" stores an empty KeyCharShift.
                if (userKey.KeyCharCaps == userKey.KeyChar)
                    userKey.KeyCharCaps = "";

                if (userKey.KeyCharShift == userKey.KeyChar)
                    userKey.KeyCharShift = "";
                if (userKey.KeyCharShift == userKey.KeyChar.ToUpper())
                    userKey.KeyCharShift = "";

                if (!string.IsNullOrEmpty(userKey.KeyChar))
                {
                    this.Mappings.Add(userKey);
                }
            }
        }


        /// <summary>
        /// Rebuilds before storing the new id. Returns true once per layout change, including the
        /// first call, when KeyId is still unset.
        /// </summary>
        public bool Changed()
        {
            var keyId = InputHandler.GetKeyCurrentKeyboardId();
            if (this.KeyId != keyId)
            {
                UpdateMapping();
                this.KeyId = keyId;

                return true;
            }

            return false;
        }


        /// <summary>
        /// Switches to the installed layout after the current one, wrapping from last to first. If
        /// the current id is not listed, the same layout is requested again.
        /// </summary>
        public void Next()
        {
            // The first call with zero and null only returns the layout count used to size the
            // array.
            var count = InputHandler.GetKeyboardLayoutList(0, null);

            var array = new IntPtr[count];

            InputHandler.GetKeyboardLayoutList(count, array);

            // The current id must parse as Int32 to compare with the listed handles.
            var currentId = Convert.ToInt32(InputHandler.GetKeyCurrentKeyboardId());


            for (var index = 0; index < array.Length; index++)
            {
                if (currentId == (int)array[index])
                {
                    if (index == array.Length - 1)
                    {
                        currentId = (int)array[0];
                        break;
                    }
                    else
                    {
                        currentId = (int)array[index + 1];
                        break;
                    }
                }
            }

            // Asks the foreground window to change layout, then activates the same layout for this
            // thread.
            InputHandler.PostMessage(InputHandler.GetForegroundWindow(), InputHandler.WM_INPUTLANGCHANGEREQUEST, 0, currentId);

            InputHandler.ActivateKeyboardLayout((IntPtr)currentId, (IntPtr)0);
        }

        public void Prev()
        {
            // Moves to the system's previous layout without notifying the foreground window.
            InputHandler.ActivateKeyboardLayout((IntPtr)InputHandler.HKL_PREV, (IntPtr)0);
        }
    }
}
