/*
 * Gives events and actions the names the user sees. Most names match the enum member's name, but a
 * few differ: Led shows as "LED" and Keycode as "Key codes".
 */
using Selnotor.Bdk.VendorInterface;

namespace Selnotor.SelriNo.Utils
{
    /// <summary>
    /// Names of events and actions as the user sees them.
    /// </summary>
    public class Convert
    {
        public static string ToDisplayName(EventType eventType)
        {
            switch (eventType)
            {
                case EventType.Press:
                    return "Press";

                case EventType.Release:
                    return "Release";

                default:
                    // An event type without a case shows its enum name, so every value gets some
                    // text.
                    return eventType.ToString();
            }
        }

        /// <summary>
        /// The listed action types get fixed English text, in the same way as events.
        /// </summary>
        public static string ToDisplayName(ActionType actionType)
        {
            switch (actionType)
            {
                case ActionType.None:
                    return "None";

                case ActionType.Keyboard:
                    return "Keyboard";

                case ActionType.Mouse:
                    return "Mouse";

                case ActionType.Joystick:
                    return "Joystick";

                case ActionType.Led:
                    return "LED";

                case ActionType.Volume:
                    return "Volume";

                case ActionType.Keycode:
                    return "Key codes";

                case ActionType.ExecSpeech:
                    return "Speech command";

                case ActionType.MouseClick:
                    return "Mouse click";

                case ActionType.MultiAction:
                    return "Multi action";

                default:
                    // Action types not listed above fall back to their enum name instead of
                    // failing.
                    return actionType.ToString();
            }
        }
    }
}
