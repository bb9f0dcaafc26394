using System.Collections.Generic;

namespace Selnotor.SelriNo.Configuration
{
    public class VoiceCommandDatabase
    {
        public VoiceCommandDatabase()
        {
            VoiceCommands = new List<VoiceCommand>();
        }

        public List<VoiceCommand> VoiceCommands { get; set; }
    }

    /// <summary>
    /// A phrase handed to the speech engine; speech actions name it by Id.
    /// </summary>
    public class VoiceCommand
    {
        public int Id { get; set; }
        public string Text { get; set; }
    }
}
