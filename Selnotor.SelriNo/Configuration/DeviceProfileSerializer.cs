/*
 * Reads and writes lists of device profiles as an XML file. Serialize writes a DeviceProfiles root
 * holding one DeviceProfile element per profile, with the name and hexadecimal product id as
 * attributes and the event table as base64 text. DeSerialize finds those elements again and
 * rebuilds a profile from each.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;

namespace Selnotor.SelriNo.Configuration
{
    internal class DeviceProfileSerializer
    {
        #region Public Methods

        public static List<DeviceProfile> DeSerialize(string filename)
        {
            List<DeviceProfile> profiles = new List<DeviceProfile>();

            // A missing file yields an empty list rather than an error.
            if (!File.Exists(filename))
                return profiles;

            XmlDocument document = new XmlDocument();
            // With no resolver, external resources such as DTDs referenced by the file are not
            // fetched while loading.
            document.XmlResolver = null;
            document.Load(filename);
            XmlNodeList profileNodes = document.GetElementsByTagName("DeviceProfile");
            foreach (XmlNode node in profileNodes)
            {
                DeviceProfile profile = new DeviceProfile();
                profile.ProfileName = node.Attributes.GetNamedItem("ProfileName").Value;
                // Parsed in base 16, and Convert.ToInt32 accepts the 0x prefix that Serialize
                // writes, so "0x1A" becomes 26.
                profile.ProductId = Convert.ToInt32(node.Attributes.GetNamedItem("ProductId").Value, 16);
                // The event table is the element's text, written as base64 by Serialize; an empty
                // element gives an empty table.
                profile.RawEventTable = Convert.FromBase64String(node.InnerText);
                profiles.Add(profile);
            }

            return profiles;
        }

        public static void Serialize(string filename, List<DeviceProfile> profiles)
        {
            using (XmlTextWriter writer = new XmlTextWriter(filename, Encoding.UTF8))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("DeviceProfiles");
                writer.WriteAttributeString("Version", "1.0.0");
                foreach (DeviceProfile profile in profiles)
                {
                    writer.WriteStartElement("DeviceProfile");
                    writer.WriteStartAttribute("ProfileName");
                    writer.WriteString(profile.ProfileName);
                    writer.WriteEndAttribute();
                    writer.WriteStartAttribute("ProductId");
                    // Written as 0x plus uppercase hex, so 26 becomes "0x1A", which DeSerialize
                    // reads back in base 16.
                    writer.WriteValue(string.Format("0x{0:X}", profile.ProductId));
                    writer.WriteEndAttribute();
                    writer.WriteBase64(profile.RawEventTable, 0, profile.RawEventTable.Length);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndDocument();
            }
        }
        #endregion
    }
}
