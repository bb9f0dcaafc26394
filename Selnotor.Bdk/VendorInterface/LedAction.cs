using System.Runtime.InteropServices;

namespace Selnotor.Bdk.VendorInterface
{
    /// <summary>
    /// Color is a bit mask of the LED's colours, 0 turns the LED off; a BlinkRate of 0 means
    /// steady.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=1, Size=8)]
    public struct LedAction : IAction
    {
        public byte Color;
        public byte BlinkRate;

        public ActionType ActionType { get { return ActionType.Led; } }
    }
}
