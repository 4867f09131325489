namespace WelneVio.Internals
{
    static class WinRTConstants
    {
        /// <summary>
        /// Held as a long because a DateTime cannot be a const; the date used for developer
        /// licenses has to be rebuilt from this value.
        /// </summary>
        public const long DeveloperLicenseExpiresDate = 504911232000000000;
        
        /// <summary>
        /// File name for persisting our device ID across launches.
        /// </summary>
        public static readonly string DeviceIdFileName = "DeviceId";

        /// <summary>
        /// The file name for where we want to persist our license status. Used by the legacy license checker.
        /// </summary>
        public static readonly string LegacyLicenseStatusFileName = "LicenseStatus";

        /// <summary>
        /// The file name for where we want to persist our license status. Used by the modern license checker.
        /// </summary>
        public static readonly string ModernLicenseStatusFileName = "ModernLicenseStatus";

        /// <summary>
        /// Name of the local file that keeps cached store data between launches.
        /// </summary>
        public static string AppStoreCacheFile = "AppStoreCache";
    }
}
