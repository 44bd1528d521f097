namespace Daldevel.RemoteDesktopManager.Business
{
    public class Options
    {
        /// <summary>
        /// Off until the user opts in.
        /// </summary>
        public bool ShareUsageData { get; set; }

        public bool AllowInternetAccess { get; set; } = true;

        public string BackupPassword { get; set; }
    }
}
