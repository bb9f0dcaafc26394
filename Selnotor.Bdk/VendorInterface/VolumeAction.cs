using System.Runtime.InteropServices;

namespace Selnotor.Bdk.VendorInterface
{
    /// <summary>
    /// Mute fields are 0 unchanged, 1 mute, 2 unmute, 3 toggle; the volume fields step when
    /// nonzero.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=1, Size=8)]
    public struct VolumeAction : IAction
    {
        public byte MicMute;
        public byte MicVolumeDec;
        public byte MicVolumeInc;
        public byte SpeakerMute;
        public byte SpeakerVolumeDec;
        public byte SpeakerVolumeInc;

        public ActionType ActionType { get { return ActionType.Volume; } }
    }
}
