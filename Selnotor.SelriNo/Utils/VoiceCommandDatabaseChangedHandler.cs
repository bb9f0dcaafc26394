/*
 * A callback with no arguments: handlers learn only that a change happened.
 */
namespace Selnotor.SelriNo.Utils
{
    public delegate void VoiceCommandDatabaseChangedHandler();
}
