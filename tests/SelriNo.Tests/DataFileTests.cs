/*
 * Checks the data files shipped with the program. The configuration that lists product id 0x7001
 * must fit its picture, have no duplicate objects, and have exactly one LED object whose colors
 * are red, green and blue. The help file must hold a section for every HelpSectionUri value, and
 * the HTML template must contain the section placeholder. A second test shows that a configuration
 * element without all its required attributes makes the reader throw NullReferenceException.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Selnotor.SelriNo.Configuration;
using Selnotor.SelriNo.Utils;
using Selnotor.SelriNo.Utils.Help;
using Xunit;

namespace Selnotor.SelriNo.Tests
{
    public class DataFileTests
    {
        public DataFileTests()
        {
            // xUnit builds a new instance for each test, so Ui.Prepare runs before every test in
            // this class.
            Ui.Prepare();
        }

        [Fact]
        public void TheShippedDeviceConfigurationsAndHelpRead()
        {
            // Single fails unless exactly one configuration lists this product id.
            var configuration = ConfigurationReader.ReadDeviceConfigurationsFromFile(SpecialFiles.DeviceConfigurationsFileName)
                .Single(c => c.ProductIds.Contains(0x7001));
            // Every object sits on the picture, and no two objects share an index and a type.
            using (var picture = Image.FromFile(Path.Combine(SpecialFolders.InstallationConfiguration, configuration.ImageFileName)))
            {
                // Each object's rectangle must end inside the image, meaning X+Width ≤ width and
                // Y+Height ≤ height. The object's name labels any failure.
                Assert.All(configuration.DeviceObjects, o => Assert.True(o.ImagePosition.X + o.ImagePosition.Width <= picture.Width
                                                                         && o.ImagePosition.Y + o.ImagePosition.Height <= picture.Height, o.Name));
            }
            // Distinct over anonymous (Index, ObjectType) pairs makes the count smaller whenever a
            // pair repeats.
            Assert.Equal(configuration.DeviceObjects.Count, configuration.DeviceObjects.Select(o => new { o.Index, o.ObjectType }).Distinct().Count());
            Assert.Equal(new List<Configuration.Color> { Configuration.Color.Red, Configuration.Color.Green, Configuration.Color.Blue }, configuration.LedDeviceObjects.Single().Colors);

            var sections = HelpSerializer.DeSerialize(SpecialFiles.HelpFileName);
            // Enum.GetValues lists values in numeric order, as OrderBy does for the keys. Equality
            // therefore means one section per enum value and no extra sections.
            Assert.Equal(Enum.GetValues(typeof(HelpSectionUri)).Cast<HelpSectionUri>().ToList(), sections.Keys.OrderBy(k => k));
            Assert.Contains("${SECTION}", File.ReadAllText(SpecialFiles.HtmlTemplate));
        }

        [Fact]
        public void AConfigurationWithAMissingAttributeThrows()
        {
            string file = Path.GetTempFileName();
            try
            {
                // The element carries ProductId, Manufacturer and Image only, and the test fixes
                // the resulting exception type as NullReferenceException.
                File.WriteAllText(file, "<DeviceConfigurations><DeviceConfiguration ProductId=\"7001\" Manufacturer=\"M\" Image=\"d.PNG\" />" +
                                        "</DeviceConfigurations>");
                Assert.Throws<NullReferenceException>(() => ConfigurationReader.ReadDeviceConfigurationsFromFile(file));
            }
            finally
            {
                // Deletes the temporary file whether or not the assertion passed.
                File.Delete(file);
            }
        }
    }
}
