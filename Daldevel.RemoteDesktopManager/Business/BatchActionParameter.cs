/*
 * Input for a batch action; Enabled is the value an action applies.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class BatchActionParameter
    {
        public bool Enabled { get; set; }
    }
}
