/*
 * Keeps the client's per-user settings through ApplicationSettingsBase. Each property reads and
 * writes its value through the base indexer, using the property name as the key, and casts the
 * result to the declared type. When the user has no stored value, the DefaultSettingValue string
 * is converted to that type instead. Every caller shares the one synchronized instance exposed by
 * Default. A setter only changes the value in memory; it persists only after Save is called on the
 * instance.
 */
using System.Configuration;

namespace MaterialClient.Properties
{
    /// <summary>
    /// The client's user settings that AppSession and the sign-in read and write. Addresses default
    /// to this machine.
    /// </summary>
    internal sealed partial class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized returns a wrapper that serializes access from several threads. This matters
        /// because view models read and write these values from background tasks as well as from
        /// the UI thread.
        /// </summary>
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        /// <summary>
        /// This is the only instance handed out. It is created once, when the type is initialized.
        /// </summary>
        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool IsNotifyIcon
        {
            // The string key must equal the property name, because the provider looks up the
            // setting by that name. If a property is renamed without its key, the lookup fails
            // when the setting is read.
            get { return (bool)this["IsNotifyIcon"]; }
            set { this["IsNotifyIcon"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("http://127.0.0.1/")]
        public string SEVERURL
        {
            // This address, UPDATEURL and FILEUPLOADURL all default to the loopback address, so a
            // fresh install talks to this machine until a value is stored.
            get { return (string)this["SEVERURL"]; }
            set { this["SEVERURL"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("http://127.0.0.1/")]
        public string UPDATEURL
        {
            get { return (string)this["UPDATEURL"]; }
            set { this["UPDATEURL"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("http://127.0.0.1/")]
        public string FILEUPLOADURL
        {
            get { return (string)this["FILEUPLOADURL"]; }
            set { this["FILEUPLOADURL"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool IsMerge
        {
            get { return (bool)this["IsMerge"]; }
            set { this["IsMerge"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool IsShowDock
        {
            get { return (bool)this["IsShowDock"]; }
            set { this["IsShowDock"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool IsProxy
        {
            get { return (bool)this["IsProxy"]; }
            set { this["IsProxy"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool IsUseProxy
        {
            get { return (bool)this["IsUseProxy"]; }
            set { this["IsUseProxy"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("127.0.0.1")]
        public string ProxyServerUrl
        {
            get { return (string)this["ProxyServerUrl"]; }
            set { this["ProxyServerUrl"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("8080")]
        public int ProxyServerPort
        {
            // The default "8080" is converted to an int by the settings serializer, so the (int)
            // cast succeeds even before a user value exists.
            get { return (int)this["ProxyServerPort"]; }
            set { this["ProxyServerPort"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool IsOffLine
        {
            get { return (bool)this["IsOffLine"]; }
            set { this["IsOffLine"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool IsAutoLogin
        {
            get { return (bool)this["IsAutoLogin"]; }
            set { this["IsAutoLogin"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool NextAutoLogin
        {
            get { return (bool)this["NextAutoLogin"]; }
            set { this["NextAutoLogin"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("00000000-0000-0000-0000-000000000000")]
        public System.Guid UserId
        {
            // The default string is parsed into a Guid by the settings serializer, so the cast to
            // System.Guid holds on a first run.
            get { return (System.Guid)this["UserId"]; }
            set { this["UserId"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string UserName
        {
            get { return (string)this["UserName"]; }
            set { this["UserName"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool RememberPW
        {
            // This is only a flag; the password itself is kept separately in EncryptPW.
            get { return (bool)this["RememberPW"]; }
            set { this["RememberPW"] = value; }
        }

        /// <summary>The remembered password, encrypted with EncryptionUtils under the user name.</summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string EncryptPW
        {
            get { return (string)this["EncryptPW"]; }
            set { this["EncryptPW"] = value; }
        }
    }
}
