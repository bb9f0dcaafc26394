/*
 * Builds an in-memory table of USB HID keyboard usage codes, each paired with a Windows Forms key
 * and a display name, and looks entries up or removes them by code. Each new table is filled in
 * its constructor, so every instance starts with the same entries, and removing from one instance
 * leaves the others untouched. Lookups compare codes only, so entries that share a Keys value
 * (both Alt codes, both Enter codes) stay distinct.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Selnotor.SelriNo.Utils
{
    /// <summary>
    /// A USB HID keyboard usage code with the key it stands for and the name the user sees.
    /// </summary>
    public class UsbChar
    {
        /// <summary>
        /// Values are stored as given; nothing checks that the code and the key agree.
        /// </summary>
        public UsbChar(byte code, Keys key, string name)
        {
            Code = code;
            Key = key;
            Name = name;
        }

        /// <summary>
        /// The setters are public, so an entry taken from a table can be changed in place, and
        /// FindByCode then matches its new code.
        /// </summary>
        public byte Code { get; set; }
        public Keys Key { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// The USB HID keyboard usage codes, in code order. Both Alt codes (0xE2, 0xE6) map to
    /// Keys.Alt; their code tells the sides apart.
    /// </summary>
    public class UsbCharTable : List<UsbChar>
    {
        /// <summary>
        /// Letters run from 0x04 for A to 0x1D for Z (0x04 + 25). Digits 1 to 9 follow at 0x1E to
        /// 0x26, and 0 comes last at 0x27. Code 0x32 has no entry, and nothing is added between
        /// 0x65 and 0xE0.
        /// </summary>
        public UsbCharTable()
        {
            Add(0x04, Keys.A, "A");
            Add(0x05, Keys.B, "B");
            Add(0x06, Keys.C, "C");
            Add(0x07, Keys.D, "D");
            Add(0x08, Keys.E, "E");
            Add(0x09, Keys.F, "F");
            Add(0x0A, Keys.G, "G");
            Add(0x0B, Keys.H, "H");
            Add(0x0C, Keys.I, "I");
            Add(0x0D, Keys.J, "J");
            Add(0x0E, Keys.K, "K");
            Add(0x0F, Keys.L, "L");
            Add(0x10, Keys.M, "M");
            Add(0x11, Keys.N, "N");
            Add(0x12, Keys.O, "O");
            Add(0x13, Keys.P, "P");
            Add(0x14, Keys.Q, "Q");
            Add(0x15, Keys.R, "R");
            Add(0x16, Keys.S, "S");
            Add(0x17, Keys.T, "T");
            Add(0x18, Keys.U, "U");
            Add(0x19, Keys.V, "V");
            Add(0x1A, Keys.W, "W");
            Add(0x1B, Keys.X, "X");
            Add(0x1C, Keys.Y, "Y");
            Add(0x1D, Keys.Z, "Z");
            Add(0x1E, Keys.D1, "1");
            Add(0x1F, Keys.D2, "2");
            Add(0x20, Keys.D3, "3");
            Add(0x21, Keys.D4, "4");
            Add(0x22, Keys.D5, "5");
            Add(0x23, Keys.D6, "6");
            Add(0x24, Keys.D7, "7");
            Add(0x25, Keys.D8, "8");
            Add(0x26, Keys.D9, "9");
            Add(0x27, Keys.D0, "0");
            // Enter here and Keypad Enter at 0x58 both use Keys.Enter, so mapping a key back to a
            // code by its Keys value alone cannot tell the two apart.
            Add(0x28, Keys.Enter, "Enter");
            Add(0x29, Keys.Escape, "Escape");
            Add(0x2A, Keys.Back, "Backspace");
            Add(0x2B, Keys.Tab, "Tab");
            Add(0x2C, Keys.Space, "Space");
            Add(0x2D, Keys.OemMinus, "-");
            Add(0x2E, Keys.Oemplus, "=");
            Add(0x2F, Keys.OemOpenBrackets, "[");
            Add(0x30, Keys.OemCloseBrackets, "]");
            Add(0x31, Keys.OemPipe, "\\");
            Add(0x33, Keys.OemSemicolon, ";");
            Add(0x34, Keys.OemQuotes, "'");
            Add(0x35, Keys.Oemtilde, "`");
            Add(0x36, Keys.Oemcomma, ",");
            Add(0x37, Keys.OemPeriod, ".");
            Add(0x38, Keys.OemQuestion, "/");
            Add(0x39, Keys.CapsLock, "Caps Lock");
            Add(0x3A, Keys.F1, "F1");
            Add(0x3B, Keys.F2, "F2");
            Add(0x3C, Keys.F3, "F3");
            Add(0x3D, Keys.F4, "F4");
            Add(0x3E, Keys.F5, "F5");
            Add(0x3F, Keys.F6, "F6");
            Add(0x40, Keys.F7, "F7");
            Add(0x41, Keys.F8, "F8");
            Add(0x42, Keys.F9, "F9");
            Add(0x43, Keys.F10, "F10");
            Add(0x44, Keys.F11, "F11");
            Add(0x45, Keys.F12, "F12");
            Add(0x46, Keys.PrintScreen, "Print Screen");
            Add(0x47, Keys.Scroll, "Scroll Lock");
            Add(0x48, Keys.Pause, "Pause");
            Add(0x49, Keys.Insert, "Insert");
            Add(0x4A, Keys.Home, "Home");
            Add(0x4B, Keys.PageUp, "Page Up");
            Add(0x4C, Keys.Delete, "Delete");
            Add(0x4D, Keys.End, "End");
            Add(0x4E, Keys.PageDown, "Page Down");
            Add(0x4F, Keys.Right, "Right Arrow");
            Add(0x50, Keys.Left, "Left Arrow");
            Add(0x51, Keys.Down, "Down Arrow");
            Add(0x52, Keys.Up, "Up Arrow");
            Add(0x53, Keys.NumLock, "Num Lock");
            Add(0x54, Keys.Divide, "Keypad /");
            Add(0x55, Keys.Multiply, "Keypad *");
            Add(0x56, Keys.Subtract, "Keypad -");
            Add(0x57, Keys.Add, "Keypad +");
            Add(0x58, Keys.Enter, "Keypad Enter");
            Add(0x59, Keys.NumPad1, "Keypad 1");
            Add(0x5A, Keys.NumPad2, "Keypad 2");
            Add(0x5B, Keys.NumPad3, "Keypad 3");
            Add(0x5C, Keys.NumPad4, "Keypad 4");
            Add(0x5D, Keys.NumPad5, "Keypad 5");
            Add(0x5E, Keys.NumPad6, "Keypad 6");
            Add(0x5F, Keys.NumPad7, "Keypad 7");
            Add(0x60, Keys.NumPad8, "Keypad 8");
            Add(0x61, Keys.NumPad9, "Keypad 9");
            Add(0x62, Keys.NumPad0, "Keypad 0");
            Add(0x63, Keys.Decimal, "Keypad .");
            Add(0x64, Keys.OemBackslash, "Non-US \\");
            Add(0x65, Keys.Apps, "Application");
            // The modifier codes 0xE0 to 0xE7 are left Ctrl, Shift, Alt and Win, then the same
            // four on the right. Ctrl, Shift and Win use side-specific keys, but Alt does not.
            Add(0xE0, Keys.LControlKey, "Left Ctrl");
            Add(0xE1, Keys.LShiftKey, "Left Shift");
            Add(0xE2, Keys.Alt, "Left Alt");
            Add(0xE3, Keys.LWin, "Left Win");
            Add(0xE4, Keys.RControlKey, "Right Ctrl");
            Add(0xE5, Keys.RShiftKey, "Right Shift");
            Add(0xE6, Keys.Alt, "Right Alt");
            Add(0xE7, Keys.RWin, "Right Win");
        }

        /// <summary>
        /// A private shorthand that wraps the three values in a UsbChar; List's own Add(UsbChar)
        /// stays public.
        /// </summary>
        private void Add(byte code, Keys key, string name)
        {
            Add(new UsbChar(code, key, name));
        }

        /// <summary>
        /// Returns null when the code is not in the table.
        /// </summary>
        public UsbChar FindByCode(byte code)
        {
            // Scans the list in order and returns the first entry with the code. For example,
            // FindByCode(0x1E) gives Keys.D1 named "1", and FindByCode(0x32) gives null.
            return Find(c => c.Code == code);
        }

        /// <summary>
        /// Removes the entry for the code and returns it, or null when the code is not in the table.
        /// </summary>
        public UsbChar RemoveByCode(byte code)
        {
            UsbChar usbChar = FindByCode(code);
            // When the code is missing, usbChar is null; List.Remove(null) then finds nothing, so
            // the table is left unchanged.
            Remove(usbChar);
            return usbChar;
        }
    }
}
