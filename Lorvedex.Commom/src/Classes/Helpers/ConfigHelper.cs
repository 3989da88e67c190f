using System;
using System.Configuration;

namespace Lorvedex.Commom.Classes.Helpers
{
    /// <summary>
    /// appSettings of the configuration file that this process reads. The file is opened on each
    /// call, so a ReadSetting right after an AddSetting sees the new value (Mono's RefreshSection
    /// keeps the values it read first).
    /// </summary>
    public static class ConfigHelper
    {
        public static string ReadSetting(string key)
        {
            var setting = Open().AppSettings.Settings[key];
            return setting == null ? null : setting.Value;
        }

        public static void AddSetting(string key, string value)
        {
            var config = Open();
            var settings = config.AppSettings.Settings;

            if (settings[key] == null)
                settings.Add(key, value);
            else
                settings[key].Value = value;

            config.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("appSettings");
        }

        private static Configuration Open()
        {
            var map = new ExeConfigurationFileMap { ExeConfigFilename = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile };
            return ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
        }
    }
}
