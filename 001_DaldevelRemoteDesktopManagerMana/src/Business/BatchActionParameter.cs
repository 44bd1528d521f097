namespace Daldevel.RemoteDesktopManager.Business
{
    public class BatchActionParameter
    {
        /// <summary>
        /// Whether the action turns its setting on or off.
        /// </summary>
        public bool Enabled { get; set; }
    }
}
