using System;
using System.IO;
using System.Xml.Serialization;
using Selnotor.SelriNo.Configuration;

namespace Selnotor.SelriNo.Utils
{
	/// <summary>
	/// Class used for serializing and deserializing of settings to and from disk
	/// </summary>
	public class SettingsUtility
	{
		/// <summary>
		/// Returns the configuration file name.
		/// </summary>
		public static string GetSettingsFileName()
		{
			string appData;

			appData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
			appData = Path.Combine(appData, "SelnoTor Speech/SelriNo.net/Configuration");
			
			// Creating the folder here lets SaveSettings write without checking it first.
			if (Directory.Exists(appData) == false)
				Directory.CreateDirectory(appData);

			return Path.Combine(appData, "Settings.xml");
		}

		public static Settings LoadSettings()
		{
			string fileName = GetSettingsFileName();
			
			// No file yet (first run) gives a default Settings instead of an error.
			if (File.Exists(fileName) == false)
				return new Settings();

			XmlSerializer serializer = new XmlSerializer(typeof(Settings));

			// FileMode.Open fails if the file vanished after the exists check; the stream is
			// closed even when Deserialize throws on malformed XML.
			using (FileStream stream = new FileStream(fileName, FileMode.Open))
			{
				return (Settings) serializer.Deserialize(stream);
			}
		}

		public static void SaveSettings(Settings settings)
		{
			string fileName = GetSettingsFileName();

			// FileMode.Create truncates any existing file, so a failing Serialize leaves the
			// settings file partly written.
			using (FileStream stream = new FileStream(fileName, FileMode.Create))
			{
				XmlSerializer serializer = new XmlSerializer(typeof(Settings));

				serializer.Serialize(stream, settings);
			}
		}
	}
}
