/*
 * Holds user settings (last file, autostart, language) and persists them as XML in Settings.xml
 * inside an S7ToExcel folder under the machine-wide common application data directory.
 * LoadSettings deserializes a new instance and throws if the file is missing; SaveSettings creates
 * the folder when needed and overwrites the file. XmlSerializer writes only the public read/write
 * instance properties, not the static fields.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using Lorvirix;

namespace Lorvirix.S7ToExcel
{
	/// <summary>
	/// Einstellungen der Software
	/// </summary>
	public class SettingsOfSoftware
	{
		public static string Company = "Labortechnik Lorvirix GmbH & Co. KG";

		public static string SavePathSettings = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "S7ToExcel");

		public static string SettingsFileName = "Settings.xml";

		internal static string PLCCategory = "PLC";

		string lastFile;

		bool autostart;

		string language = "en";

		public string LastFile
		{
			get { return lastFile; }
			set { lastFile = value; }
		}

		public bool Autostart
		{
			get { return autostart; }
			set { autostart = value; }
		}

		public string Language
		{
			get { return language; }
			set { language = value; }
		}

        public static string AssemblyProduct
        {
            get {
                // Reads the product name from the executing assembly's AssemblyProductAttribute,
                // or empty if it has none.
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                
                if (attributes.Length == 0)
                {
                    return String.Empty;
                }
                
                return (( AssemblyProductAttribute)attributes[0]).Product;
            }
        }

		/// <summary>
		/// XmlSerializer needs this parameterless constructor and runs it first, so the defaults
		/// stay for any element missing from the file.
		/// </summary>
		public SettingsOfSoftware()
		{
			InitDefaultSettings();
		}

		private void InitDefaultSettings()
		{
			Autostart = false;
			Language = "en";
			LastFile = String.Empty;
		}

		public static SettingsOfSoftware LoadSettings()
		{
			SettingsOfSoftware tmp;

			using (FileStream stream = new FileStream(Path.Combine(SavePathSettings, SettingsFileName), FileMode.Open, FileAccess.Read))
			{
				XmlSerializer serializer = new XmlSerializer(typeof(SettingsOfSoftware));

				tmp = (SettingsOfSoftware)serializer.Deserialize(stream);
			}

			return tmp;
		}

		public void SaveSettings()
		{
			if (!Directory.Exists(SavePathSettings))
			{
				Directory.CreateDirectory(SavePathSettings);
			}

			// FileMode.Create truncates an existing file, so a shorter document leaves no old
			// trailing content.
			using (FileStream stream = new FileStream(Path.Combine(SavePathSettings, SettingsFileName), FileMode.Create, FileAccess.ReadWrite))
			{
				XmlSerializer serializer = new XmlSerializer(typeof(SettingsOfSoftware));

				serializer.Serialize(stream, this);
			}
		}
	}
}
