/*
 * Wraps an IApplicationToolAddOn with a settable IsAddOn flag; the wrapped add-on is fixed at
 * construction.
 */
using RemoteDesktopManager.AddOn;

namespace Daldevel.RemoteDesktopManager.Business
{
    public class ApplicationToolAddOn
    {
        public ApplicationToolAddOn(IApplicationToolAddOn addOn)
        {
            AddOn = addOn;
        }

        public IApplicationToolAddOn AddOn { get; }

        public bool IsAddOn { get; set; }
    }
}
