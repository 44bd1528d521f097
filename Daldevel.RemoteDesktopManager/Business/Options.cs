/*
 * In-memory user options, not saved by OptionManager; internet access is allowed until turned off.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class Options
    {
        public bool ShareUsageData { get; set; }

        public bool AllowInternetAccess { get; set; } = true;

        public string BackupPassword { get; set; }
    }
}
