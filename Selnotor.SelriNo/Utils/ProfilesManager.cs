/*
 * Builds one in-memory list of device presets from an installation file and a local file, where a
 * local preset with the same product id and exact name takes the place of the shipped one. Local
 * presets are marked custom, and saving writes only the custom entries back to the local file
 * before rebuilding the list from both files. Rename and delete save at once.
 */
using System.Collections.Generic;
using Selnotor.SelriNo;
using Selnotor.SelriNo.Configuration;

namespace Selnotor.SelriNo.Utils
{
    public class ProfilesManager
    {
        List<DeviceProfile> DeviceProfiles { get; set; }

        public ProfilesManager()
        {
            RefreshProfiles();
        }

        private void RefreshProfiles()
        {
            List<DeviceProfile> productProfiles = DeviceProfileSerializer.DeSerialize(SpecialFiles.DeviceProfilesInstallationFileName);
            List<DeviceProfile> localProfiles = DeviceProfileSerializer.DeSerialize(SpecialFiles.DeviceProfilesLocalFileName);
            DeviceProfiles = new List<DeviceProfile>();
            bool hiddenByLocal;
            foreach (DeviceProfile p in productProfiles)
            {
                // Reset for each shipped preset, so one match cannot hide the presets after it.
                hiddenByLocal = false;
                foreach (DeviceProfile lp in localProfiles)
                {
                    if (lp.ProductId == p.ProductId)
                    {
                        // Case-sensitive match, so "Voice" and "voice" are kept as two
                        // presets.
                        if (string.Compare(lp.ProfileName, p.ProfileName) == 0)
                            hiddenByLocal = true;
                    }
                }
                if (!hiddenByLocal)
                    DeviceProfiles.Add(p);
            }
            foreach (DeviceProfile p in localProfiles)
            {
                // This flag is what SaveToFile uses to pick presets to write, so shipped presets
                // never go into the local file.
                p.Custom = true;
                DeviceProfiles.Add(p);
            }
        }

        /// <summary>
        /// The new list holds the same preset objects, so changing one changes the shared entry.
        /// </summary>
        public List<DeviceProfile> FilterForProductId(int productId)
        {
            List<DeviceProfile> list = new List<DeviceProfile>();
            foreach (DeviceProfile profile in DeviceProfiles)
            {
                if (profile.ProductId == productId)
                    list.Add(profile);
            }
            return list;
        }

        /// <summary>
        /// A profile added here is written only if its Custom flag is true.
        /// </summary>
        public void AddDeviceProfile(DeviceProfile profile)
        {
            DeviceProfiles.Add(profile);
        }

        public void SaveToFile()
        {
            List<DeviceProfile> customProfiles = new List<DeviceProfile>();
            foreach (DeviceProfile profile in DeviceProfiles)
                if (profile.Custom == true)
                    customProfiles.Add(profile);
            DeviceProfileSerializer.Serialize(SpecialFiles.DeviceProfilesLocalFileName, customProfiles);
            // Reread once all is saved, so a shipped preset that a removed or renamed one hid
            // shows again.
            RefreshProfiles();
        }

        /// <summary>
        /// Only a custom preset's new name persists, because the refresh after saving reloads
        /// shipped presets from the installation file.
        /// </summary>
        public void RenameProfile(DeviceProfile profile, string name)
        {
            profile.ProfileName = name;
            SaveToFile();
        }

        public void DeleteProfile(DeviceProfile profile)
        {
            // Removing a shipped preset lasts only until the refresh reloads it.
            DeviceProfiles.Remove(profile);
            SaveToFile();
        }
    }
}
