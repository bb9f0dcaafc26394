using System.Runtime.InteropServices;

namespace Selnotor.Bdk.VendorInterface
{
    /// <summary>
    /// Up to six USB key codes, modifiers first, sent with one operation.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=1, Size=8)]
    public unsafe struct KeyboardAction : IAction
    {
        public KeyActionOperation KeyOperation;
        public byte Reserved;
        public fixed byte KeyCodes[6];

        public ActionType ActionType { get { return ActionType.Keyboard; } }
    }
}
