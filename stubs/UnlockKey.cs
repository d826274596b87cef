// Stand-in for the vendor's unlock key check, whose rule is not part of this source. It always
// refuses: no key unlocks the program here.
namespace DrasaVan.Mobile.AppTrial
{
    public static class UnlockKey
    {
        public static bool IsValid(string key, string deviceID, string owner)
        {
            return false;
        }
    }
}
