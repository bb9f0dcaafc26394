using System;
using System.Runtime.InteropServices;

namespace Selnotor.Bdk.VendorInterface
{
    /// <summary>
    /// One bit per joystick button; 0 releases the buttons.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=1, Size=8)]
    public struct JoystickAction : IAction
    {
        public UInt32 Buttons;

        public ActionType ActionType { get { return ActionType.Joystick; } }
    }
}
