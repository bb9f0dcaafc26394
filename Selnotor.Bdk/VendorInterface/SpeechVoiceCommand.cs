/*
 * Ushort command kinds numbered from 1, so the zero default names no member.
 */
namespace Selnotor.Bdk.VendorInterface
{
    public enum SpeechVoiceCommand : ushort
    {
        AT_SPEECH_VOICE_CMD = 1,
        AT_SPEECH_MIC_CMD = 2
    }
}
