namespace Selnotor.SelriNo.Utils.Help
{
    /// <summary>
    /// One member per section of help.xml; a section's Uri attribute names its member.
    /// </summary>
    public enum HelpSectionUri
    {
        DeviceConfiguration,
        NoneAction,
        KeyboardAction,
        MouseAction,
        JoystickAction,
        KeycodeAction,
        LedAction,
        VolumeAction,
        ExecSpeechAction
    }
}
