using Uploadinator.Properties;

namespace Uploadinator
{
    static class BackwardsCompatibility
    {
        /// <summary>
        /// Carries the settings of an earlier version over, once: UpgradeRequired is true only in
        /// a version's fresh settings.
        /// </summary>
        public static void UpgradeOldSettings()
        {
            if (!Settings.Default.UpgradeRequired)
                return;

            Settings.Default.Upgrade();
            Settings.Default.UpgradeRequired = false;
            Settings.Default.Save();
        }
    }
}
