using System;

namespace DrasaVan.Mobile.AppTrial
{
    /// <summary>
    /// Name of the machine's user; on the phone this was the device owner.
    /// </summary>
    public static class OwnerInfo
    {
        public static string GetOwnerName()
        {
            return Environment.UserName;
        }
    }
}
