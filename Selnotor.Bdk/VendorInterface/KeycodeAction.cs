using System.Runtime.InteropServices;

namespace Selnotor.Bdk.VendorInterface
{
    /// <summary>
    /// USB key codes sent one after another; a zero code ends the list.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=1, Size=8)]
    public unsafe struct KeycodeAction : IAction
    {
        public fixed byte KeyCodes[8];

        public ActionType ActionType { get { return ActionType.Keycode; } }
    }
}
