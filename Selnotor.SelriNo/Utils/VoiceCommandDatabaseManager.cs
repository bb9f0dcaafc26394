using System;
using System.Collections.Generic;
using Selnotor.SelriNo.Configuration;
using Selnotor.Log;
using System.IO;
using System.Xml.Serialization;

namespace Selnotor.SelriNo.Utils
{
    /// <summary>
    /// Wraps the local voice command database file, loading it once per instance and writing it
    /// back on demand.
    /// </summary>
    public class VoiceCommandDatabaseManager
    {
        #region Static Methods

        /// <summary>
        /// Runs once per process, before any instance is built, so the constructor can find a local
        /// copy on first run; an existing local file is never overwritten.
        /// </summary>
        static VoiceCommandDatabaseManager()
        {
            // first time through, make a copy of the build installation version of our database
            // and store it in the app's output folder.

            if (!File.Exists(SpecialFiles.VoiceCommandDatabaseLocalFileName) && File.Exists(SpecialFiles.VoiceCommandDatabaseInstallationFileName))
            {
                File.Copy(SpecialFiles.VoiceCommandDatabaseInstallationFileName, SpecialFiles.VoiceCommandDatabaseLocalFileName);
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised after a successful save; all instances share this one static event.
        /// </summary>
        public static event VoiceCommandDatabaseChangedHandler VoiceCommandDatabaseChanged;

        #endregion

        #region Constructor

        public VoiceCommandDatabaseManager()
        {
            Database = new VoiceCommandDatabase();

            // A missing or unreadable file leaves the empty database from above, so Database is
            // never null after construction.
            if (File.Exists(SpecialFiles.VoiceCommandDatabaseLocalFileName))
            {
                try
                {
                    using (FileStream fs = new FileStream(SpecialFiles.VoiceCommandDatabaseLocalFileName, FileMode.Open, FileAccess.Read))
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(VoiceCommandDatabase));
                        Database = (VoiceCommandDatabase)serializer.Deserialize(fs);
                    }
                }
                catch
                {
                    // ignore errors, since healing is not possible here
                }
            }
        }

        #endregion

        #region Properties

        public VoiceCommandDatabase Database { get; set; }

        #endregion

        #region Methods

        public VoiceCommand GetForId(int id)
        {
            foreach (VoiceCommand command in Database.VoiceCommands)
            {
                if (command.Id == id)
                {
                    return command;
                }
            }

            // none found
            return null;
        }

        public void AddVoiceCommand(VoiceCommand command)
        {
            Database.VoiceCommands.Add(command);
        }

        public void RemoveVoiceCommand(VoiceCommand command)
        {
            Database.VoiceCommands.Remove(command);
        }

        /// <summary>
        /// Returns the lowest free id of at least 1. Ids {1, 2, 4} give 3, {2, 3} gives 1, {1, 2,
        /// 3} gives 4. Duplicate ids give a gap of 0 and are passed over.
        /// </summary>
        public int GetNextUniqueId()
        {
            if (Database.VoiceCommands.Count == 0)
            {
                // default id is 1 
                return 1;
            }
                
            // find the next highest unique id

            List<int> currentIds = new List<int>();

            foreach (VoiceCommand cmd in Database.VoiceCommands)
            {
                currentIds.Add(cmd.Id);
            }

            // The gap search below relies on ascending order.
            currentIds.Sort();

            // if the first number in our list is not a 1, then 1 is free, so return it
            if (currentIds[0] > 1)
            {
                return 1;
            }

            // go through our list until we find a number that is not connected, which we then return
            for (int i = 0; i < currentIds.Count; i++)
            {
                // Index 0 is skipped because there is no earlier id to compare against.
                if ((i > 0) && (currentIds[i] - currentIds[i - 1] > 1))
                {
                    return (currentIds[i - 1] + 1);
                }
            }
            
            // if there were no opportunist numbers, then return the next unique one incrementally from the highest
            return (currentIds[currentIds.Count - 1]) + 1;
        }

        /// <summary>
        /// FileMode.Create truncates the old file before writing. A serialization failure is not
        /// caught here, and observers are notified only when the write succeeds.
        /// </summary>
        public void SaveVoiceCommandDatabaseToFile()
        {
            using (FileStream fs = new FileStream(SpecialFiles.VoiceCommandDatabaseLocalFileName, FileMode.Create, FileAccess.Write))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(VoiceCommandDatabase));
                serializer.Serialize(fs, Database);
            }

            // A failing observer is logged so the save itself still counts as done.
            try
            {
                // notify any observers that the database has changed
                if (VoiceCommandDatabaseChanged != null)
                {
                    VoiceCommandDatabaseChanged();
                }
            }
            catch (Exception e)
            {
                Logger.Log("ERROR: {0} - stack trace {1}", e.Message, e.StackTrace);
            }
        }

        #endregion
    }
}
