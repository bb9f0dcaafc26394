// A stand-in for the Windows speech engine's COM library (DNSTools), which is not available here.
// It holds only the members the program calls; there is no engine behind it, so it keeps the
// state the calls set and nothing more.
namespace DNSTools
{
    public enum DgnMicStateConstants
    {
        dgnmsOn,
        dgnmsOff,
        dgnmsSleeping
    }

    public class DgnEngineControlClass
    {
        bool _registered;

        public void Register(object site)
        {
            _registered = true;
        }

        /// <summary>
        /// Without an engine the text goes nowhere; an unregistered object refuses, as the engine
        /// would.
        /// </summary>
        public void RecognitionMimic(string text, int flags)
        {
            if (!_registered)
                throw new System.InvalidOperationException("The engine control is not registered.");
        }
    }

    public class DgnMicBtnClass
    {
        bool _registered;
        DgnMicStateConstants _micState = DgnMicStateConstants.dgnmsOff;

        public void Register(object site)
        {
            _registered = true;
        }

        public DgnMicStateConstants MicState
        {
            get { return _micState; }
            set
            {
                if (!_registered)
                    throw new System.InvalidOperationException("The microphone button is not registered.");
                _micState = value;
            }
        }
    }
}
