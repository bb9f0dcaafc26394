/*
 * Holds the device configurations for the whole process, loaded once from the device
 * configurations file by the static constructor before the class is first used.
 */
using System.Collections.Generic;
using Selnotor.SelriNo.Configuration;


namespace Selnotor.SelriNo.Utils
{
    public class StaticUtility
    {
        #region Properties
        public static List<DeviceConfiguration> Configurations { get; set; }
        #endregion
        static StaticUtility()
        {
            Configurations = ConfigurationReader.ReadDeviceConfigurationsFromFile(SpecialFiles.DeviceConfigurationsFileName);
        }

    }
}
