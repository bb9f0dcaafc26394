using System;
using System.Runtime.InteropServices;

namespace Selnotor.Bdk.VendorInterface
{
    /// <summary>
    /// A voice command (SpeechData is its id) or an engine mic state (1 on, 2 off, 3 sleeping).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=1, Size=8)]
    public struct ExecSpeechAction : IAction
    {
        public SpeechVoiceCommand SpeechCommand;
        public UInt16 SpeechData;

        public ActionType ActionType { get { return ActionType.ExecSpeech; } }
    }
}
