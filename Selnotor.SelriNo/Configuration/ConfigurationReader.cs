/*
 * Loads device descriptions from an XML file into plain data classes.
 * ReadDeviceConfigurationsFromFile turns each DeviceConfiguration element into a
 * DeviceConfiguration. Its attributes become the name, manufacturer, image and product ids, and
 * its DeviceObject and LedDeviceObject children fill two lists, each entry with an ImagePosition
 * parsed from a comma-separated string. LED colors arrive as a hex bitmask that LoadColorsFromHex
 * expands against the Color enum. Each call builds a new list, and nothing is kept between calls.
 */
using System.Collections.Generic;
using System.Xml;
using Selnotor.Bdk.VendorInterface;

namespace Selnotor.SelriNo.Configuration
{
    public class Settings
    {
        public Settings()
        {
            // Update checks on startup default to on, so callers must set this to false to turn
            // them off.
            this.CheckForUpdatesOnStartup = true;
        }

        public bool CheckForUpdatesOnStartup { get; set; }
    }

    /// <summary>
    /// Rectangle on the device image, filled from PositionOnImage in the order X, Y, Width, Height.
    /// </summary>
    public class ImagePosition
    {
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
    }

    public class LedDeviceObject
    {
        public int Index { get; set; }
        public ImagePosition ImagePosition { get; set; }
        public string Name { get; set; }
        public List<Color> Colors { get; set; }
    }

    public class DeviceObject
    {
        public int Index { get; set; }
        public ObjectType ObjectType { get; set; }
        public ImagePosition ImagePosition { get; set; }
        public string Name { get; set; }
    }

    public class DeviceConfiguration
    {
        /// <summary>
        /// Parsed from hex text, with a "*" entry stored as 0.
        /// </summary>
        public List<int> ProductIds { get; set; }
        public string Name { get; set; }
        public string Manufacturer { get; set; }
        public string ImageFileName { get; set; }
        public List<DeviceObject> DeviceObjects { get; set; }
        public List<LedDeviceObject> LedDeviceObjects { get; set; }
    }

    public class ConfigurationReader
    {
        public static List<DeviceConfiguration> ReadDeviceConfigurationsFromFile(string fileName)
        {
            var doc = new XmlDocument();
            // A missing or malformed file makes Load throw before any configuration is built.
            doc.Load(fileName);

            // Matches DeviceConfiguration elements at any depth, not only children of the root
            // element.
            var deviceNodes = doc.GetElementsByTagName("DeviceConfiguration");
            var deviceConfigurations = new List<DeviceConfiguration>();

            foreach (XmlNode deviceConfigurationNode in deviceNodes)
            {
                var deviceConfiguration = new DeviceConfiguration();

                // A missing attribute makes GetNamedItem return null, so reading Value throws.
                deviceConfiguration.ImageFileName = deviceConfigurationNode.Attributes.GetNamedItem("Image").Value;
                deviceConfiguration.Name = deviceConfigurationNode.Attributes.GetNamedItem("Name").Value;
                deviceConfiguration.Manufacturer = deviceConfigurationNode.Attributes.GetNamedItem("Manufacturer").Value;
                deviceConfiguration.DeviceObjects = new List<DeviceObject>();
                deviceConfiguration.LedDeviceObjects = new List<LedDeviceObject>();
                deviceConfiguration.ProductIds = new List<int>();
                // Each comma-separated piece is read as base 16, so "046D,C215" gives 1133 and
                // 49685.
                var productIds = deviceConfigurationNode.Attributes.GetNamedItem("ProductId").Value.Split(',');

                foreach (var productId in productIds)
                {
                    if (productId == "*")
                        deviceConfiguration.ProductIds.Add(0);
                    else
                        deviceConfiguration.ProductIds.Add(System.Convert.ToInt32(productId, 16));
                }

                // Only direct children are visited, and nodes with any other name, such as
                // comments, match neither check and are skipped.
                foreach (XmlNode deviceObjectNode in deviceConfigurationNode.ChildNodes)
                {
                    if (deviceObjectNode.Name == "DeviceObject")
                    {
                        var deviceObject = new DeviceObject();
                        deviceObject.Index = int.Parse(deviceObjectNode.Attributes.GetNamedItem("Index").Value);
                        // Type is parsed as a byte, so values above 255 throw before the cast,
                        // while in-range numbers with no matching ObjectType member are kept
                        // unchecked.
                        deviceObject.ObjectType = (ObjectType) byte.Parse(deviceObjectNode.Attributes.GetNamedItem("Type").Value);
                        deviceObject.Name = deviceObjectNode.Attributes.GetNamedItem("Name").Value;

                        var imagePosition = deviceObjectNode.Attributes.GetNamedItem("PositionOnImage").Value;
                        // At least four integers are needed, so "10,20,64,32" gives X=10, Y=20,
                        // Width=64, Height=32. Fewer pieces throw, and any extra pieces are
                        // ignored.
                        var imagePositions = imagePosition.Split(',');

                        ImagePosition objectPosition = new ImagePosition();
                        objectPosition.X = int.Parse(imagePositions[0]);
                        objectPosition.Y = int.Parse(imagePositions[1]);
                        objectPosition.Width = int.Parse(imagePositions[2]);
                        objectPosition.Height = int.Parse(imagePositions[3]);
                        deviceObject.ImagePosition = objectPosition;

                        deviceConfiguration.DeviceObjects.Add(deviceObject);
                    }

                    if (deviceObjectNode.Name == "LedDeviceObject")
                    {
                        var deviceObject = new LedDeviceObject();
                        deviceObject.Index = int.Parse(deviceObjectNode.Attributes.GetNamedItem("Index").Value);
                        deviceObject.Name = deviceObjectNode.Attributes.GetNamedItem("Name").Value;
                        // The Colors attribute is hex text, so "5" becomes the mask 5 before it is
                        // expanded.
                        deviceObject.Colors = LoadColorsFromHex(
                            System.Convert.ToInt32(deviceObjectNode.Attributes.GetNamedItem("Colors").Value, 16)
                            );

                        var imagePosition = deviceObjectNode.Attributes.GetNamedItem("PositionOnImage").Value;
                        var imagePositions = imagePosition.Split(',');

                        var objectPosition = new ImagePosition();
                        objectPosition.X = int.Parse(imagePositions[0]);
                        objectPosition.Y = int.Parse(imagePositions[1]);
                        objectPosition.Width = int.Parse(imagePositions[2]);
                        objectPosition.Height = int.Parse(imagePositions[3]);
                        deviceObject.ImagePosition = objectPosition;

                        deviceConfiguration.LedDeviceObjects.Add(deviceObject);
                    }
                }
                // Added even with empty object lists, so a configuration without children still
                // appears.
                deviceConfigurations.Add(deviceConfiguration);
            }

            return deviceConfigurations;
        }

        /// <summary>
        /// Keeps each Color member whose bits are all set in the mask. With members valued 1, 2 and
        /// 4, mask 5 yields the members valued 1 and 4. A member valued 0 always passes, because 0
        /// &amp; mask equals 0.
        /// </summary>
        public static List<Color> LoadColorsFromHex(int mask)
        {
            var colorList = new List<Color>();
            foreach (Color color in Color.GetValues(typeof(Color)))
            {
                if (((int) color & mask) == (int) color)
                    colorList.Add(color);
            }

            return colorList;
        }
    }
}
