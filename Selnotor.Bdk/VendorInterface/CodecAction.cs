/*
 * Codec action with no fields, padded to the 8-byte slot actions share.
 */
using System.Runtime.InteropServices;

namespace Selnotor.Bdk.VendorInterface
{
    [StructLayout(LayoutKind.Sequential, Pack=1, Size=8)]
    public struct CodecAction : IAction
    {
        public ActionType ActionType { get { return ActionType.Codec; } }
    }
}
