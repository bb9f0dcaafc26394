/*
 * Builds the full paths of the files the application reads and writes by joining a fixed file name
 * to one of the folders from SpecialFolders. Each property recomputes its path on every read. Some
 * names exist in both an installation folder and a local configuration folder. InstallNewFilesIf
 * copies an installation file over its local copy when the installation file is at least as new by
 * creation time, archiving the old local file first.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Selnotor.SelriNo.Utils
{
    class SpecialFiles
    {
        static string _DeviceProfilesFileName = "DeviceProfiles.xml";
        static string _NoDevicePictureFileName = "no-device.PNG";
        static string _HelpFileName = "help.xml";
        static string _HtmlTemplate = "template.html";
        static string _DeviceConfigurationsFileName = "DeviceConfigurations.xml";
        static string _StartupScriptFileName = "SelriNo - Startup.lnk";
        static string _LinuxStartupScriptFileName = "selrino.desktop";
        static string _VoiceCommandDatabaseFileName = "VoiceCommandDatabase.xml";
        static string _HelpIndexFileName = "index.html";
        static string _UsbRemover = "Selnotor.UsbDriverRemoverCaller.exe";

        public static string UsbRemover
        {
            get
            {
                return Path.Combine(SpecialFolders.InstallationUsbUtils, _UsbRemover);
            }
        }

        /// <summary>
        /// Pairs with DeviceProfilesInstallationFileName: same file name, different folder.
        /// </summary>
        public static string DeviceProfilesLocalFileName
        {
            get
            {
                return Path.Combine(SpecialFolders.LocalConfiguration, _DeviceProfilesFileName);
            }
        }

        public static string DeviceProfilesInstallationFileName
        {
            get
            {
                return Path.Combine(SpecialFolders.InstallationConfiguration, _DeviceProfilesFileName);
            }
        }

        public static string VoiceCommandDatabaseLocalFileName
        {
            get
            {
                return Path.Combine(SpecialFolders.LocalConfiguration, _VoiceCommandDatabaseFileName);
            }
        }

        public static string VoiceCommandDatabaseInstallationFileName
        {
            get
            {
                return Path.Combine(SpecialFolders.InstallationConfiguration, _VoiceCommandDatabaseFileName);
            }
        }

        public static string NoDevicePictureFileName
        {
            get
            {
                return Path.Combine(SpecialFolders.InstallationConfiguration, _NoDevicePictureFileName);
            }
        }

        public static string HelpFileName
        {
            get
            {
                return Path.Combine(SpecialFolders.InstallationConfiguration, _HelpFileName);
            }
        }


        public static string HtmlTemplate
        {
            get
            {
                return Path.Combine(SpecialFolders.InstallationConfiguration, _HtmlTemplate);
            }
        }


        public static string DeviceConfigurationsFileName
        {
            get
            {
                return Path.Combine(SpecialFolders.InstallationConfiguration, _DeviceConfigurationsFileName);
            }
        }

        /// <summary>
        /// The source of the startup shortcut; WindowsStartupManager copies it to
        /// StartupScriptFileName.
        /// </summary>
        public static string StartupScriptInstallationFileName
        {
            get
            {
                return Path.Combine(SpecialFolders.Installation, _StartupScriptFileName);
            }
        }

        public static string StartupScriptFileName
        {
            get
            {
                return Path.Combine(SpecialFolders.Startup, _StartupScriptFileName);
            }
        }

        public static string LinuxStartupScriptFileName
        {
            get
            {
                return Path.Combine(SpecialFolders.LinuxStartupFolder, _LinuxStartupScriptFileName);
            }
        }

        /// <summary>
        /// The source of the desktop entry that LinuxStartupManager copies to
        /// LinuxStartupScriptFileName.
        /// </summary>
        public static string LinuxStartupScriptInstallationFileName
        {
            get
            {
                return Path.Combine(SpecialFolders.Installation, _LinuxStartupScriptFileName);
            }
        }

        public static string HelpIndexFileName
        {
            get
            {
                return Path.Combine(SpecialFolders.InstallationHelp, _HelpIndexFileName);
            }
        }

        /// <summary>
        /// The two files are compared only by creation time, not by content, and description is
        /// used only in the message text.
        /// </summary>
        public static void InstallNewFilesIf( 
            string installationFileName, 
            string localFileName,
            string description )
        {
            var installationFileInfo = new FileInfo( installationFileName );
            var localFileInfo = new FileInfo( localFileName );

            // The local file must exist: a missing local file reads as the earliest file time, so
            // the test passes and the archive copy below throws. A missing installation file reads
            // the same way, so nothing happens.
            if( installationFileInfo.CreationTime >= localFileInfo.CreationTime )
            {
                // Appends the current local time in sortable form with colons turned into dashes,
                // since Windows file names can't hold colons, giving the pattern
                // name.yyyy-MM-ddTHH-mm-ss.
                string newFileName = localFileName + "." + DateTime.Now.ToString( "s" ).Replace( ':', '-' );

                MessageBox.Show( "SelriNo has detected old " + description + " database from your previous installation.\n\n" +
                                 "It will be replaced with new " + description + " database from your current installation.\n\n" +
                                 "Your old " + description + " database will be archived to:\n" + newFileName, "Warning",
                                 MessageBoxButtons.OK, MessageBoxIcon.Warning );

                // The copy is made without overwrite, so an archive of the same name made within
                // the same second makes this throw and leaves the local file unchanged.
                File.Copy( localFileName, newFileName );

                // Overwrites the local copy with the installation file.
                File.Copy( installationFileName, localFileName, true );

                File.SetCreationTime( localFileName, installationFileInfo.CreationTime );

                // The final creation time is one second after the installation file's, so on later
                // runs the >= test fails. The local file is then kept until an installation file
                // with a later creation time arrives.
                File.SetCreationTime( localFileName, installationFileInfo.CreationTime + new TimeSpan( 0, 0, 1 ) );
            }
        }
    }
}
