/*
 * Loads help content from an XML file into a dictionary keyed by help section. The Uri attribute
 * of each HelpSection element names a HelpSectionUri value, and the element's inner XML becomes
 * that section's HTML.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Selnotor.SelriNo.Utils;


namespace Selnotor.SelriNo.Utils.Help
{
    #region Help


    public class Help
    {
        public List<HelpSection> HelpSections { get; set; }
    }

    public class HelpSection
    {
        public HelpSectionUri HelpSectionUri { get; set; }

        public string HelpHtml { get; set; }
    }

    #endregion

    public class HelpSerializer
    {
        #region Methods

        public static Dictionary<HelpSectionUri, HelpSection> DeSerialize(string filename)
        {
            Dictionary<HelpSectionUri, HelpSection> helpSections = new Dictionary<HelpSectionUri, HelpSection>();

            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.Load(filename);
            XmlNodeList helpSectionNodes = document.GetElementsByTagName("HelpSection");
            foreach (XmlNode node in helpSectionNodes)
            {
                HelpSection helpSection = new HelpSection();
                // Enum.Parse throws on Uri text that is neither a member name nor a number.
                helpSection.HelpSectionUri = (HelpSectionUri)Enum.Parse(typeof(HelpSectionUri), node.Attributes.GetNamedItem("Uri").Value);
                // InnerXml keeps child markup, so HTML tags nested in the element are kept as
                // text.
                helpSection.HelpHtml = node.InnerXml;

                // Dictionary.Add throws if two elements name the same Uri.
                helpSections.Add(helpSection.HelpSectionUri, helpSection);
            }

            return helpSections;
        }
        #endregion
    }
}
