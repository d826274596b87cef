using System;

namespace DrasaVan.Mobile.AppTrial
{
    /// <summary>
    /// Identity of the machine the program runs on; on the phone this was the device's unique id.
    /// </summary>
    public static class DeviceID
    {
        public static string GetDeviceID()
        {
            return Environment.MachineName;
        }
    }
}
