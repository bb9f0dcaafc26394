/*
 * Builds the paths the program uses. Per-user data goes under LocalApplicationData in a nested
 * vendor folder and is created on demand. Installation paths sit beside the running executable and
 * are never created. Startup folders are also given for Windows and Linux.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Selnotor.SelriNo.Utils
{
    class SpecialFolders
    {
        static string CONFIGURATION = "Configuration";
        static string FIRMWARE = "Firmware";
        static string HELP = "Help";
        static string USBUTILS = "UsbUtils";
        /// <summary>
        /// Uses DirectorySeparatorChar so that the two-level folder name fits the separator of the
        /// running OS.
        /// </summary>
        static string SELNOTOR_SELRINO = "SelnoTor Speech" + Path.DirectorySeparatorChar + "SelriNo.net";
        static string LINUX_STARTUP_FOLDER = "/etc/xdg/autostart/";

        /// <summary>
        /// Every read calls CreateFolderIf, so each access checks the disk and may create the
        /// folder.
        /// </summary>
        public static string Local
        {
            get
            {
                return CreateFolderIf(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), SELNOTOR_SELRINO));
            }
        }

        public static string LocalConfiguration
        {
            get
            {
                // Reading Local first creates the parent folder before the subfolder is checked.
                return CreateFolderIf(Path.Combine(Local, CONFIGURATION));
            }
        }

        public static string LocalFirmware
        {
            get
            {
                return CreateFolderIf(Path.Combine(Local, FIRMWARE));
            }
        }

        public static string Installation
        {
            get
            {
                // Takes the folder of the running executable. It does not depend on the current
                // working directory.
                return System.IO.Path.GetDirectoryName(Application.ExecutablePath);
            }
        }

        public static string InstallationHelp
        {
            get
            {
                return Path.Combine(Installation, HELP);
            }
        }

        public static string InstallationConfiguration
        {
            get
            {
                return Path.Combine(Installation, CONFIGURATION);
            }
        }

        public static string InstallationFirmware
        {
            get
            {
                return Path.Combine(Installation, FIRMWARE);
            }
        }

        public static string InstallationUsbUtils
        {
            get
            {
                return Path.Combine(Installation, USBUTILS);
            }
        }

        /// <summary>
        /// Returns the same path it was given. Directory.CreateDirectory also creates any missing
        /// parent folders.
        /// </summary>
        public static string CreateFolderIf(string folder)
        {
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            return folder;
        }

        public static string Startup
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.Startup);
            }
        }

        /// <summary>
        /// This is a fixed absolute path with a trailing slash, and it is not created or checked.
        /// </summary>
        public static string LinuxStartupFolder
        {
            get
            {
                return LINUX_STARTUP_FOLDER;
            }
        }
    }
}
