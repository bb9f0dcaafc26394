using System.Runtime.InteropServices;

namespace Selnotor.Bdk.VendorInterface
{
    /// <summary>
    /// Button states are 0 unchanged, 1 press, 2 release; X, Y and Z are relative moves.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=1, Size=8)]
    public struct MouseAction : IAction
    {
        public byte Button1;
        public byte Button2;
        public byte Button3;
        public sbyte X;
        public sbyte Y;
        public sbyte Z;

        public ActionType ActionType { get { return ActionType.Mouse; } }
    }
}
