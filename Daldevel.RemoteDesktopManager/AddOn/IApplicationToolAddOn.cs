/*
 * Contract for an add-on that identifies itself by a Guid.
 */
using System;

namespace RemoteDesktopManager.AddOn
{
    public interface IApplicationToolAddOn
    {
        Guid AddOnID { get; }
    }
}
