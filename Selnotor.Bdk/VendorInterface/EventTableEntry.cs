using System.Runtime.InteropServices;

namespace Selnotor.Bdk.VendorInterface
{
    /// <summary>
    /// One row of the device's event table: an event and the action it triggers. The actions
    /// share one 8-byte slot; ActionType tells which one is meant.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack=1)]
    public struct EventTableEntry
    {
        [FieldOffset(0)]
        public Event Event;

        [FieldOffset(3)]
        public ActionType ActionType;

        [FieldOffset(4)]
        public BarcodeAction BarcodeAction;
        [FieldOffset(4)]
        public CodecAction CodecAction;
        [FieldOffset(4)]
        public ExecSpeechAction ExecSpeechAction;
        [FieldOffset(4)]
        public JoystickAction JoystickAction;
        [FieldOffset(4)]
        public KeyboardAction KeyboardAction;
        [FieldOffset(4)]
        public KeycodeAction KeycodeAction;
        [FieldOffset(4)]
        public LedAction LedAction;
        [FieldOffset(4)]
        public MouseAction MouseAction;
        [FieldOffset(4)]
        public MouseClickAction MouseClickAction;
        [FieldOffset(4)]
        public EmptyAction EmptyAction;
        [FieldOffset(4)]
        public StringAction StringAction;
        [FieldOffset(4)]
        public VolumeAction VolumeAction;
    }
}
