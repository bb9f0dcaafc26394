/*
 * Tests of the voice command database. Each test changes a manager, saves it, and then reads the
 * result back through a fresh manager or through an action description. Reading back this way
 * checks the saved file, not just the list held in memory.
 */
using System.IO;
using Selnotor.Bdk.VendorInterface;
using Selnotor.SelriNo.Configuration;
using Selnotor.SelriNo.Utils;
using Xunit;

namespace Selnotor.SelriNo.Tests
{
    /// <summary>
    /// The voice commands live in the user's copy of the shipped database (ids 1 to 4); each test
    /// puts the shipped copy back.
    /// </summary>
    public class VoiceCommandTests
    {
        public VoiceCommandTests()
        {
            // xUnit creates a new instance of the class for each test, so this runs before every
            // test.
            Ui.Prepare();
        }

        static void Restore()
        {
            // The local file already exists, so the copy would throw an IOException without the
            // overwrite flag.
            File.Copy(SpecialFiles.VoiceCommandDatabaseInstallationFileName, SpecialFiles.VoiceCommandDatabaseLocalFileName, true);
        }

        static string Describe(ushort id)
        {
            // SpeechData carries the voice command id that the description looks up.
            return ActionsUtility.GetActionDescription(new ExecSpeechAction { SpeechCommand = SpeechVoiceCommand.AT_SPEECH_VOICE_CMD, SpeechData = id });
        }

        [Fact]
        public void VoiceCommandsAreAddedAndRemovedWithTheNextUniqueId()
        {
            try
            {
                var database = new VoiceCommandDatabaseManager();
                int changes = 0;
                // The event is static, so the handler is removed before the count is checked, or
                // it would keep counting in later tests.
                VoiceCommandDatabaseChangedHandler changed = () => changes++;
                VoiceCommandDatabaseManager.VoiceCommandDatabaseChanged += changed;

                database.AddVoiceCommand(new VoiceCommand { Id = database.GetNextUniqueId(), Text = "open mail" });
                database.SaveVoiceCommandDatabaseToFile();
                // With ids 1 to 4 taken, the next unique id is 5.
                Assert.Equal("open mail", new VoiceCommandDatabaseManager().GetForId(5).Text);

                // The lowest free id is taken first.
                database.RemoveVoiceCommand(database.GetForId(3));
                Assert.Equal(3, database.GetNextUniqueId());
                database.RemoveVoiceCommand(database.GetForId(1));
                Assert.Equal(1, database.GetNextUniqueId());
                database.SaveVoiceCommandDatabaseToFile();
                VoiceCommandDatabaseManager.VoiceCommandDatabaseChanged -= changed;
                // The test expects two events over one add, two removes and two saves.
                Assert.Equal(2, changes);
                Assert.Null(new VoiceCommandDatabaseManager().GetForId(3));
            }
            finally
            {
                // This runs even when an assertion fails, so saved changes never carry over to the
                // next test.
                Restore();
            }
        }

        [Fact]
        public void ASpeechActionNamingARemovedVoiceCommandHasAnEmptyDescription()
        {
            try
            {
                var database = new VoiceCommandDatabaseManager();
                database.RemoveVoiceCommand(database.GetForId(2));
                database.SaveVoiceCommandDatabaseToFile();

                // The action names its command by Id, not by position in the database.
                Assert.Equal("", Describe(2));
                Assert.Equal("Voice command: \"new paragraph\".", Describe(3));
            }
            finally
            {
                Restore();
            }
        }
    }
}
