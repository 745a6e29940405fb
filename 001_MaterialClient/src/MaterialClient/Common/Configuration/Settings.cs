/*
 * Keeps the shared store's connection values and the save paths as user-scoped application
 * settings, each property reading and writing its value by name through the base class's indexer
 * and casting the result. One instance is shared through Default, and changed values persist only
 * when the base class's Save is called.
 */
using System.Collections.Specialized;
using System.Configuration;

namespace MaterialClient.Common.Configuration
{
    /// <summary>
    /// The user settings that the settings window saves: the shared MySQL store's connection and the
    /// save paths ("path|categoryId"). The server defaults to this machine.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that concurrent reads and writes through Default are
        /// serialized.
        /// </summary>
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("127.0.0.1")]
        public string Server
        {
            get { return (string)this["Server"]; }
            set { this["Server"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Database
        {
            get { return (string)this["Database"]; }
            set { this["Database"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string UserId
        {
            get { return (string)this["UserId"]; }
            set { this["UserId"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Pwd
        {
            get { return (string)this["Pwd"]; }
            set { this["Pwd"] = value; }
        }

        /// <summary>
        /// With no default value given, this reads as null until a collection is assigned.
        /// </summary>
        [UserScopedSetting]
        public StringCollection SavePaths
        {
            get { return (StringCollection)this["SavePaths"]; }
            set { this["SavePaths"] = value; }
        }
    }
}
