using System;
using System.IO;

namespace WelneVio.Internals.DataProviders {
    /// <summary>
    /// The device and session that every outbound message names, and the folder where the SDK keeps its files.
    /// </summary>
    internal sealed class DataProviders {
        internal readonly string StorageFolder;
        internal readonly string DeviceId;
        /// <summary>
        /// New for every launch.
        /// </summary>
        internal readonly string SessionId = Guid.NewGuid().ToString();

        /// <summary>
        /// The device ID is kept across launches in the DeviceId file; the first launch creates it.
        /// </summary>
        public DataProviders(string storageFolder) {
            StorageFolder = storageFolder;
            Directory.CreateDirectory(storageFolder);

            string deviceIdFile = Path.Combine(storageFolder, WinRTConstants.DeviceIdFileName);
            if (File.Exists(deviceIdFile)) {
                DeviceId = File.ReadAllText(deviceIdFile);
            } else {
                DeviceId = Guid.NewGuid().ToString();
                File.WriteAllText(deviceIdFile, DeviceId);
            }
        }
    }
}
