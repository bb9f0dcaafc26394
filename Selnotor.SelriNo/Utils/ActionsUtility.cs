/*
 * Turns action data into values for the UI. One method picks the action object that matches an
 * event-table entry's ActionType, and the others build a short English description of an action.
 * GetActionDescription dispatches on the action's type to the per-type builders. It turns any
 * exception, whether from a failed cast, a failed lookup or an out-of-range value, into an empty
 * string. Types with no builder also get an empty description.
 */
namespace Selnotor.SelriNo.Utils
{
    using System;
    using Selnotor.SelriNo.Configuration;
    using Selnotor.SelriNo.Controls.Actions;
    using Selnotor.Bdk.VendorInterface;

    public class ActionsUtility
    {
        public static IAction GetEventTableEntryAction( EventTableEntry ete )
        {
            // Each ActionType maps to its own property of the entry; a value outside the listed
            // ones gets EmptyAction, the same as None.
            switch( ete.ActionType )
            {
                case ActionType.Barcode:
                    return ete.BarcodeAction;

                case ActionType.Codec:
                    return ete.CodecAction;

                case ActionType.ExecSpeech:
                    return ete.ExecSpeechAction;

                case ActionType.Joystick:
                    return ete.JoystickAction;

                case ActionType.Keyboard:
                    return ete.KeyboardAction;

                case ActionType.Keycode:
                    return ete.KeycodeAction;

                case ActionType.Led:
                    return ete.LedAction;

                case ActionType.Mouse:
                    return ete.MouseAction;

                case ActionType.MouseClick:
                    return ete.MouseClickAction;

                case ActionType.None:
                    return ete.EmptyAction;

                case ActionType.String:
                    return ete.StringAction;

                case ActionType.Volume:
                    return ete.VolumeAction;

                default:
                    return ete.EmptyAction;
            }
        }

        public static string GetKeyboardActionDescription( KeyboardAction action )
        {
            // The text is fixed; the key data in the action is not read.
            return "Send key stroke to the host.";
        }

        /// <summary>
        /// Maps an indicator to a button state by its remainder: 0 is unchanged, 1 pressed, 2
        /// released. For example, 4 gives 4 % 3 = 1, pressed. A negative value leaves a negative
        /// remainder and gives an empty string.
        /// </summary>
        static string MouseButtonStatusIndicatorToString( int indicator )
        {
            switch( indicator % 3 )
            {
                case 0:
                    return "unchaged";

                case 1:
                    return "pressed";

                case 2:
                    return "released";

                default:
                    return "";
            }
        }

        public static string GetMouseActionDescription( MouseAction action )
        {
            string res = "";

            // Button1 fills the left slot, Button3 the middle slot and Button2 the right slot.
            res += string.Format("Send mouse left button {0}, middle button {1}, right button {2} to the host. ",
                                 MouseButtonStatusIndicatorToString(action.Button1), 
                                 MouseButtonStatusIndicatorToString(action.Button3),
                                 MouseButtonStatusIndicatorToString(action.Button2));

            // X, Y and Z are printed as stored, with Z as the wheel value.
            res += string.Format("Change mouse position for x: {0}, y: {1}, mouse wheel: {2}.", 
                                 action.X, action.Y, action.Z );

            return res;
        }

        public static string GetJoystickActionDescription( JoystickAction action )
        {
            string description = "";
            
            // Zero means no button, which is described as a release.
            if (action.Buttons == 0)
            {
                description = "Send joystick button release to the host.";
            }
            else
            {
                // One is added to the index from GetButtonIndex, so an index of 0 reads as button
                // 1.
                int number = JoystickActionUserControl.GetButtonIndex(action.Buttons) + 1;

                description = string.Format("Send joystick button {0} click to the host.", number);
            }

            return description;
        }

        public static string GetLedActionDescription( LedAction action )
        {
            string description = "";

            // A Color of 0 means off, and the blink rate is then not mentioned.
            if( action.Color != 0 )
            {
                // The number becomes a Color member whose name is lowercased. Enum.GetName gives
                // null for a value with no member, ToLower then throws, and GetActionDescription
                // returns an empty string.
                description = string.Format("Turn LED on ({0} color).",
                                            Enum.GetName(typeof(Color), 
                                            LedActionUserControl.FromIntToColor(action.Color)).ToLower() );

                // The blink rate is appended only when nonzero, as the raw number.
                if( action.BlinkRate != 0 )
                {
                    description += string.Format(" Blink rate {0}.", action.BlinkRate);
                }
            }
            else
            {
                description = "Turn LED off.";
            }

            return description;
        }

        public static string GetVolumeActionDescription( VolumeAction action )
        {
            string description = "";

            // MicMute and SpeakerMute use 0 unchanged, 1 mute, 2 unmute and 3 toggle; any other
            // value adds no sentence. For example, MicMute 3, SpeakerMute 0 and SpeakerVolumeInc 2
            // give "Toggle (mute/unmute) microphone. Speaker unchanged. Increase speaker volume. "
            // with a trailing space.
            switch( action.MicMute )
            {
                case 0:
                    description += "Microphone unchanged. ";
                    break;

                case 1:
                    description += "Mute microphone. ";
                    break;

                case 2:
                    description += "Unmute microphone. ";
                    break;

                case 3:
                    description += "Toggle (mute/unmute) microphone. ";
                    break;
            }

            // The volume fields act only as flags: any positive amount adds a sentence, the size
            // is not shown, and decrease and increase can both appear.
            if( action.MicVolumeDec > 0 )
            {
                description += string.Format("Decrease microphone volume. ");
            }

            if( action.MicVolumeInc > 0 )
            {
                description += string.Format("Increase microphone volume. ");
            }

            switch( action.SpeakerMute )
            {
                case 0:
                    description += "Speaker unchanged. ";
                    break;

                case 1:
                    description += "Mute spekaer. ";
                    break;

                case 2:
                    description += "Unmute speaker. ";
                    break;

                case 3:
                    description += "Toggle (mute/unmute) speaker. ";
                    break;
            }

            if( action.SpeakerVolumeDec > 0 )
            {
                description += string.Format("Decrease speaker volume. ");
            }

            if( action.SpeakerVolumeInc > 0 )
            {
                description += string.Format("Increase speaker volume. ");
            }

            return description;
        }

        /// <summary>
        /// SpeechData is the voice command's Id, or 1-based for an engine mic command (1 is "On").
        /// A new VoiceCommandDatabaseManager is built on every call. An unknown Id or an
        /// out-of-range value throws, and the caller turns that into an empty description. Other
        /// SpeechCommand values give an empty string.
        /// </summary>
        public static string GetExecSpeechActionDescription( ExecSpeechAction action )
        {
            string description = "";

            switch( action.SpeechCommand )
            {
                case SpeechVoiceCommand.AT_SPEECH_VOICE_CMD:
                    var database = new VoiceCommandDatabaseManager();

                    description = string.Format("Voice command: \"{0}\".", database.GetForId(action.SpeechData).Text);
                    break;

                case SpeechVoiceCommand.AT_SPEECH_MIC_CMD:
                    var strings = new string[] { "On", "Off", "Sleeping" };

                    // SpeechData 3 gives strings[2], "Sleeping"; 0 or anything above 3 throws
                    // IndexOutOfRangeException.
                    description = string.Format("Engine mic command: \"{0}\".", strings[action.SpeechData - 1] );
                    break;
            }

            return description;
        }

        public static string GetKeycodesActionDescription( KeycodeAction action )
        {
            // The text is fixed; the keycodes themselves are not read.
            return "Sends string to the host.";
        }

        public static string GetActionDescription( IAction action )
        {
            try
            {
                // If the action's concrete type doesn't match its ActionType, the cast throws
                // InvalidCastException, which is caught below.
                switch( action.ActionType )
                {
                    case ActionType.Keyboard:
                        return GetKeyboardActionDescription( (KeyboardAction)action );

                    case ActionType.Mouse:
                        return GetMouseActionDescription( (MouseAction)action );

                    case ActionType.Joystick:
                        return GetJoystickActionDescription((JoystickAction)action);

                    case ActionType.Led:
                        return GetLedActionDescription( (LedAction)action );

                    case ActionType.Volume:
                        return GetVolumeActionDescription( (VolumeAction)action );

                    case ActionType.ExecSpeech:
                        return GetExecSpeechActionDescription( (ExecSpeechAction)action );

                    case ActionType.Keycode:
                        return GetKeycodesActionDescription( (KeycodeAction)action );
                }

                // Barcode, Codec, MouseClick, None and String have no description.
                return "";
            }
            catch
            {
                return "";
            }
        }
    }
}
