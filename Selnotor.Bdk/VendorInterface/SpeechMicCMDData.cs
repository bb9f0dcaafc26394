/*
 * Ushort microphone states numbered from 1, so the zero default names no member.
 */
namespace Selnotor.Bdk.VendorInterface
{
    public enum SpeechMicCMDData : ushort
    {
        AT_SPEECH_MICON = 1,
        AT_SPEECH_MICOFF = 2,
        AT_SPEECH_SLEEPING = 3
    }
}
