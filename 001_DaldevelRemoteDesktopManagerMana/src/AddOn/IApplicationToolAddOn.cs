using System;

namespace RemoteDesktopManager.AddOn
{
    /// <summary>
    /// Implemented by the add-ons that hand in an application tool.
    /// </summary>
    public interface IApplicationToolAddOn
    {
        Guid AddOnID { get; }
    }
}
